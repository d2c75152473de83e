/*
 * Delegate type hidden from COM; handlers receive input-only ints SessionId and ReasonCode.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler([In] int SessionId, [In] int ReasonCode);
}
