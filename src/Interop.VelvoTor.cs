namespace VelvoTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM coclass wrapper: every member is extern and forwards through the runtime-callable
    /// wrapper to the registered server by DispId, so DispIds must match the type library exactly;
    /// renaming or reordering C# members is harmless, but changing a DispId calls a different
    /// method.
    /// </summary>
    [ComImport, Guid("147D0C8C-750A-4977-AC25-E605204527AE"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(_IZalvinorServerRECEvents))]
    public class ZalvinorServerRECClass : IZalvinorServerREC, ZalvinorServerREC, _IZalvinorServerRECEvents_Event
    {
        /// <summary>
        /// String results come back as BSTRs that the marshaller frees after copying them into
        /// managed strings.
        /// </summary>
        [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersionFile();
        [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersionSDK();
        /// <summary>
        /// Most bool methods report failure by returning false; the numeric code and text for the
        /// latest failure are read here and from GetZalvinorErrorText.
        /// </summary>
        [DispId(3)]
        public virtual extern int GetZalvinorErrorCode();
        [DispId(4)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetZalvinorErrorText();
        /// <summary>
        /// Set the license key before Initialize so that initialization runs under it.
        /// </summary>
        [DispId(5)]
        public virtual extern void SetLicenseKey([In, MarshalAs(UnmanagedType.BStr)] string LicenseKey);
        /// <summary>
        /// Initialize must succeed before any network, user, line or call method is used;
        /// UnInitialize pairs with it.
        /// </summary>
        [DispId(6)]
        public virtual extern bool Initialize([In, MarshalAs(UnmanagedType.BStr)] string DomainRealm);
        [DispId(7)]
        public virtual extern void UnInitialize();
        /// <summary>
        /// Each transport opens independently, so UDP, TCP and TLS can listen at the same time, and
        /// each has its own Close method.
        /// </summary>
        [DispId(8)]
        public virtual extern bool OpenNetworkUDP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort);
        [DispId(9)]
        public virtual extern bool OpenNetworkTCP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort);
        /// <summary>
        /// CertPEM carries the certificate as PEM text, not as a file path.
        /// </summary>
        [DispId(10)]
        public virtual extern bool OpenNetworkTLS([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenPort, [In, MarshalAs(UnmanagedType.BStr)] string CertPEM);
        [DispId(11)]
        public virtual extern void CloseNetworkUDP();
        [DispId(12)]
        public virtual extern void CloseNetworkTCP();
        [DispId(13)]
        public virtual extern void CloseNetworkTLS();
        /// <summary>
        /// RTP media ports are allocated upward from ListenStartPort; SetListenPortRangeRTP bounds
        /// the range with both a start and an end port.
        /// </summary>
        [DispId(14)]
        public virtual extern bool SetNetworkMediaRTP([In, MarshalAs(UnmanagedType.BStr)] string ListenIP, [In] int ListenStartPort);
        [DispId(15)]
        public virtual extern bool SetListenPortRangeRTP([In] int ListenStartPort, [In] int ListenEndPort);
        /// <summary>
        /// Forced selects whether the chosen media crypto mode is required rather than only
        /// offered.
        /// </summary>
        [DispId(0x10)]
        public virtual extern bool CryptoMediaNONE([In] bool Forced);
        [DispId(0x11)]
        public virtual extern bool CryptoMediaSDP([In] bool Forced);
        [DispId(0x12)]
        public virtual extern bool AddNetworkRouteSIP([In, MarshalAs(UnmanagedType.BStr)] string AssignedIP, [In, MarshalAs(UnmanagedType.BStr)] string RouterIP);
        [DispId(0x13)]
        public virtual extern bool AddNetworkRouteRTP([In, MarshalAs(UnmanagedType.BStr)] string AssignedIP, [In, MarshalAs(UnmanagedType.BStr)] string RouterIP);
        /// <summary>
        /// AudioCodecList is passed through as a single string in the component's own codec list
        /// format.
        /// </summary>
        [DispId(20)]
        public virtual extern bool AddUser([In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In, MarshalAs(UnmanagedType.BStr)] string AudioCodecList);
        [DispId(0x15)]
        public virtual extern void RemoveUser([In, MarshalAs(UnmanagedType.BStr)] string UserName);
        /// <summary>
        /// RegId identifies a pending registration; it is answered once, by accepting, attaching to
        /// a named user, rejecting with a SIP status and reason, or challenging for authentication.
        /// </summary>
        [DispId(0x16)]
        public virtual extern bool AcceptRegister([In] int RegId);
        [DispId(0x17)]
        public virtual extern bool AttachRegister([In] int RegId, [In, MarshalAs(UnmanagedType.BStr)] string UserName);
        [DispId(0x18)]
        public virtual extern bool RejectRegister([In] int RegId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase);
        [DispId(0x19)]
        public virtual extern bool AuthRegister([In] int RegId);
        [DispId(0x1a)]
        public virtual extern bool RegisterUserExpiry([In] int Expiry);
        /// <summary>
        /// LineType is an integer passed unchanged to the component.
        /// </summary>
        [DispId(0x1b)]
        public virtual extern bool AddLine([In, MarshalAs(UnmanagedType.BStr)] string LineName, [In] int LineType, [In, MarshalAs(UnmanagedType.BStr)] string DisplayName, [In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string AuthUser, [In, MarshalAs(UnmanagedType.BStr)] string AuthPwd, [In, MarshalAs(UnmanagedType.BStr)] string DomainRealm, [In, MarshalAs(UnmanagedType.BStr)] string ServerAddr, [In] int ServerPort, [In, MarshalAs(UnmanagedType.BStr)] string AudioCodecList);
        [DispId(0x1c)]
        public virtual extern void RemoveLine([In, MarshalAs(UnmanagedType.BStr)] string LineName);
        [DispId(0x1d)]
        public virtual extern bool RegisterLine([In, MarshalAs(UnmanagedType.BStr)] string LineName, [In] int Expire);
        [DispId(30)]
        public virtual extern bool UnRegisterLine([In, MarshalAs(UnmanagedType.BStr)] string LineName);
        /// <summary>
        /// Timeout is passed unchanged; its unit is defined by the component.
        /// </summary>
        [DispId(0x1f)]
        public virtual extern bool AcceptCallSession([In] int SessionId, [In] int Timeout);
        [DispId(0x20)]
        public virtual extern bool RejectCallSession([In] int SessionId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase);
        [DispId(0x21)]
        public virtual extern bool CallSessionSendStatusResponse([In] int SessionId, [In] int StatusCode, [In, MarshalAs(UnmanagedType.BStr)] string ReasonPhrase, [In, MarshalAs(UnmanagedType.BStr)] string ContactURI);
        [DispId(0x22)]
        public virtual extern bool CallSessionMuteVoice([In] int SessionId, [In] bool Listen, [In] bool Speak);
        [DispId(0x23)]
        public virtual extern bool CloseCallSession([In] int SessionId);
        [DispId(0x24)]
        public virtual extern bool RecordWaveSetCacheSize([In] int CacheSize);
        /// <summary>
        /// TypeREC selects the recording type; RecordWaveStopToCallSession returns nothing, so a
        /// failed stop cannot be detected here.
        /// </summary>
        [DispId(0x25)]
        public virtual extern bool RecordWaveStartToCallSession([In] int SessionId, [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int TypeREC);
        [DispId(0x26)]
        public virtual extern void RecordWaveStopToCallSession([In] int SessionId);
        [DispId(0x27)]
        public virtual extern bool RecordWavePauseToCallSession([In] int SessionId, [In] bool Enable);
        /// <summary>
        /// TickId lets several timers run side by side; ZalvinorServerStopTick stops one by its id.
        /// </summary>
        [DispId(40)]
        public virtual extern bool ZalvinorServerStartTick([In] int TickId, [In] int Elapse);
        [DispId(0x29)]
        public virtual extern bool ZalvinorServerStopTick([In] int TickId);
        [DispId(0x2a)]
        public virtual extern bool SetUserAgentName([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x2b)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserAgentName();
        [DispId(0x2c)]
        public virtual extern bool SetSessionNameSDP([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(0x2d)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSessionNameSDP();
        [DispId(0x2e)]
        public virtual extern bool AudioSessionLost([In] bool Enable, [In] int Timeout);
        [DispId(0x2f)]
        public virtual extern bool DiagnosticLogSIP([In] bool Inbound, [In] bool Outbound);
        /// <summary>
        /// ReqId selects the request that custom headers apply to; headers stay until removed one
        /// by one or all together.
        /// </summary>
        [DispId(0x30)]
        public virtual extern bool AddCustomHeader([In] int ReqId, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(0x31)]
        public virtual extern bool RemoveCustomHeader([In] int ReqId, [In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(50)]
        public virtual extern bool RemoveCustomHeaderAll([In] int ReqId);
        [DispId(0x33)]
        public virtual extern int GetCallSessionTxCodec([In] int SessionId);
        [DispId(0x34)]
        public virtual extern int GetCallSessionRxCodec([In] int SessionId);
        [DispId(0x35)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUserAgentNameCall([In] int SessionId);
        [DispId(0x36)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCallSessionHeaderCallId([In] int SessionId);
        [DispId(0x37)]
        public virtual extern int GetCallSessionPeerType([In] int SessionId);
        [DispId(0x38)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCallSessionPeerName([In] int SessionId);
        [DispId(0x39)]
        public virtual extern int GetCallCount();
        /// <summary>
        /// Raw PCM audio for the session is exchanged through the named pipe in PipeName.
        /// </summary>
        [DispId(0x3a)]
        public virtual extern bool AccessAudioPCM([In] int SessionId, [In, MarshalAs(UnmanagedType.BStr)] string PipeName, [In] int AccessType);
        [DispId(0x3b)]
        public virtual extern bool AttackDetectScanSIP([In, MarshalAs(UnmanagedType.BStr)] string DomainName);
        [DispId(60)]
        public virtual extern bool AttackDetectFloodSIP([In] int ReqRecvLimit);
        [DispId(0x3d)]
        public virtual extern bool AttackDetectBruteForceSIP([In] int FailureCount, [In] int FailureInterval);
        /// <summary>
        /// All VAD lengths and counts are ints passed unchanged, with units defined by the
        /// component; DetectStopVAD ends detection for the session.
        /// </summary>
        [DispId(0x3e)]
        public virtual extern bool DetectStartVAD([In] int SessionId, [In] int AudioLevelVU, [In] int SilenceLengthPCM, [In] int SilenceCountPCM, [In] int AnalysisLengthPCM, [In] int ExpiryLengthPCM, [In] int ProcessLengthPCM, [In] int DetectType);
        [DispId(0x3f)]
        public virtual extern void DetectStopVAD([In] int SessionId);
    }
}
