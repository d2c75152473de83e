namespace VelvoTor.Tests
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Xunit;

    public class ServerTests
    {
        private static _IZalvinorServerRECEvents_Event Events(ZalvinorServerREC server)
        {
            var attribute = (ComEventInterfaceAttribute) typeof(_IZalvinorServerRECEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            return (_IZalvinorServerRECEvents_Event) Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { server }, null);
        }

        [Fact]
        public void VersionsAndLastError()
        {
            var server = new ZalvinorServerREC();
            Assert.NotEmpty(server.GetVersionFile());
            Assert.Equal(0, server.GetZalvinorErrorCode());
            Assert.False(server.Initialize(""));
            Assert.Equal(2, server.GetZalvinorErrorCode());
            Assert.Equal("invalid argument", server.GetZalvinorErrorText());
        }

        [Fact]
        public void LicenceEvent()
        {
            var server = new ZalvinorServerREC();
            var events = Events(server);
            int total = -1, used = -1;
            events.OnZalvinorLicenseChannel += (t, u) => { total = t; used = u; };
            server.SetLicenseKey("key");
            Assert.True(server.Initialize("example.test"));
            Assert.Equal(0, total);
            server.UnInitialize();
        }
    }
}
