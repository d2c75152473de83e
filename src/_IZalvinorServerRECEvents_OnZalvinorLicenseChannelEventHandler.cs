/*
 * Delegate type hidden from COM; handlers receive input-only ints TotalChannels and UsedChannels.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler([In] int TotalChannels, [In] int UsedChannels);
}
