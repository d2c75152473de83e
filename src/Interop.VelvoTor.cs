/*
 * Declares a managed COM class through which .NET code drives a native SIP server component. It
 * covers setup, network listeners, users and lines, registrations, call sessions, wave recording,
 * timers, custom headers, attack detection and voice activity detection. Every method is an extern
 * InternalCall, so the runtime forwards each call to the COM object and no logic runs in managed
 * code. Strings cross the boundary as BSTRs and members are matched by DispId. Results come back
 * as bool, int or string, and asynchronous notifications arrive through the fourteen events at the
 * end, bound to the _IZalvinorServerRECEvents source interface.
 */
namespace VelvoTor
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid makes new ZalvinorServerRECClass() create the native COM object
    /// with that class id rather than a managed instance. FCanCreate marks the class creatable.
    /// ClassInterfaceType.None means no class interface is generated, so callers reach members
    /// through the implemented interfaces. ComSourceInterfaces ties the class's events to the
    /// _IZalvinorServerRECEvents connection-point interface.
    /// </summary>
    [ComImport, Guid("147D0C8C-750A-4977-AC25-E605204527AE"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_IZalvinorServerRECEvents))]
    public class ZalvinorServerRECClass : IZalvinorServerREC, ZalvinorServerREC, _IZalvinorServerRECEvents_Event
    {
        /// <summary>
        /// DispIds run without gaps from 1 to 63 even though the file mixes decimal and hex. For
        /// example 0x10 is 16, right after 15, and DispId(20) sits between 0x13 (19) and 0x15 (21).
        /// Late-bound calls find members by these numbers, so each id must stay equal to the one
        /// the COM side expects, whatever order the declarations are in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersionFile();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersionSDK();
        /// <summary>
        /// Most bool methods report failure by returning false; the numeric code and text for the
        /// latest failure are read here and from GetZalvinorErrorText.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern int GetZalvinorErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetZalvinorErrorText();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void SetLicenseKey([In, MarshalAs(UnmanagedType.BStr)] string LicenseKey);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool Initialize([In, MarshalAs(UnmanagedType.BStr)] string DomainRealm);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void UnInitialize();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern bool OpenNetworkUDP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern bool OpenNetworkTCP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool OpenNetworkTLS([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort, [In, MarshalAs(UnmanagedType.BStr)] string CertPEM);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void CloseNetworkUDP();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void CloseNetworkTCP();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void CloseNetworkTLS();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern bool SetNetworkMediaRTP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenStartPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern bool SetListenPortRangeRTP([In] int ListenStartPort, [In] int ListenEndPort);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        public virtual extern bool CryptoMediaNONE([In] bool Forced);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x11)]
        public virtual extern bool CryptoMediaSDP([In] bool Forced);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x12)]
        public virtual extern bool AddNetworkRouteSIP([In, MarshalAs(UnmanagedType.BStr)] string AssignedIP, [In, MarshalAs(UnmanagedType.BStr)] string RouterIP);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x13)]
        public virtual extern bool AddNetworkRouteRTP([In, MarshalAs(UnmanagedType.BStr)] string AssignedIP, [In, MarshalAs(UnmanagedType.BStr)] string RouterIP);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern bool AddUser([In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string AudioCodecList);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x15)]
        public virtual extern void RemoveUser([In, MarshalAs(UnmanagedType.BStr)] string UserName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x16)]
        public virtual extern bool AcceptRegister([In] int RegId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x17)]
        public virtual extern bool AttachRegister([In] int RegId, [In, MarshalAs(UnmanagedType.BStr)] string UserName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x18)]
        public virtual extern bool RejectRegister([In] int RegId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x19)]
        public virtual extern bool AuthRegister([In] int RegId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1a)]
        public virtual extern bool RegisterUserExpiry([In] int Expiry);
        /// <summary>
        /// Ten positional arguments, eight of them strings. A misordered DisplayName, UserName,
        /// AuthUser or ServerAddr still compiles and goes to the COM side in the wrong slot.
        /// ServerPort and LineType are the only ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1b)]
        public virtual extern bool AddLine([In, MarshalAs(UnmanagedType.BStr)] string LineName, [In] int LineType, [In, MarshalAs(UnmanagedType.BStr)] string DisplayName, [In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string AuthUser, [In, MarshalAs(UnmanagedType.BStr)] string AuthPwd, [In, MarshalAs(UnmanagedType.BStr)] string DomainRealm, [In, MarshalAs(UnmanagedType.BStr)] string ServerAddr, [In] int ServerPort, [In, MarshalAs(UnmanagedType.BStr)] string AudioCodecList);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1c)]
        public virtual extern void RemoveLine([In, MarshalAs(UnmanagedType.BStr)] string LineName);
        /// <summary>
        /// RegisterLine and UnRegisterLine name the line by the same LineName string given to
        /// AddLine. Only RegisterLine also takes an Expire value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1d)]
        public virtual extern bool RegisterLine([In, MarshalAs(UnmanagedType.BStr)] string LineName, [In] int Expire);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        public virtual extern bool UnRegisterLine([In, MarshalAs(UnmanagedType.BStr)] string LineName);
        /// <summary>
        /// Call-session methods from here on are keyed by an int SessionId. AcceptCallSession also
        /// takes an int Timeout.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f)]
        public virtual extern bool AcceptCallSession([In] int SessionId, [In] int Timeout);
        /// <summary>
        /// RejectCallSession and CallSessionSendStatusResponse share the StatusCode and
        /// ReasonPhrase pair. Only the status response also carries a ContactURI.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        public virtual extern bool RejectCallSession([In] int SessionId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        public virtual extern bool CallSessionSendStatusResponse([In] int SessionId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase, [In, MarshalAs(UnmanagedType.BStr)] string ContactURI);
        /// <summary>
        /// Listen and Speak are two separate flags, so each direction of a session can be set on
        /// its own in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        public virtual extern bool CallSessionMuteVoice([In] int SessionId, [In] bool Listen, [In] bool Speak);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x23)]
        public virtual extern bool CloseCallSession([In] int SessionId);
        /// <summary>
        /// Takes only a cache size and no SessionId, so it does not target a single session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x24)]
        public virtual extern bool RecordWaveSetCacheSize([In] int CacheSize);
        /// <summary>
        /// Start takes a file name and an int TypeREC. Stop returns void. Pause takes an Enable
        /// flag, so one method handles both pausing and resuming.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x25)]
        public virtual extern bool RecordWaveStartToCallSession([In] int SessionId, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int TypeREC);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x26)]
        public virtual extern void RecordWaveStopToCallSession([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x27)]
        public virtual extern bool RecordWavePauseToCallSession([In] int SessionId, [In] bool Enable);
        /// <summary>
        /// TickId lets several timers run side by side; ZalvinorServerStopTick stops one by its id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(40)]
        public virtual extern bool ZalvinorServerStartTick([In] int TickId, [In] int Elapse);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x29)]
        public virtual extern bool ZalvinorServerStopTick([In] int TickId);
        /// <summary>
        /// Setter and getter pairs: SetUserAgentName with GetUserAgentName, and SetSessionNameSDP
        /// with GetSessionNameSDP. The setters return bool and the getters return BSTR-marshaled
        /// strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2a)]
        public virtual extern bool SetUserAgentName([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2b)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserAgentName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        public virtual extern bool SetSessionNameSDP([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2d)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSessionNameSDP();
        /// <summary>
        /// Takes an Enable flag plus an int Timeout in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2e)]
        public virtual extern bool AudioSessionLost([In] bool Enable, [In] int Timeout);
        /// <summary>
        /// Inbound and Outbound are separate flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2f)]
        public virtual extern bool DiagnosticLogSIP([In] bool Inbound, [In] bool Outbound);
        /// <summary>
        /// Custom headers are grouped by an int ReqId. AddCustomHeader adds one name/value pair,
        /// RemoveCustomHeader removes one by name, and RemoveCustomHeaderAll takes only the ReqId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x30)]
        public virtual extern bool AddCustomHeader([In] int ReqId, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x31)]
        public virtual extern bool RemoveCustomHeader([In] int ReqId, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern bool RemoveCustomHeaderAll([In] int ReqId);
        /// <summary>
        /// The transmit and receive codecs come back as separate ints per session.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x33)]
        public virtual extern int GetCallSessionTxCodec([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x34)]
        public virtual extern int GetCallSessionRxCodec([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x35)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserAgentNameCall([In] int SessionId);
        /// <summary>
        /// Per-session string getters return BSTR-marshaled strings. GetCallSessionPeerType returns
        /// an int instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x36)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCallSessionHeaderCallId([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x37)]
        public virtual extern int GetCallSessionPeerType([In] int SessionId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x38)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCallSessionPeerName([In] int SessionId);
        /// <summary>
        /// Takes no SessionId and returns an int count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x39)]
        public virtual extern int GetCallCount();
        /// <summary>
        /// Names a pipe by string and selects the kind of access with an int AccessType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3a)]
        public virtual extern bool AccessAudioPCM([In] int SessionId, [In, MarshalAs(UnmanagedType.BStr)] string PipeName, [In] int AccessType);
        /// <summary>
        /// The three AttackDetect methods take different inputs: a domain name for scans, one limit
        /// for floods, and a failure count plus an interval for brute force.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3b)]
        public virtual extern bool AttackDetectScanSIP([In, MarshalAs(UnmanagedType.BStr)] string DomainName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        public virtual extern bool AttackDetectFloodSIP([In] int ReqRecvLimit);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3d)]
        public virtual extern bool AttackDetectBruteForceSIP([In] int FailureCount, [In] int FailureInterval);
        /// <summary>
        /// Eight ints in a row: the session plus seven tuning values and a type. Any two can be
        /// swapped without a compile error, so arguments must follow the declared order.
        /// DetectStopVAD takes only the SessionId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3e)]
        public virtual extern bool DetectStartVAD([In] int SessionId, [In] int AudioLevelVU, [In] int SilenceLengthPCM, [In] int SilenceCountPCM, [In] int AnalysisLengthPCM, [In] int ExpiryLengthPCM, [In] int ProcessLengthPCM, [In] int DetectType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3f)]
        public virtual extern void DetectStopVAD([In] int SessionId);
        /// <summary>
        /// These extern events have no managed bodies. Adding or removing a handler is routed
        /// through the _IZalvinorServerRECEvents_Event interface to the COM connection point named
        /// in ComSourceInterfaces. Each handler delegate type is named after the source interface
        /// and the event.
        /// </summary>
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionAccessAudioPCMEventHandler OnCallSessionAccessAudioPCM;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionCancelledEventHandler OnCallSessionCancelled;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionClosedEventHandler OnCallSessionClosed;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionConnectedEventHandler OnCallSessionConnected;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionCreatedEventHandler OnCallSessionCreated;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionHangupEventHandler OnCallSessionHangup;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionLostEventHandler OnCallSessionLost;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionMediaDetectCompletedVADEventHandler OnCallSessionMediaDetectCompletedVAD;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionMediaDetectExpiredVADEventHandler OnCallSessionMediaDetectExpiredVAD;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionMediaDetectStartedVADEventHandler OnCallSessionMediaDetectStartedVAD;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionRecordedWaveRECEventHandler OnCallSessionRecordedWaveREC;
        public virtual extern event _IZalvinorServerRECEvents_OnCallSessionTimeoutEventHandler OnCallSessionTimeout;
        public virtual extern event _IZalvinorServerRECEvents_OnZalvinorLicenseChannelEventHandler OnZalvinorLicenseChannel;
        public virtual extern event _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler OnZalvinorServerTick;
    }
}
