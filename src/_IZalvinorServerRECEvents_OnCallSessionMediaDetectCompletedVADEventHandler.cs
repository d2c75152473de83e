/*
 * Delegate type hidden from COM; handlers receive SessionId, a 64-bit DataPCM, SizePCM and
 * TypePCM, all marked input-only.
 */
using System;
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler([In] int SessionId, [In] Int64 DataPCM, [In] int SizePCM, [In] int TypePCM);
}
