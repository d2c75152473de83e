namespace VelvoTor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The server's default interface with its events; `new ZalvinorServerREC()` creates the coclass.
    /// </summary>
    [ComImport, Guid("50E5EAE5-129A-4B98-8A0D-AEAE84D55C06"), CoClass(typeof(ZalvinorServerRECClass))]
    public interface ZalvinorServerREC : IZalvinorServerREC, _IZalvinorServerRECEvents_Event
    {
    }
}
