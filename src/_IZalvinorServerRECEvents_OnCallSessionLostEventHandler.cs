/*
 * Delegate type hidden from COM whose handlers take one input-only int SessionId.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionLostEventHandler([In] int SessionId);
}
