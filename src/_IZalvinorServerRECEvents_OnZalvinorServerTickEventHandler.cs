/*
 * Delegate type hidden from COM whose handlers take one input-only int, TickId.
 */
using System.Runtime.InteropServices;

namespace VelvoTor {
    [ComVisible(false)]
    public delegate void _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler([In] int TickId);
}
