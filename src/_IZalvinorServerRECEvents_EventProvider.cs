namespace VelvoTor
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Holds the handlers of the server's events and is itself their sink: advised once when created,
    /// it raises each event from its source interface method, and is unadvised on Dispose.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _IZalvinorServerRECEvents_EventProvider : _IZalvinorServerRECEvents_Event, _IZalvinorServerRECEvents, IDisposable
    {
        private readonly IConnectionPoint m_ConnectionPoint;
        private readonly int m_dwCookie;

        public _IZalvinorServerRECEvents_EventProvider(object pSrc)
        {
            Guid iid = typeof(_IZalvinorServerRECEvents).GUID;
            ((IConnectionPointContainer) pSrc).FindConnectionPoint(ref iid, out m_ConnectionPoint);
            m_ConnectionPoint.Advise(this, out m_dwCookie);
        }

        public void Dispose() => m_ConnectionPoint.Unadvise(m_dwCookie);

        public event _IZalvinorServerRECEvents_OnCallSessionAccessAudioPCMEventHandler OnCallSessionAccessAudioPCM;
        public event _IZalvinorServerRECEvents_OnCallSessionCancelledEventHandler OnCallSessionCancelled;
        public event _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler OnCallSessionClosed;
        public event _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler OnCallSessionConnected;
        public event _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler OnCallSessionCreated;
        public event _IZalvinorServerRECEvents_OnCallSessionHangupEventHandler OnCallSessionHangup;
        public event _IZalvinorServerRECEvents_OnCallSessionLostEventHandler OnCallSessionLost;
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler OnCallSessionMediaDetectCompletedVAD;
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectExpiredVADEventHandler OnCallSessionMediaDetectExpiredVAD;
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectStartedVADEventHandler OnCallSessionMediaDetectStartedVAD;
        public event _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler OnCallSessionRecordedWaveREC;
        public event _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler OnCallSessionTimeout;
        public event _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler OnZalvinorLicenseChannel;
        public event _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler OnZalvinorServerTick;

        void _IZalvinorServerRECEvents.OnCallSessionAccessAudioPCM([In] int SessionId, [In] int AccessType, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM) => OnCallSessionAccessAudioPCM?.Invoke(SessionId, AccessType, DataPCM, SizePCM, TypePCM);
        void _IZalvinorServerRECEvents.OnCallSessionCancelled([In] int SessionId) => OnCallSessionCancelled?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionClosed([In] int SessionId, [In] int ReasonCode) => OnCallSessionClosed?.Invoke(SessionId, ReasonCode);
        void _IZalvinorServerRECEvents.OnCallSessionConnected([In] int SessionId) => OnCallSessionConnected?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionCreated([In] int SessionId, [In] int ReasonCode) => OnCallSessionCreated?.Invoke(SessionId, ReasonCode);
        void _IZalvinorServerRECEvents.OnCallSessionHangup([In] int SessionId) => OnCallSessionHangup?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionLost([In] int SessionId) => OnCallSessionLost?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectCompletedVAD([In] int SessionId, [In] long DataPCM, [In] int SizePCM, [In] int TypePCM) => OnCallSessionMediaDetectCompletedVAD?.Invoke(SessionId, DataPCM, SizePCM, TypePCM);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectExpiredVAD([In] int SessionId) => OnCallSessionMediaDetectExpiredVAD?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectStartedVAD([In] int SessionId) => OnCallSessionMediaDetectStartedVAD?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionRecordedWaveREC([In] int SessionId, [In] long DataREC, [In] int SizeREC, [In] int TypeREC) => OnCallSessionRecordedWaveREC?.Invoke(SessionId, DataREC, SizeREC, TypeREC);
        void _IZalvinorServerRECEvents.OnCallSessionTimeout([In] int SessionId) => OnCallSessionTimeout?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnZalvinorLicenseChannel([In] int TotalChannels, [In] int UsedChannels) => OnZalvinorLicenseChannel?.Invoke(TotalChannels, UsedChannels);
        void _IZalvinorServerRECEvents.OnZalvinorServerTick([In] int TickId) => OnZalvinorServerTick?.Invoke(TickId);
    }
}
