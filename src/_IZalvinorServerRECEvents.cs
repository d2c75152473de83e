/*
 * Declares the callback side of the server as a dispatch-only COM interface. The server raises an
 * event by calling IDispatch::Invoke on each sink it holds, and the runtime picks the method by
 * its DispId, not by its name or place. The provider class implements this interface and turns
 * each call into a .NET event.
 */
namespace VelvoTor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The server's source interface: one method an event, raised on every advised sink by DispId.
    /// </summary>
    [ComImport, Guid("D5ABA093-E120-48AA-9C20-D75EFF686EA0"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IZalvinorServerRECEvents
    {
        /// <summary>
        /// The server calls by DispId, so changing a number sends that callback to another method
        /// or to none.
        /// </summary>
        [DispId(1)]
        void OnCallSessionAccessAudioPCM([In] int SessionId, [In] int AccessType, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM);
        [DispId(2)]
        void OnCallSessionCancelled([In] int SessionId);
        [DispId(3)]
        void OnCallSessionClosed([In] int SessionId, [In] int ReasonCode);
        [DispId(4)]
        void OnCallSessionConnected([In] int SessionId);
        [DispId(5)]
        void OnCallSessionCreated([In] int SessionId, [In] int ReasonCode);
        [DispId(6)]
        void OnCallSessionHangup([In] int SessionId);
        [DispId(7)]
        void OnCallSessionLost([In] int SessionId);
        [DispId(8)]
        void OnCallSessionMediaDetectCompletedVAD([In] int SessionId, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM);
        [DispId(9)]
        void OnCallSessionMediaDetectExpiredVAD([In] int SessionId);
        [DispId(10)]
        void OnCallSessionMediaDetectStartedVAD([In] int SessionId);
        [DispId(11)]
        void OnCallSessionRecordedWaveREC([In] int SessionId, [In] long DataREC, [In] int SizeREC, [In] int TypeREC);
        [DispId(12)]
        void OnCallSessionTimeout([In] int SessionId);
        [DispId(13)]
        void OnZalvinorLicenseChannel([In] int TotalChannels, [In] int UsedChannels);
        [DispId(14)]
        void OnZalvinorServerTick([In] int TickId);
    }
}
