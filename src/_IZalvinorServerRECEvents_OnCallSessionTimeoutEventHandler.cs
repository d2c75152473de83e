/*
 * Delegate type hidden from COM; its handlers receive one input-only int, SessionId.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler([In] int SessionId);
}
