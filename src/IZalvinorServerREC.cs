/*
 * Declares the managed view of a COM dual interface, identified by the GUID below, through which
 * the program drives an external server component. The component's members cover setup, listening
 * networks and RTP media ports, users and registrations, lines, call sessions, recording, timers,
 * custom headers, audio access and detection. No member has a managed body: each is marked
 * InternalCall, and the runtime forwards the call to the COM object. Strings cross as BSTRs, and
 * integers and booleans cross by value.
 */
namespace VelvoTor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Because the interface is ComImport and dual, early-bound calls go through the COM vtable in
    /// declaration order. Members must not be reordered, inserted or removed, or calls will land on
    /// the wrong native slot. Late-bound IDispatch callers use the DispIds instead, and these run
    /// without gaps from 1 to 63 in declaration order. Some are written in hex, so 0x10 follows 15
    /// and 20 follows 0x13. FNonExtensible marks the dispatch set as fixed to these members.
    /// </summary>
    [ComImport, Guid("50E5EAE5-129A-4B98-8A0D-AEAE84D55C06"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IZalvinorServerREC
    {
        /// <summary>
        /// The marshaler turns each returned BSTR into a managed string and releases the native
        /// copy. The text's format is set by the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersionFile();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersionSDK();
        /// <summary>
        /// Neither error getter takes an argument, so the failure it reports is not tied to any
        /// call by id. Reading both straight after the call that returned false keeps code and text
        /// paired.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        int GetZalvinorErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(4)]
        string GetZalvinorErrorText();
        /// <summary>
        /// SetLicenseKey has no result to check, so a rejected key cannot show up here as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SetLicenseKey([MarshalAs(UnmanagedType.BStr), In] string LicenseKey);
        /// <summary>
        /// Must succeed before networks, users or lines are opened; a false result means the other
        /// members have nothing to act on, and the cause is available from GetZalvinorErrorCode and
        /// GetZalvinorErrorText.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        bool Initialize([MarshalAs(UnmanagedType.BStr), In] string DomainRealm);
        /// <summary>
        /// UnInitialize takes and returns nothing, so it acts on the whole component at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void UnInitialize();
        /// <summary>
        /// Each OpenNetwork member takes the address and port to listen on, and the TLS variant
        /// also takes the certificate as a string. The matching Close members take no arguments, so
        /// only one listener per transport can be addressed through this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        bool OpenNetworkUDP([MarshalAs(UnmanagedType.BStr), In] string ListenIP, [In] int ListenPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        bool OpenNetworkTCP([MarshalAs(UnmanagedType.BStr), In] string ListenIP, [In] int ListenPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool OpenNetworkTLS([MarshalAs(UnmanagedType.BStr), In] string ListenIP, [In] int ListenPort, [MarshalAs(UnmanagedType.BStr), In] string CertPEM);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void CloseNetworkUDP();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void CloseNetworkTCP();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void CloseNetworkTLS();
        /// <summary>
        /// SetNetworkMediaRTP takes only a start port, while SetListenPortRangeRTP takes both ends.
        /// No managed code checks that the start is below the end, so any check belongs to the
        /// component.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        bool SetNetworkMediaRTP([MarshalAs(UnmanagedType.BStr), In] string ListenIP, [In] int ListenStartPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        bool SetListenPortRangeRTP([In] int ListenStartPort, [In] int ListenEndPort);
        /// <summary>
        /// Under COM interop a bool such as Forced is marshaled as VARIANT_BOOL by default, so true
        /// crosses as -1 and false as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        bool CryptoMediaNONE([In] bool Forced);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x11)]
        bool CryptoMediaSDP([In] bool Forced);
        /// <summary>
        /// The SIP and RTP route members have the same AssignedIP and RouterIP pair, but they are
        /// kept as separate entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x12)]
        bool AddNetworkRouteSIP([MarshalAs(UnmanagedType.BStr), In] string AssignedIP, [MarshalAs(UnmanagedType.BStr), In] string RouterIP);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x13)]
        bool AddNetworkRouteRTP([MarshalAs(UnmanagedType.BStr), In] string AssignedIP, [MarshalAs(UnmanagedType.BStr), In] string RouterIP);
        /// <summary>
        /// Users are keyed by UserName, which RemoveUser and AttachRegister take back. The
        /// AudioCodecList text is passed through unparsed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        bool AddUser([MarshalAs(UnmanagedType.BStr), In] string UserName, [MarshalAs(UnmanagedType.BStr), In] string Password, [MarshalAs(UnmanagedType.BStr), In] string AudioCodecList);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x15)]
        void RemoveUser([MarshalAs(UnmanagedType.BStr), In] string UserName);
        /// <summary>
        /// No member here returns a RegId. The four registration members only take back an id the
        /// caller already holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x16)]
        bool AcceptRegister([In] int RegId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x17)]
        bool AttachRegister([In] int RegId, [MarshalAs(UnmanagedType.BStr), In] string UserName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x18)]
        bool RejectRegister([In] int RegId, [In] int StatusCode, [MarshalAs(UnmanagedType.BStr), In] string ReasonPhrase);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x19)]
        bool AuthRegister([In] int RegId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1a)]
        bool RegisterUserExpiry([In] int Expiry);
        /// <summary>
        /// All ten parameters are positional and eight of them are strings, so swapped arguments
        /// still compile. Lines are then addressed by LineName in RemoveLine, RegisterLine and
        /// UnRegisterLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1b)]
        bool AddLine([MarshalAs(UnmanagedType.BStr), In] string LineName, [In] int LineType, [MarshalAs(UnmanagedType.BStr), In] string DisplayName, [MarshalAs(UnmanagedType.BStr), In] string UserName, [MarshalAs(UnmanagedType.BStr), In] string AuthUser, [MarshalAs(UnmanagedType.BStr), In] string AuthPwd, [MarshalAs(UnmanagedType.BStr), In] string DomainRealm, [MarshalAs(UnmanagedType.BStr), In] string ServerAddr, [In] int ServerPort, [MarshalAs(UnmanagedType.BStr), In] string AudioCodecList);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1c)]
        void RemoveLine([MarshalAs(UnmanagedType.BStr), In] string LineName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1d)]
        bool RegisterLine([MarshalAs(UnmanagedType.BStr), In] string LineName, [In] int Expire);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        bool UnRegisterLine([MarshalAs(UnmanagedType.BStr), In] string LineName);
        /// <summary>
        /// As with RegId, SessionId is never produced by this interface. Every call-session member
        /// takes it as a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f)]
        bool AcceptCallSession([In] int SessionId, [In] int Timeout);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        bool RejectCallSession([In] int SessionId, [In] int StatusCode, [MarshalAs(UnmanagedType.BStr), In] string ReasonPhrase);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        bool CallSessionSendStatusResponse([In] int SessionId, [In] int StatusCode, [MarshalAs(UnmanagedType.BStr), In] string ReasonPhrase, [MarshalAs(UnmanagedType.BStr), In] string ContactURI);
        /// <summary>
        /// Listen and Speak are independent flags, so each direction of one session can be muted on
        /// its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        bool CallSessionMuteVoice([In] int SessionId, [In] bool Listen, [In] bool Speak);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x23)]
        bool CloseCallSession([In] int SessionId);
        /// <summary>
        /// The cache size is set once for the component and takes no session. Start, stop and pause
        /// then work per SessionId, and stop has no result to check.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x24)]
        bool RecordWaveSetCacheSize([In] int CacheSize);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x25)]
        bool RecordWaveStartToCallSession([In] int SessionId, [MarshalAs(UnmanagedType.BStr), In] string FileName, [In] int TypeREC);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x26)]
        void RecordWaveStopToCallSession([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x27)]
        bool RecordWavePauseToCallSession([In] int SessionId, [In] bool Enable);
        /// <summary>
        /// The caller chooses TickId, and ZalvinorServerStopTick must be passed the same value that
        /// was used to start the tick.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(40)]
        bool ZalvinorServerStartTick([In] int TickId, [In] int Elapse);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x29)]
        bool ZalvinorServerStopTick([In] int TickId);
        /// <summary>
        /// The get and set pairs for the user agent name and SDP session name exchange whole
        /// strings. GetUserAgentNameCall instead reads a name for one session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2a)]
        bool SetUserAgentName([MarshalAs(UnmanagedType.BStr), In] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2b)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserAgentName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        bool SetSessionNameSDP([MarshalAs(UnmanagedType.BStr), In] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2d)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSessionNameSDP();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2e)]
        bool AudioSessionLost([In] bool Enable, [In] int Timeout);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2f)]
        bool DiagnosticLogSIP([In] bool Inbound, [In] bool Outbound);
        /// <summary>
        /// Custom headers are grouped by ReqId. RemoveCustomHeaderAll clears a group without naming
        /// its headers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x30)]
        bool AddCustomHeader([In] int ReqId, [MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.BStr), In] string Value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x31)]
        bool RemoveCustomHeader([In] int ReqId, [MarshalAs(UnmanagedType.BStr), In] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        bool RemoveCustomHeaderAll([In] int ReqId);
        /// <summary>
        /// The transmit and receive codecs are reported separately as integers, so they can differ
        /// within one session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x33)]
        int GetCallSessionTxCodec([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x34)]
        int GetCallSessionRxCodec([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x35)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUserAgentNameCall([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x36)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCallSessionHeaderCallId([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x37)]
        int GetCallSessionPeerType([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x38)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCallSessionPeerName([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x39)]
        int GetCallCount();
        /// <summary>
        /// AccessAudioPCM links one session's audio to a named pipe. AccessType is passed through
        /// as an unexplained integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3a)]
        bool AccessAudioPCM([In] int SessionId, [MarshalAs(UnmanagedType.BStr), In] string PipeName, [In] int AccessType);
        /// <summary>
        /// Each detection member sets one threshold for the whole component rather than for a
        /// session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3b)]
        bool AttackDetectScanSIP([MarshalAs(UnmanagedType.BStr), In] string DomainName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        bool AttackDetectFloodSIP([In] int ReqRecvLimit);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3d)]
        bool AttackDetectBruteForceSIP([In] int FailureCount, [In] int FailureInterval);
        /// <summary>
        /// All eight parameters are ints in a fixed order, so swapping two of them compiles without
        /// warning.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3e)]
        bool DetectStartVAD([In] int SessionId, [In] int AudioLevelVU, [In] int SilenceLengthPCM, [In] int SilenceCountPCM, [In] int AnalysisLengthPCM, [In] int ExpiryLengthPCM, [In] int ProcessLengthPCM, [In] int DetectType);
        /// <summary>
        /// DetectStopVAD has no result, so stopping a session that has no detection running cannot
        /// be reported as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3f)]
        void DetectStopVAD([In] int SessionId);
    }
}
