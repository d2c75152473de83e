namespace VelvoTor
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Connects handlers to the server's connection point: each handler added advises a sink of its own.
    /// </summary>
    internal sealed class _IZalvinorServerRECEvents_EventProvider : _IZalvinorServerRECEvents_Event, IDisposable
    {
        private readonly IConnectionPointContainer m_ConnectionPointContainer;
        private readonly List<_IZalvinorServerRECEvents_SinkHelper> m_aEventSinkHelpers = new List<_IZalvinorServerRECEvents_SinkHelper>();
        private IConnectionPoint m_ConnectionPoint;

        public _IZalvinorServerRECEvents_EventProvider(object pSrc)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) pSrc;
        }

        private void Add(Delegate handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Guid iid = typeof(_IZalvinorServerRECEvents).GUID;
                    m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);
                }
                var sink = new _IZalvinorServerRECEvents_SinkHelper(handler);
                int cookie;
                m_ConnectionPoint.Advise(sink, out cookie);
                sink.m_dwCookie = cookie;
                m_aEventSinkHelpers.Add(sink);
            }
        }

        private void Remove(Delegate handler)
        {
            lock (this)
            {
                int i = m_aEventSinkHelpers.FindIndex(sink => sink.m_handler.Equals(handler));
                if (i >= 0)
                {
                    m_ConnectionPoint.Unadvise(m_aEventSinkHelpers[i].m_dwCookie);
                    m_aEventSinkHelpers.RemoveAt(i);
                }
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                foreach (var sink in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                }
                m_aEventSinkHelpers.Clear();
            }
        }

        public event _IZalvinorServerRECEvents_OnCallSessionAccessAudioPCMEventHandler OnCallSessionAccessAudioPCM { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionCancelledEventHandler OnCallSessionCancelled { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler OnCallSessionClosed { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler OnCallSessionConnected { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler OnCallSessionCreated { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionHangupEventHandler OnCallSessionHangup { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionLostEventHandler OnCallSessionLost { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler OnCallSessionMediaDetectCompletedVAD { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectExpiredVADEventHandler OnCallSessionMediaDetectExpiredVAD { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionMediaDetectStartedVADEventHandler OnCallSessionMediaDetectStartedVAD { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler OnCallSessionRecordedWaveREC { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler OnCallSessionTimeout { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler OnZalvinorLicenseChannel { add { Add(value); } remove { Remove(value); } }
        public event _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler OnZalvinorServerTick { add { Add(value); } remove { Remove(value); } }
    }
}
