/*
 * Delegate type hidden from COM whose handlers take a single input-only int SessionId.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler([In] int SessionId);
}
