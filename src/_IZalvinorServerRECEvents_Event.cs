/*
 * Gives .NET code the server's callbacks as ordinary events. The ComEventInterface attribute ties
 * this interface to the source interface and to the provider class that implements both. The host
 * reads that attribute and creates the provider around the server object, as the example and the
 * test constructor do. ComVisible(false) keeps the interface out of what COM sees.
 */
namespace VelvoTor
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The server's events; the runtime adds handlers through the provider that the attribute names.
    /// </summary>
    [ComEventInterface(typeof(_IZalvinorServerRECEvents), typeof(_IZalvinorServerRECEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IZalvinorServerRECEvents_Event
    {
        /// <summary>
        /// Each event carries the name and parameters of the source method of the same name, and
        /// the provider raises it when the server calls that method.
        /// </summary>
        event _IZalvinorServerRECEvents_OnCallSessionAccessAudioPCMEventHandler OnCallSessionAccessAudioPCM;
        event _IZalvinorServerRECEvents_OnCallSessionCancelledEventHandler OnCallSessionCancelled;
        event _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler OnCallSessionClosed;
        event _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler OnCallSessionConnected;
        event _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler OnCallSessionCreated;
        event _IZalvinorServerRECEvents_OnCallSessionHangupEventHandler OnCallSessionHangup;
        event _IZalvinorServerRECEvents_OnCallSessionLostEventHandler OnCallSessionLost;
        event _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler OnCallSessionMediaDetectCompletedVAD;
        event _IZalvinorServerRECEvents_OnCallSessionMediaDetectExpiredVADEventHandler OnCallSessionMediaDetectExpiredVAD;
        event _IZalvinorServerRECEvents_OnCallSessionMediaDetectStartedVADEventHandler OnCallSessionMediaDetectStartedVAD;
        event _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler OnCallSessionRecordedWaveREC;
        event _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler OnCallSessionTimeout;
        event _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler OnZalvinorLicenseChannel;
        event _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler OnZalvinorServerTick;
    }
}
