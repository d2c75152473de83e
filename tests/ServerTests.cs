/*
 * Exercises the server end to end through the interop layer, on free loopback ports. Each test
 * talks SIP to the server as raw UDP text from the peer socket. It then checks the replies the
 * peer receives and the events that the handlers append to the log. xUnit builds a new instance
 * per test, so no server, port or log is shared, and Dispose shuts each one down.
 */
namespace VelvoTor.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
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
        /// <summary>
        /// Event handlers fill this and Expect drains it; a BlockingCollection lets the test block,
        /// with a timeout, until the next event arrives.
        /// </summary>
        private readonly BlockingCollection<string> log = new BlockingCollection<string>();
        /// <summary>
        /// Port 0 lets the OS pick the peer's port. The 3000 ms receive timeout makes Read throw
        /// instead of hanging when a reply never comes.
        /// </summary>
        private readonly UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)) { Client = { ReceiveTimeout = 3000 } };
        private readonly int port = FreePort(), media = FreePort();
        private readonly _IZalvinorServerRECEvents_Event events;

        public ServerTests()
        {
            // The host's part, done by the .NET Framework runtime: the provider that the attribute names.
            var attribute = (ComEventInterfaceAttribute) Attribute.GetCustomAttribute(typeof(_IZalvinorServerRECEvents_Event), typeof(ComEventInterfaceAttribute));
            // Creating the provider advises it on the server before Start, so events raised from
            // Initialize on reach the handlers.
            events = (_IZalvinorServerRECEvents_Event) Activator.CreateInstance(attribute.EventProvider, server);
            events.OnCallSessionCreated += (id, reason) => log.Add("created " + id + " " + reason);
            events.OnCallSessionClosed += (id, code) => log.Add("closed " + id + " " + code);
        }

        /// <summary>
        /// UnInitialize runs while the sink is still advised, so the closed and licence events it
        /// raises are still delivered. Only then is the provider disposed to unadvise.
        /// </summary>
        public void Dispose()
        {
            server.UnInitialize();
            ((IDisposable) events).Dispose();
        }

        /// <summary>
        /// Binds a loopback UDP socket to port 0, reads the port the OS chose, and releases it for
        /// the server to take.
        /// </summary>
        private static int FreePort()
        {
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint) probe.Client.LocalEndPoint).Port;
            }
        }

        private void Start() => Assert.True(server.Initialize("example.test") && server.OpenNetworkUDP("127.0.0.1", port) && server.SetNetworkMediaRTP("127.0.0.1", media));

        private void Send(string text) => peer.Send(Encoding.ASCII.GetBytes(text), text.Length, new IPEndPoint(IPAddress.Loopback, port));

        /// <summary>
        /// Discards datagrams until one starts with the prefix; for example, Read("SIP/2.0 200")
        /// skips an earlier 180 Ringing. The timeout applies to each Receive, so unrelated traffic
        /// can keep it waiting longer.
        /// </summary>
        private string Read(string start)
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            string message;
            while (!(message = Encoding.ASCII.GetString(peer.Receive(ref sender))).StartsWith(start))
            {
            }
            return message;
        }

        /// <summary>
        /// Takes log entries in order, dropping those that don't match and waiting up to 3 s for
        /// each. A timeout leaves got null and fails the Equal. Skipped entries are gone, so a
        /// later Expect only matches events that came after.
        /// </summary>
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

        /// <summary>
        /// Every request has the same From tag and CSeq 1, so calls differ only by Call-ID; the
        /// body offers audio payload type 0.
        /// </summary>
        private static string Request(string method, string callId) =>
            method + " sip:rec@example.test SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1\r\nFrom: <sip:alice@example.test>;tag=a\r\nTo: <sip:rec@example.test>\r\nCall-ID: "
            + callId + "\r\nCSeq: 1 " + method + "\r\nUser-Agent: phone\r\n\r\nm=audio 4000 RTP/AVP 0\r\n";

        /// <summary>
        /// Returns after the 180 Ringing, so the session exists before the test accepts or rejects
        /// it by id.
        /// </summary>
        private void Invite(string callId)
        {
            Send(Request("INVITE", callId));
            Read("SIP/2.0 180 Ringing");
        }

        /// <summary>
        /// Used only as a test's first call, so the session is id 1; the ACK completes the accept
        /// and raises connected.
        /// </summary>
        private void Connect()
        {
            events.OnCallSessionConnected += id => log.Add("connected " + id);
            Invite("call");
            Assert.True(server.AcceptCallSession(1, 5));
            Send(Request("ACK", "call"));
            Expect("connected 1");
        }

        /// <summary>RTP frames of G.711 mu-law: a loud square wave, or silence.</summary>
        private void Rtp(int frames, bool tone)
        {
            // The packet holds 12 zero header bytes and then 160 payload bytes at one mu-law byte
            // per sample, which is 20 ms at 8000 Hz.
            var packet = new byte[172];
            for (int i = 12; i < packet.Length; i++)
            {
                // Silence is 0xFF, which decodes to 0. The tone switches every 8 bytes between
                // 0x00 (-32124) and 0x80 (+32124), starting with 0x00 at i = 12 because 12 / 8 =
                // 1.
                packet[i] = (byte) (!tone ? 0xFF : i / 8 % 2 == 0 ? 0x80 : 0x00);
            }
            while (frames-- > 0)
            {
                peer.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, media));
            }
            Thread.Sleep(300);
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int to);

        [Fact]
        public void VersionsLastErrorLicenceStartStopAndDiagnosticLog()
        {
            events.OnZalvinorLicenseChannel += (total, used) => log.Add("licence " + total + " " + used);
            server.SetLicenseKey("ABCD-1234");
            Assert.NotEmpty(server.GetVersionFile() + server.GetVersionSDK());
            Assert.False(server.Initialize(""));
            Assert.Equal("2 invalid argument", server.GetZalvinorErrorCode() + " " + server.GetZalvinorErrorText());
            Start();
            var path = Path.GetTempFileName();
            Assert.True(server.DiagnosticLogSIP(true, true));
            using (var capture = new FileStream(path, FileMode.Create))
            {
                // Saves stderr and points descriptor 2 at the capture file while the INVITE is
                // handled, then restores it, so the SIP diagnostic log lands in the file.
                int saved = dup(2);
                dup2((int) capture.SafeFileHandle.DangerousGetHandle(), 2);
                Invite("a");
                dup2(saved, 2);
            }
            Assert.Matches("SIP in:\nINVITE sip:rec@example.test(.|\n)*SIP out:\nSIP/2.0 180 Ringing", File.ReadAllText(path));
            server.UnInitialize();
            // Call 1 was never answered, so UnInitialize closes it with code 0. The licence events
            // report the used channels going from 1 to 0.
            Expect("created 1 0", "licence 0 1", "closed 1 0", "licence 0 0");
            Assert.False(server.OpenNetworkUDP("127.0.0.1", port));
        }

        [Fact]
        public void TransportsAndMediaSetup()
        {
            Start();
            Assert.True(server.OpenNetworkTCP("127.0.0.1", port) && server.OpenNetworkTLS("127.0.0.1", media, "-----BEGIN CERTIFICATE-----"));
            server.CloseNetworkTCP();
            server.CloseNetworkTLS();
            Assert.True(server.SetListenPortRangeRTP(media, media + 1) && server.CryptoMediaSDP(false) && server.CryptoMediaNONE(true));
            Assert.True(server.AddNetworkRouteSIP("127.0.0.1", "192.0.2.1") && server.AddNetworkRouteRTP("127.0.0.1", "192.0.2.2"));
            Assert.True(server.SetUserAgentName("rec/2") && server.SetSessionNameSDP("archive"));
            Assert.Equal("rec/2 archive", server.GetUserAgentName() + " " + server.GetSessionNameSDP());
            Invite("a");
            Assert.True(server.AcceptCallSession(1, 5));
            Assert.Matches("Contact: <sip:192.0.2.1:" + port + ">(.|\n)*User-Agent: rec/2(.|\n)*s=archive\r\nc=IN IP4 192.0.2.2\r\nt=0 0\r\nm=audio " + media, Read("SIP/2.0 200"));
            server.CloseNetworkUDP();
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
            // Sessions are numbered in invite order: 1 call, 2 bye, 3 cancel, 4 late, 5 reject, 6
            // close.
            Connect();
            Invite("bye");
            Send(Request("BYE", "bye"));
            Invite("cancel");
            Send(Request("CANCEL", "cancel"));
            Invite("late");
            // Session 4 is accepted with 2 and never acknowledged, and the test expects it to time
            // out and close with 408.
            Assert.True(server.SetNetworkMediaRTP("127.0.0.1", FreePort()) && server.AcceptCallSession(4, 2));
            Invite("reject");
            Assert.True(server.CallSessionSendStatusResponse(5, 183, "Progress", "<sip:desk@h>") && server.CallSessionMuteVoice(5, true, true));
            Assert.Contains("Contact: <sip:desk@h>", Read("SIP/2.0 183"));
            Assert.True(server.RejectCallSession(5, 486, "Busy"));
            Invite("close");
            Assert.True(server.CloseCallSession(6));
            // The split fixes the order: lost 1 and timeout 4 must arrive after closed 6 0, since
            // Expect drops whatever it passes over.
            Expect("hangup 2", "closed 2 200", "cancelled 3", "closed 3 487", "closed 5 486", "closed 6 0");
            Expect("lost 1", "closed 1 0", "timeout 4", "closed 4 408");
        }

        [Fact]
        public void RegistrationsAndAttackDetection()
        {
            Start();
            Assert.True(server.AddUser("alice", "secret", "PCMU") && server.RegisterUserExpiry(120) && server.AttackDetectScanSIP("example.test"));
            Assert.True(server.AttackDetectFloodSIP(5) && server.AttackDetectBruteForceSIP(2, 60));
            for (int i = 0; i < 4; i++)
            {
                Send(Request("REGISTER", "r" + i));
            }
            Thread.Sleep(300);
            Assert.True(server.AttachRegister(1, "alice") && !server.AcceptRegister(1) && server.AuthRegister(2) && server.AcceptRegister(3));
            Assert.Contains("Expires: 120", Read("SIP/2.0 200"));
            Assert.Contains("realm=\"example.test\"", Read("SIP/2.0 401"));
            server.RemoveUser("alice");
            // After RemoveUser, the name no longer attaches. A 200 is refused as a rejection code,
            // while 403 is taken.
            Assert.False(server.AttachRegister(4, "alice") || server.RejectRegister(4, 200, "OK"));
            Assert.True(server.RejectRegister(4, 403, "Forbidden"));
        }

        [Fact]
        public void LinesWithCustomHeaders()
        {
            Start();
            Assert.True(server.AddLine("trunk", 0, "Desk", "desk", "desk", "pw", "pbx.test", "127.0.0.1", ((IPEndPoint) peer.Client.LocalEndPoint).Port, "PCMU"));
            Assert.True(server.AddCustomHeader(1, "X-One", "1") && server.AddCustomHeader(1, "X-Two", "2") && server.AddCustomHeader(1, "X-One", "3"));
            Assert.True(server.RemoveCustomHeader(1, "X-Two") && server.AddCustomHeader(2, "X-Bye", "4") && server.RegisterLine("trunk", 600));
            Assert.True(server.RemoveCustomHeaderAll(1) && server.UnRegisterLine("trunk"));
            // X-One appears once, with the later value 3, and X-Two is gone; the custom header
            // sits just before Contact.
            Assert.Matches("From: \"Desk\" <sip:desk@pbx.test>;tag=(.|\n)*\r\nX-One: 3\r\nContact: <sip:desk@127.0.0.1:" + port + ">\r\nExpires: 600", Read("REGISTER sip:pbx.test"));
            // After RemoveCustomHeaderAll, the unregister carries no custom header, so Contact
            // follows CSeq 2 directly, with Expires 0.
            Assert.Contains("CSeq: 2 REGISTER\r\nContact: <sip:desk@127.0.0.1:" + port + ">\r\nExpires: 0", Read("REGISTER"));
            server.RemoveLine("trunk");
            Assert.False(server.RegisterLine("trunk", 600));
        }

        [Fact]
        public void CallInformationRecordingRawAudioAndVoiceDetection()
        {
            var samples = new ConcurrentQueue<short>();
            events.OnCallSessionAccessAudioPCM += (id, type, data, size, pcmType) => samples.Enqueue(Marshal.ReadInt16(new IntPtr(data)));
            events.OnCallSessionRecordedWaveREC += (id, data, size, type) => log.Add("recorded " + size + " " + type);
            events.OnCallSessionMediaDetectStartedVAD += id => log.Add("started " + id);
            events.OnCallSessionMediaDetectCompletedVAD += (id, data, size, type) => log.Add("voice " + size + " " + type);
            events.OnCallSessionMediaDetectExpiredVAD += id => log.Add("expired " + id);
            var file = Path.GetTempFileName();
            Start();
            Assert.True(server.AddUser("alice", "secret", "PCMU"));
            Connect();
            Rtp(1, false);
            // The expected values are codec 0 each way and one call, with the User-Agent, Call-ID
            // and peer name as sent in Connect's INVITE.
            Assert.Equal("0 0 1 1 phone call alice", string.Join(" ", server.GetCallSessionTxCodec(1), server.GetCallSessionRxCodec(1), server.GetCallSessionPeerType(1),
                server.GetCallCount(), server.GetUserAgentNameCall(1), server.GetCallSessionHeaderCallId(1), server.GetCallSessionPeerName(1)));
            Assert.True(server.RecordWaveSetCacheSize(4096) && server.RecordWaveStartToCallSession(1, file, 3) && server.AccessAudioPCM(1, file + ".pcm", 1));
            Assert.True(server.DetectStartVAD(1, 1000, 320, 1, 240, 8000, 160, 2));
            Rtp(2, true);
            Rtp(2, false);
            Assert.True(server.RecordWavePauseToCallSession(1, true) && server.DetectStartVAD(1, 1000, 320, 1, 240, 320, 160, 2));
            Rtp(2, false);
            server.RecordWaveStopToCallSession(1);
            // Each DetectStartVAD raises started. The first run sees the tone and completes, and
            // the second sees only silence and expires.
            Expect("started 1", "voice 480 2", "started 1", "expired 1", "recorded 1280 3");
            var wave = File.ReadAllBytes(file);
            // Recording ran for four frames before the pause: 4 × 160 samples × 2 bytes gives 1280
            // data bytes after the 44-byte header. Its first sample is the first tone byte,
            // -32124. PCM access saw all six frames after it began, so 6 × 320 = 1920 bytes.
            Assert.Equal(new[] { 44 + 1280, 8000, 1280, -32124, 6, 1920 }, new[] { wave.Length, BitConverter.ToInt32(wave, 24), BitConverter.ToInt32(wave, 40), BitConverter.ToInt16(wave, 44), samples.Count, (int) new FileInfo(file + ".pcm").Length });
        }

        [Fact]
        public void TicksThroughSeveralHandlers()
        {
            int removed = 0;
            _IZalvinorServerRECEvents_OnZalvinorServerTickEventHandler one = id => removed++;
            events.OnZalvinorServerTick += one;
            events.OnZalvinorServerTick += id => log.Add("tick " + id);
            Start();
            Assert.True(server.ZalvinorServerStartTick(7, 20));
            Expect("tick 7");
            events.OnZalvinorServerTick -= one;
            Expect("tick 7");
            // The previous Expect drains a tick that may have reached one before its removal took
            // effect, so seen is taken only now. The two later ticks must leave removed unchanged.
            int seen = removed;
            Expect("tick 7", "tick 7");
            Assert.True(seen > 0 && removed == seen && server.ZalvinorServerStopTick(7));
        }
    }
}
