namespace VelvoTor.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// Each test drives a server through the interop, with a UdpClient on 127.0.0.1 as the SIP peer.
    /// </summary>
    public class ServerTests : IDisposable
    {
        private readonly ZalvinorServerREC server = new ZalvinorServerREC();
        private readonly BlockingCollection<string> log = new BlockingCollection<string>();
        private readonly UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)) { Client = { ReceiveTimeout = 3000 } };
        private readonly int port = FreePort();
        private readonly _IZalvinorServerRECEvents_Event events;

        public ServerTests()
        {
            // The host's part, done by the .NET Framework runtime: the provider that the attribute names.
            var attribute = (ComEventInterfaceAttribute) typeof(_IZalvinorServerRECEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            events = (_IZalvinorServerRECEvents_Event) Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { server }, null);
            events.OnCallSessionCreated += (id, reason) => log.Add("created " + id);
            events.OnCallSessionClosed += (id, code) => log.Add("closed " + id + " " + code);
        }

        public void Dispose()
        {
            server.UnInitialize();
            ((IDisposable) events).Dispose();
        }

        private static int FreePort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint) probe.Client.LocalEndPoint).Port;
            }
        }

        private void Start() => Assert.True(server.Initialize("example.test") && server.OpenNetworkUDP("127.0.0.1", port));

        private void Send(string text, int to = 0) => peer.Send(Encoding.ASCII.GetBytes(text), text.Length, new IPEndPoint(IPAddress.Loopback, to == 0 ? port : to));

        /// <summary>Reads messages until one starts with the text given.</summary>
        private string Read(string start)
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            string message;
            while (!(message = Encoding.ASCII.GetString(peer.Receive(ref sender))).StartsWith(start))
            {
            }
            return message;
        }

        /// <summary>Takes events until each one given has come, in order.</summary>
        private void Expect(params string[] entries)
        {
            foreach (var entry in entries)
            {
                string got;
                while (log.TryTake(out got, 3000) && got != entry)
                {
                }
                Assert.Equal(entry, got);
            }
        }

        private static string Request(string method, string callId, string body = "", string host = "example.test") =>
            method + " sip:rec@" + host + " SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1\r\nFrom: <sip:alice@example.test>;tag=a\r\nTo: <sip:rec@example.test>\r\nCall-ID: "
            + callId + "\r\nCSeq: 1 " + method + "\r\nUser-Agent: phone\r\n\r\n" + body;

        private void Invite(string callId, int id = 1, string offer = "m=audio 4000 RTP/AVP 0\r\n")
        {
            Send(Request("INVITE", callId, offer));
            Expect("created " + id);
        }

        /// <summary>Connects call 1 and returns the media port of its SDP answer.</summary>
        private int Connect(string callId)
        {
            events.OnCallSessionConnected += id => log.Add("connected " + id);
            Invite(callId);
            Assert.True(server.AcceptCallSession(1, 5));
            var media = Read("SIP/2.0 200 OK").Split(new[] { "m=audio " }, 2, StringSplitOptions.None)[1];
            Send(Request("ACK", callId));
            Expect("connected 1");
            return int.Parse(media.Substring(0, media.IndexOf(' ')));
        }

        /// <summary>RTP frames of G.711 mu-law, a loud square wave or silence; then time to take them.</summary>
        private void Rtp(int media, int frames, bool tone)
        {
            var packet = new byte[172];
            for (int i = 12; i < packet.Length; i++)
            {
                packet[i] = (byte) (!tone ? 0xFF : i / 8 % 2 == 0 ? 0x80 : 0x00);
            }
            for (int f = 0; f < frames; f++)
            {
                peer.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, media));
            }
            Thread.Sleep(300);
        }

        [Fact]
        public void VersionsAndLastError()
        {
            Assert.NotEmpty(server.GetVersionFile() + server.GetVersionSDK());
            Assert.False(server.Initialize(""));
            Assert.Equal("2 invalid argument", server.GetZalvinorErrorCode() + " " + server.GetZalvinorErrorText());
        }

        [Fact]
        public void LicenceStartAndStop()
        {
            events.OnZalvinorLicenseChannel += (total, used) => log.Add("licence " + total + " " + used);
            server.SetLicenseKey("ABCD-1234");
            Start();
            Invite("licensed");
            Expect("licence 0 1");
            server.UnInitialize();
            Expect("closed 1 0", "licence 0 0");
            Assert.False(server.OpenNetworkUDP("127.0.0.1", port));
            Assert.Equal(1, server.GetZalvinorErrorCode());
        }

        [Fact]
        public void Transports()
        {
            Start();
            Assert.False(server.OpenNetworkUDP("127.0.0.1", port) || server.OpenNetworkTLS("127.0.0.1", port, "no certificate"));
            Assert.True(server.OpenNetworkTCP("127.0.0.1", port) && server.OpenNetworkTLS("127.0.0.1", FreePort(), "-----BEGIN CERTIFICATE-----"));
            server.CloseNetworkUDP();
            server.CloseNetworkTCP();
            server.CloseNetworkTLS();
            Assert.True(server.OpenNetworkUDP("127.0.0.1", port) && server.OpenNetworkTCP("127.0.0.1", port));
        }

        [Fact]
        public void MediaSetupRoutesAndCrypto()
        {
            Start();
            int media = FreePort();
            Assert.False(server.SetListenPortRangeRTP(media + 2, media));
            Assert.True(server.SetNetworkMediaRTP("127.0.0.1", media) && server.SetListenPortRangeRTP(media, media + 1) && server.CryptoMediaSDP(true));
            Assert.True(server.AddNetworkRouteSIP("127.0.0.1", "192.0.2.1") && server.AddNetworkRouteRTP("127.0.0.1", "192.0.2.2"));
            Send(Request("INVITE", "plain", "m=audio 4000 RTP/AVP 8\r\n"));
            Read("SIP/2.0 488");
            Assert.True(server.CryptoMediaNONE(true));
            Invite("call", 1, "m=audio 4000 RTP/AVP 8\r\n");
            Assert.True(server.AcceptCallSession(1, 5));
            var ok = Read("SIP/2.0 200");
            Assert.Contains("Contact: <sip:192.0.2.1:" + port + ">", ok);
            Assert.Contains("c=IN IP4 192.0.2.2\r\nt=0 0\r\nm=audio " + media + " RTP/AVP 8", ok);
        }

        [Fact]
        public void UsersAndRegistrations()
        {
            Start();
            Assert.True(server.AddUser("alice", "secret", "PCMU") && server.RegisterUserExpiry(120));
            for (int i = 0; i < 4; i++)
            {
                Send(Request("REGISTER", "reg" + i));
            }
            Thread.Sleep(300);
            Assert.True(server.AcceptRegister(1));
            Assert.Contains("Expires: 120", Read("SIP/2.0 200"));
            Assert.False(server.AcceptRegister(1));
            Assert.True(server.AttachRegister(2, "alice"));
            server.RemoveUser("alice");
            Assert.False(server.AttachRegister(3, "alice") || server.RejectRegister(3, 200, "OK"));
            Assert.True(server.RejectRegister(3, 403, "Forbidden") && server.AuthRegister(4));
            Assert.Contains("Call-ID: reg2", Read("SIP/2.0 403 Forbidden"));
            Assert.Contains("WWW-Authenticate: Digest realm=\"example.test\", nonce=", Read("SIP/2.0 401"));
        }

        [Fact]
        public void LinesAndCustomHeaders()
        {
            Start();
            Assert.True(server.AddLine("trunk", 0, "Front Desk", "desk", "desk", "pw", "pbx.test", "127.0.0.1", ((IPEndPoint) peer.Client.LocalEndPoint).Port, "PCMU"));
            Assert.True(server.AddCustomHeader(1, "X-One", "1") && server.AddCustomHeader(1, "X-One", "2") && server.AddCustomHeader(1, "X-Two", "2"));
            Assert.True(server.RemoveCustomHeader(1, "X-Two") && server.RegisterLine("trunk", 600));
            Assert.Contains("From: \"Front Desk\" <sip:desk@pbx.test>;tag=", Read("REGISTER sip:pbx.test SIP/2.0"));
            Assert.True(server.RemoveCustomHeaderAll(1) && server.AddCustomHeader(1, "X-One", "3") && server.UnRegisterLine("trunk"));
            Assert.Contains("\r\nX-One: 3\r\nContact: <sip:desk@127.0.0.1:" + port + ">\r\nExpires: 0\r\n", Read("REGISTER"));
            server.RemoveLine("trunk");
            Assert.False(server.RegisterLine("trunk", 600));
        }

        [Fact]
        public void IncomingCalls()
        {
            events.OnCallSessionHangup += id => log.Add("hangup " + id);
            events.OnCallSessionCancelled += id => log.Add("cancelled " + id);
            events.OnCallSessionTimeout += id => log.Add("timeout " + id);
            events.OnCallSessionLost += id => log.Add("lost " + id);
            Start();
            Assert.True(server.AudioSessionLost(true, 1));
            Connect("lost");
            Expect("lost 1", "closed 1 0");
            Invite("hung", 2);
            Send(Request("BYE", "hung"));
            Expect("hangup 2", "closed 2 200");
            Invite("cancelled", 3);
            Send(Request("CANCEL", "cancelled"));
            Expect("cancelled 3", "closed 3 487");
            Invite("late", 4);
            Assert.True(server.AcceptCallSession(4, 1));
            Expect("timeout 4", "closed 4 408");
            Invite("rejected", 5);
            Assert.False(server.RejectCallSession(5, 200, "OK"));
            Assert.True(server.CallSessionSendStatusResponse(5, 183, "Progress", "<sip:desk@127.0.0.1>") && server.CallSessionMuteVoice(5, true, true));
            Assert.Contains("Contact: <sip:desk@127.0.0.1>", Read("SIP/2.0 183"));
            Assert.True(server.RejectCallSession(5, 486, "Busy Here"));
            Expect("closed 5 486");
            Invite("declined", 6);
            Assert.True(server.CloseCallSession(6));
            Read("SIP/2.0 603 Decline");
            Assert.False(server.AcceptCallSession(6, 5));
            Assert.Equal(4, server.GetZalvinorErrorCode());
        }

        [Fact]
        public void CallInformation()
        {
            Start();
            Assert.True(server.AddUser("alice", "secret", "PCMU"));
            int media = Connect("info");
            Assert.Equal(-1, server.GetCallSessionRxCodec(1));
            peer.Send(new byte[] { 0x80, 8, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0xD5 }, 13, new IPEndPoint(IPAddress.Loopback, media));
            Thread.Sleep(300);
            Assert.Equal("0 8 1 1 phone info alice", string.Join(" ", server.GetCallSessionTxCodec(1), server.GetCallSessionRxCodec(1), server.GetCallSessionPeerType(1),
                server.GetCallCount(), server.GetUserAgentNameCall(1), server.GetCallSessionHeaderCallId(1), server.GetCallSessionPeerName(1)));
            Assert.True(server.AddCustomHeader(2, "X-Reason", "done") && server.CloseCallSession(1));
            Assert.Contains("Call-ID: info\r\nCSeq: 1 BYE\r\nX-Reason: done", Read("BYE sip:alice@127.0.0.1:"));
        }

        [Fact]
        public void Recording()
        {
            events.OnCallSessionRecordedWaveREC += (id, data, size, type) => log.Add("recorded " + size + " " + type);
            var file = Path.GetTempFileName();
            Start();
            Assert.True(server.RecordWaveSetCacheSize(4096));
            int media = Connect("rec");
            Assert.True(server.RecordWaveStartToCallSession(1, file, 3));
            Rtp(media, 3, true);
            Assert.True(server.RecordWavePauseToCallSession(1, true));
            Rtp(media, 2, true);
            server.RecordWaveStopToCallSession(1);
            Expect("recorded 960 3");
            var wave = File.ReadAllBytes(file);
            Assert.Equal(new[] { 44 + 960, 8000, 960, -32124 }, new[] { wave.Length, BitConverter.ToInt32(wave, 24), BitConverter.ToInt32(wave, 40), BitConverter.ToInt16(wave, 44) });
        }

        [Fact]
        public void RawAudio()
        {
            var samples = new ConcurrentQueue<short>();
            events.OnCallSessionAccessAudioPCM += (id, type, data, size, pcmType) => samples.Enqueue(Marshal.ReadInt16(new IntPtr(data)));
            var file = Path.GetTempFileName();
            Start();
            int media = Connect("raw");
            Assert.True(server.AccessAudioPCM(1, file, 1));
            Rtp(media, 2, true);
            Assert.Equal(new short[] { -32124, -32124 }, samples.ToArray());
            Assert.Equal(640, File.ReadAllBytes(file).Length);
        }

        [Fact]
        public void VoiceDetection()
        {
            events.OnCallSessionMediaDetectStartedVAD += id => log.Add("started " + id);
            events.OnCallSessionMediaDetectCompletedVAD += (id, data, size, type) => log.Add("voice " + size + " " + type);
            events.OnCallSessionMediaDetectExpiredVAD += id => log.Add("expired " + id);
            Start();
            int media = Connect("vad");
            Assert.True(server.DetectStartVAD(1, 1000, 320, 1, 240, 8000, 160, 2));
            Rtp(media, 2, false);
            Rtp(media, 2, true);
            Rtp(media, 2, false);
            Expect("started 1", "voice 480 2");
            Assert.True(server.DetectStartVAD(1, 1000, 320, 1, 240, 320, 160, 2));
            Rtp(media, 2, false);
            Expect("expired 1");
        }

        [Fact]
        public void TicksAndTheProvidersHandlers()
        {
            int removed = 0;
            _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler one = id => removed++;
            events.OnZalvinorServerTick += one;
            events.OnZalvinorServerTick += id => log.Add("tick " + id);
            Start();
            Assert.True(server.ZalvinorServerStartTick(7, 20));
            Assert.False(server.ZalvinorServerStartTick(7, 20));
            Expect("tick 7");
            events.OnZalvinorServerTick -= one;
            Expect("tick 7");
            int seen = removed;
            Expect("tick 7", "tick 7");
            Assert.True(seen > 0 && removed == seen && server.ZalvinorServerStopTick(7));
            Assert.False(server.ZalvinorServerStopTick(7));
        }

        [Fact]
        public void AgentAndSessionNames()
        {
            Start();
            Assert.True(server.SetUserAgentName("recorder/2") && server.SetSessionNameSDP("archive"));
            Assert.Equal("recorder/2 archive", server.GetUserAgentName() + " " + server.GetSessionNameSDP());
            Invite("names");
            Assert.True(server.AcceptCallSession(1, 5));
            var ok = Read("SIP/2.0 200");
            Assert.Contains("User-Agent: recorder/2", ok);
            Assert.Contains("s=archive", ok);
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int to);

        [Fact]
        public void DiagnosticLog()
        {
            Start();
            var path = Path.GetTempFileName();
            using (var capture = new FileStream(path, FileMode.Create))
            {
                int saved = dup(2);
                dup2((int) capture.SafeFileHandle.DangerousGetHandle(), 2);
                Assert.True(server.DiagnosticLogSIP(true, true));
                Invite("diag");
                dup2(saved, 2);
            }
            Assert.Contains("SIP in:\nINVITE sip:rec@example.test SIP/2.0\r\n", File.ReadAllText(path));
            Assert.Contains("SIP out:\nSIP/2.0 180 Ringing\r\n", File.ReadAllText(path));
        }

        [Fact]
        public void AttackDetection()
        {
            Start();
            Assert.True(server.AttackDetectScanSIP("example.test") && server.AttackDetectFloodSIP(3) && server.AttackDetectBruteForceSIP(2, 60));
            Send(Request("INVITE", "scan", "m=audio 4000 RTP/AVP 0\r\n", "other.test"));
            for (int i = 0; i < 4; i++)
            {
                Send(Request("REGISTER", "flood" + i));
            }
            Thread.Sleep(300);
            Assert.True(server.GetCallCount() == 0 && !server.AcceptRegister(3));
            Assert.True(server.RejectRegister(1, 403, "Forbidden") && server.AuthRegister(2));
            Thread.Sleep(1000);
            Send(Request("REGISTER", "blocked"));
            Thread.Sleep(300);
            Assert.False(server.AcceptRegister(3));
        }
    }
}
