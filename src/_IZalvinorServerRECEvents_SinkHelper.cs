namespace VelvoTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One advised sink: holds one handler and its cookie, and calls the handler for its own event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _IZalvinorServerRECEvents_SinkHelper : _IZalvinorServerRECEvents
    {
        public readonly Delegate m_handler;
        public int m_dwCookie;

        internal _IZalvinorServerRECEvents_SinkHelper(Delegate handler)
        {
            m_handler = handler;
        }

        public void OnCallSessionAccessAudioPCM([In] int SessionId, [In] int AccessType, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionAccessAudioPCMEventHandler)?.Invoke(SessionId, AccessType, DataPCM, SizePCM, TypePCM);
        public void OnCallSessionCancelled([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionCancelledEventHandler)?.Invoke(SessionId);
        public void OnCallSessionClosed([In] int SessionId, [In] int ReasonCode) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler)?.Invoke(SessionId, ReasonCode);
        public void OnCallSessionConnected([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler)?.Invoke(SessionId);
        public void OnCallSessionCreated([In] int SessionId, [In] int ReasonCode) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler)?.Invoke(SessionId, ReasonCode);
        public void OnCallSessionHangup([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionHangupEventHandler)?.Invoke(SessionId);
        public void OnCallSessionLost([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionLostEventHandler)?.Invoke(SessionId);
        public void OnCallSessionMediaDetectCompletedVAD([In] int SessionId, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler)?.Invoke(SessionId, DataPCM, SizePCM, TypePCM);
        public void OnCallSessionMediaDetectExpiredVAD([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionMediaDetectExpiredVADEventHandler)?.Invoke(SessionId);
        public void OnCallSessionMediaDetectStartedVAD([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionMediaDetectStartedVADEventHandler)?.Invoke(SessionId);
        public void OnCallSessionRecordedWaveREC([In] int SessionId, [In] long DataREC, [In] int SizeREC, [In] int TypeREC) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler)?.Invoke(SessionId, DataREC, SizeREC, TypeREC);
        public void OnCallSessionTimeout([In] int SessionId) => (m_handler as _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler)?.Invoke(SessionId);
        public void OnZalvinorLicenseChannel([In] int TotalChannels, [In] int UsedChannels) => (m_handler as _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler)?.Invoke(TotalChannels, UsedChannels);
        public void OnZalvinorServerTick([In] int TickId) => (m_handler as _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler)?.Invoke(TickId);
    }
}
