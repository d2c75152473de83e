/*
 * Delegate type hidden from COM; handlers receive SessionId, a 64-bit DataREC, SizeREC and
 * TypeREC, all input-only.
 */
using System;
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler([In] int SessionId, [In] Int64 DataREC, [In] int SizeREC, [In] int TypeREC);
}
