/*
 * Delegate type hidden from COM; handlers receive two input-only ints, SessionId and ReasonCode.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler([In] int SessionId, [In] int ReasonCode);
}
