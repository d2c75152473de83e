namespace VelvoTor.Example
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A short recorder: takes calls on the address and ports given, records each to call-id.wav and
    /// prints its events until a line is read.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new ZalvinorServerREC();
            if (!server.Initialize(args[0]) || !server.OpenNetworkUDP(args[0], int.Parse(args[1])) || !server.SetNetworkMediaRTP(args[0], int.Parse(args[2])))
            {
                Console.WriteLine(server.GetZalvinorErrorText());
                return;
            }
            // The host's part, done by the .NET Framework runtime: the provider that the attribute names.
            var attribute = (ComEventInterfaceAttribute) Attribute.GetCustomAttribute(typeof(_IZalvinorServerRECEvents_Event), typeof(ComEventInterfaceAttribute));
            var events = (_IZalvinorServerRECEvents_Event) Activator.CreateInstance(attribute.EventProvider, server);
            events.OnCallSessionCreated += (id, reason) =>
            {
                Console.WriteLine("created " + id);
                server.AcceptCallSession(id, 30);
                server.RecordWaveStartToCallSession(id, "call-" + id + ".wav", 0);
            };
            events.OnCallSessionConnected += id => Console.WriteLine("connected " + id);
            events.OnCallSessionHangup += id => Console.WriteLine("hangup " + id);
            events.OnCallSessionCancelled += id => Console.WriteLine("cancelled " + id);
            events.OnCallSessionClosed += (id, code) => Console.WriteLine("closed " + id + " " + code);
            events.OnCallSessionRecordedWaveREC += (id, data, size, type) => Console.WriteLine("recorded call-" + id + ".wav, " + size + " bytes");
            Console.WriteLine("SIP on udp " + args[0] + ":" + args[1] + ", RTP from " + args[2] + "; a line ends");
            Console.ReadLine();
            server.UnInitialize();
        }
    }
}
