/*
 * Bridges the server's connection point to .NET events. Construction finds the connection point
 * for the source interface and advises this object as the sink. From then on, each callback the
 * server makes lands in one of the explicit interface methods, which raises the matching event.
 * Handlers can be added or removed while advised. Dispose unadvises with the cookie saved at
 * construction, which ends the server's calls into this sink.
 */
namespace VelvoTor
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// The server's events and their sink: advised once when created, unadvised on Dispose.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _IZalvinorServerRECEvents_EventProvider : _IZalvinorServerRECEvents_Event, _IZalvinorServerRECEvents, IDisposable
    {
        /// <summary>
        /// Both fields are set once in the constructor and are used afterwards only by Dispose to
        /// undo the Advise.
        /// </summary>
        private readonly IConnectionPoint m_ConnectionPoint;
        private readonly int m_dwCookie;

        /// <summary>
        /// pSrc must be the server's COM object: the cast queries it for IConnectionPointContainer.
        /// A failing cast or COM call throws, so no provider exists without an advised sink.
        /// </summary>
        public _IZalvinorServerRECEvents_EventProvider(object pSrc)
        {
            // The IID comes from the Guid attribute on the source interface, which is the id the
            // server's connection point answers to.
            Guid iid = typeof(_IZalvinorServerRECEvents).GUID;
            ((IConnectionPointContainer) pSrc).FindConnectionPoint(ref iid, out m_ConnectionPoint);
            // Advise hands the server a COM wrapper of this object. Because the class has
            // ClassInterface None, the server reaches the callbacks through the implemented
            // dispinterface, and the reference it keeps holds the provider alive until Unadvise.
            m_ConnectionPoint.Advise(this, out m_dwCookie);
        }

        public void Dispose() => m_ConnectionPoint.Unadvise(m_dwCookie);

        /// <summary>
        /// These are field-like events: add and remove replace the delegate field atomically, so
        /// handlers may change while callbacks arrive.
        /// </summary>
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

        /// <summary>
        /// Each method reads its event once through ?. so a callback with no handler is dropped.
        /// Handlers run in the order they were added, and one that throws stops the rest of that
        /// event's handlers.
        /// </summary>
        void _IZalvinorServerRECEvents.OnCallSessionAccessAudioPCM(int SessionId, int AccessType, long DataPCM, int SizePCM, int TypePCM) => OnCallSessionAccessAudioPCM?.Invoke(SessionId, AccessType, DataPCM, SizePCM, TypePCM);
        void _IZalvinorServerRECEvents.OnCallSessionCancelled(int SessionId) => OnCallSessionCancelled?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionClosed(int SessionId, int ReasonCode) => OnCallSessionClosed?.Invoke(SessionId, ReasonCode);
        void _IZalvinorServerRECEvents.OnCallSessionConnected(int SessionId) => OnCallSessionConnected?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionCreated(int SessionId, int ReasonCode) => OnCallSessionCreated?.Invoke(SessionId, ReasonCode);
        void _IZalvinorServerRECEvents.OnCallSessionHangup(int SessionId) => OnCallSessionHangup?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionLost(int SessionId) => OnCallSessionLost?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectCompletedVAD(int SessionId, long DataPCM, int SizePCM, int TypePCM) => OnCallSessionMediaDetectCompletedVAD?.Invoke(SessionId, DataPCM, SizePCM, TypePCM);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectExpiredVAD(int SessionId) => OnCallSessionMediaDetectExpiredVAD?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionMediaDetectStartedVAD(int SessionId) => OnCallSessionMediaDetectStartedVAD?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnCallSessionRecordedWaveREC(int SessionId, long DataREC, int SizeREC, int TypeREC) => OnCallSessionRecordedWaveREC?.Invoke(SessionId, DataREC, SizeREC, TypeREC);
        void _IZalvinorServerRECEvents.OnCallSessionTimeout(int SessionId) => OnCallSessionTimeout?.Invoke(SessionId);
        void _IZalvinorServerRECEvents.OnZalvinorLicenseChannel(int TotalChannels, int UsedChannels) => OnZalvinorLicenseChannel?.Invoke(TotalChannels, UsedChannels);
        void _IZalvinorServerRECEvents.OnZalvinorServerTick(int TickId) => OnZalvinorServerTick?.Invoke(TickId);
    }
}
