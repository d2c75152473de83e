/* Stand-in for Windows' COM class creation and the registered recorder server behind IZalvinorServerREC,
   with the connection point that raises its events; Mono loads it as "ole32.dll". SIP over UDP only, no
   TLS, media received only (RTP, G.711); no licence key is ever accepted. */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

typedef int HRESULT;
typedef unsigned short *BSTR;
typedef struct { unsigned a; unsigned short b, c; unsigned char d[8]; } GUID;
typedef struct { void **vt; } Unk;
typedef struct sockaddr_in Addr;
#define N 64
#define EQ(x, y) !memcmp(x, &y, sizeof y)
#define EACH(p, a) for (typeof(&a[0]) p = a; p < a + sizeof a / sizeof *a; p++)
#define LOCK pthread_mutex_lock(&s->mu)
#define COPY(to, v) snprintf(to, sizeof to, "%s", v)
#define M(name, ...) static HRESULT name(Srv *s, __VA_ARGS__)
#define B(name, ...) static HRESULT name(Srv *s, __VA_ARGS__, short *r)
#define IF(check, ...) int ok = guard(s) && (check); if (ok) { __VA_ARGS__; } return done(s, r, ok)
#define DO(x) IF(x, )
#define SET(check, ...) IF((check) || fail(s, 2), __VA_ARGS__)
#define ON_CALL(check, ...) Call *c = 0; IF((c = call(s, id)) && (check), __VA_ARGS__)
#define GET_INT(v) Call *c; return donei(s, r, guard(s) && (c = call(s, id)) ? (v) : -1)
#define GET_STR(v) Call *c; return dones(s, r, guard(s) && (c = call(s, id)) ? (v) : "")
static const GUID IID_Unknown = {0, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_Dispatch = {0x20400, 0, 0, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_Server = {0x50E5EAE5, 0x129A, 0x4B98, {0x8A, 0x0D, 0xAE, 0xAE, 0x84, 0xD5, 0x5C, 0x06}};
static const GUID IID_Container = {0xB196B284, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};
static const GUID IID_Point = {0xB196B286, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};
static const GUID IID_Events = {0xD5ABA093, 0xE120, 0x48AA, {0x9C, 0x20, 0xD7, 0x5E, 0xFF, 0x68, 0x6E, 0xA0}};
static const GUID CLSID_Server = {0x147D0C8C, 0x750A, 0x4977, {0xAC, 0x25, 0xE6, 0x05, 0x20, 0x45, 0x27, 0xAE}};
enum { EV_PCM = 1, EV_CANCELLED, EV_CLOSED, EV_CONNECTED, EV_CREATED, EV_HANGUP, EV_LOST, EV_VAD_DONE,
       EV_VAD_EXPIRED, EV_VAD_STARTED, EV_WAVE, EV_TIMEOUT, EV_LICENCE, EV_TICK };

typedef struct { /* state: 0 free, 1 ringing, 2 answered, 3 connected */
    int id, state, pt, rxpt, media, mute, paused, wtype, bytes, pfd, access, atype;
    long deadline, heard; char callid[128], user[64], ua[128], *invite; Addr from; FILE *wav;
    struct { int on, level, silence, analysis, expiry, type, voiced, quiet, heard, n; short *pcm; } vad;
} Call;
typedef struct { int id; char *req; Addr from; } Reg;
typedef struct { char name[64], from[300], uri[136], user[64], addr[128]; int port, cseq; } Line;
typedef struct { int req; char name[64], value[256]; } Hdr;
typedef struct { int id, ms; long next; } Tick;
typedef struct { unsigned cookie; Unk *sink; } Sink;
typedef struct Srv Srv;
typedef struct { void **vt; Srv *s; } Sub;
struct Srv {
    void **vt; Sub container, point; pthread_mutex_t mu; pthread_t thr;
    int init, err, udp, tcp, tls, udpport, rtpstart, rtpend, rtpnext, crypto, forced, expiry, cache, lost, login, logout,
        flood, bfcount, bfsecs, lastcall, lastreg, nsinks, cookies, nusers;
    char errtext[256], key[256], realm[128], ua[128], sdpname[128], scan[128], udpip[64], rtpip[64];
    char users[N][64], routes[2][2][64];
    Call calls[N]; Reg regs[N]; Line lines[16]; Hdr hdrs[32]; Tick ticks[16]; Sink sinks[N];
};

static long now(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return t.tv_sec * 1000L + t.tv_nsec / 1000000; }
static unsigned hash(const char *t) { unsigned h = 5381; while (*t) h = h * 33 + (unsigned char) *t++; return h; }
/* BSTR in: text in one of ten per-thread buffers; out: freed by Mono 6.8 as free(text - 4). ASCII only,
   any other character becomes '?' (the stand-in's own rule). */
static __thread char ring[10][2048]; static __thread int ri;
static char *u8(BSTR b) { char *o = ring[ri++ % 10], *p = o; for (; b && *b && p < o + 2047; b++) *p++ = *b < 0x80 ? *b : '?'; *p = 0; return o; }
static BSTR bstr(const char *t) {
    unsigned n = strlen(t), *m = malloc(6 + 2 * n); BSTR w = (BSTR) (m + 1);
    for (unsigned i = 0; i <= n; i++) w[i] = t[i] & 0x80 ? '?' : t[i];
    *m = 2 * n; return w;
}

static int fail(Srv *s, int code) {
    static const char *t[] = {"", "not initialized", "invalid argument", "", "unknown id or name", "already open or there"};
    s->err = code; COPY(s->errtext, code == 3 ? strerror(errno) : t[code]); return 0;
}
static int full(Srv *s) { errno = ENOSPC; return fail(s, 3); }
static int guard(Srv *s) { LOCK; return s->init || fail(s, 1); }
static HRESULT done(Srv *s, short *r, int ok) { if (r) *r = ok ? -1 : 0; pthread_mutex_unlock(&s->mu); return 0; }
static HRESULT donei(Srv *s, int *r, int v) { *r = v; return done(s, 0, 0); }
static HRESULT dones(Srv *s, BSTR *r, const char *v) { *r = bstr(v); return done(s, 0, 0); }

/* Events: slot 7 + (DispId - 1) of each advised sink; unused trailing arguments are ignored. */
static int raise(Srv *s, int id, long a, long b, long c, long d) {
    for (Sink *k = s->sinks; k < s->sinks + s->nsinks; k++) ((HRESULT (*)(Unk *, long, long, long, long, long)) k->sink->vt[6 + id])(k->sink, a, b, c, d, 0);
    return 1;
}
static int ncalls(Srv *s) { int n = 0; EACH(c, s->calls) n += c->state > 0; return n; }
static void licence(Srv *s) { raise(s, EV_LICENCE, 0, ncalls(s), 0, 0); }

static int resolve(const char *host, int port, Addr *a) {
    struct addrinfo h = {.ai_family = AF_INET, .ai_socktype = SOCK_DGRAM}, *r;
    if (getaddrinfo(host, 0, &h, &r)) { errno = EINVAL; return 0; }
    *a = *(Addr *) r->ai_addr; a->sin_port = htons(port); freeaddrinfo(r); return 1;
}
static int bind_to(Srv *s, int type, const char *ip, int port) {
    Addr a; int fd, e;
    if (!resolve(ip, port, &a) || (fd = socket(AF_INET, type, 0)) < 0) return fail(s, 3) - 1;
    if (!bind(fd, (void *) &a, sizeof a) && (type != SOCK_STREAM || !listen(fd, 8))) return fd;
    e = errno; close(fd); errno = e; return fail(s, 3) - 1;
}
/* One route each for SIP and RTP, the last one added (the stand-in's own rule). */
static const char *route(Srv *s, int k, const char *ip) { return strcmp(s->routes[k][0], ip) ? ip : s->routes[k][1]; }

/* SIP text */
static int hdr(const char *m, const char *name, char *out, int n) {
    size_t l = strlen(name);
    for (const char *p = strstr(m, "\r\n"); p && p[2] != '\r'; p = strstr(p + 2, "\r\n"))
        if (!strncasecmp(p + 2, name, l) && (p[2 + l] == ':' || p[2 + l] == ' ')) {
            const char *v = strchr(p + 2, ':') + 1, *e; while (*v == ' ') v++;
            e = strstr(v, "\r\n"); snprintf(out, n, "%.*s", (int) (e - v), v); return 1;
        }
    *out = 0; return 0;
}
static int finish(Srv *s, char *o, int n, int req, const char *extra, const char *body, Addr *to) {
    if (*s->ua) n += snprintf(o + n, 8192 - n, "User-Agent: %s\r\n", s->ua);
    EACH(h, s->hdrs) if (req && *h->name && h->req == req) n += snprintf(o + n, 8192 - n, "%s: %s\r\n", h->name, h->value);
    snprintf(o + n, 8192 - n, "%s%sContent-Length: %d\r\n\r\n%s", extra, *body ? "Content-Type: application/sdp\r\n" : "", (int) strlen(body), body);
    if (s->logout) fprintf(stderr, "SIP out:\n%s\n", o);
    sendto(s->udp, o, strlen(o), 0, (void *) to, sizeof *to); return 1;
}
static int respond(Srv *s, const char *req, Addr *to, int code, const char *reason, const char *extra, const char *body) {
    static const char *keep[] = {"Via:", "From:", "To:", "Call-ID:", "CSeq:"};
    char o[8192], cid[128], tag[20]; int n = snprintf(o, sizeof o, "SIP/2.0 %d %s\r\n", code, reason);
    hdr(req, "Call-ID", cid, sizeof cid); snprintf(tag, sizeof tag, ";tag=%x", hash(cid));
    for (const char *l, *e, *p = strstr(req, "\r\n"); p && p[2] != '\r' && (e = strstr(l = p + 2, "\r\n")); p = e)
        for (int j = 0; j < 5; j++)
            if (!strncasecmp(l, keep[j], strlen(keep[j])))
                n += snprintf(o + n, sizeof o - n, "%.*s%s\r\n", (int) (e - l), l, j == 2 && !memmem(l, e - l, ";tag=", 5) ? tag : "");
    if (strncmp(extra, "Contact:", 8)) n += snprintf(o + n, sizeof o - n, "Contact: <sip:%s:%d>\r\n", route(s, 0, s->udpip), s->udpport);
    return finish(s, o, n, 0, extra, body, to);
}
/* The requests the server sends: REGISTER with the custom headers of request type 1, BYE with those of 2. */
static int request(Srv *s, const char *method, const char *uri, const char *from, const char *to, const char *callid, int cseq, const char *extra, Addr *dst) {
    char o[8192]; int n = snprintf(o, sizeof o, "%s %s SIP/2.0\r\nVia: SIP/2.0/UDP %s:%d;branch=z9hG4bK%lx\r\nMax-Forwards: 70\r\n"
        "From: %s;tag=%x\r\nTo: %s\r\nCall-ID: %s\r\nCSeq: %d %s\r\n", method, uri, route(s, 0, s->udpip), s->udpport, random(),
        from, hash(callid), to, callid, cseq, method);
    return finish(s, o, n, *method == 'R' ? 1 : 2, extra, "", dst);
}

/* Calls */
static Call *call(Srv *s, int id) {
    EACH(c, s->calls) if (c->state && c->id == id) return c;
    fail(s, 4); return 0;
}
static int user(Srv *s, const char *name) { for (int i = 0; i < s->nusers; i++) if (!strcmp(s->users[i], name)) return i; return -1; }
static int stop_wave(Srv *s, Call *c) {
    unsigned riff = 36 + c->bytes;
    if (!c->wav) return fail(s, 4);
    fseek(c->wav, 4, SEEK_SET); fwrite(&riff, 4, 1, c->wav); fseek(c->wav, 40, SEEK_SET); fwrite(&c->bytes, 4, 1, c->wav);
    fclose(c->wav); c->wav = 0;
    return raise(s, EV_WAVE, c->id, 0, c->bytes, c->wtype);
}
static int end(Srv *s, Call *c, int code) {
    if (c->wav) stop_wave(s, c);
    if (c->media >= 0) close(c->media);
    if (c->pfd >= 0) close(c->pfd);
    free(c->vad.pcm); free(c->invite); c->state = 0;
    raise(s, EV_CLOSED, c->id, code, 0, 0); licence(s); return 1;
}
static int close_call(Srv *s, Call *c) {
    char f[256], t[256], uri[128];
    if (c->state < 2) return respond(s, c->invite, &c->from, 603, "Decline", "", "") && end(s, c, 0);
    hdr(c->invite, "From", f, sizeof f); hdr(c->invite, "To", t, sizeof t);
    snprintf(uri, sizeof uri, "sip:%s@%s:%d", c->user, inet_ntoa(c->from.sin_addr), ntohs(c->from.sin_port));
    return request(s, "BYE", uri, t, f, c->callid, 1, "", &c->from) && end(s, c, 0);
}
static void invite(Srv *s, const char *m, Addr *a, const char *cid) {
    const char *sdp = strstr(m, "\r\n\r\n"), *ml = sdp ? strstr(sdp, "m=audio ") : 0;
    int pt = -1, crypto = sdp && strstr(sdp, "a=crypto:"); char f[256]; Call *c = 0;
    if (ml) sscanf(ml, "m=audio %*d %*s %d", &pt);
    if ((s->forced && crypto != s->crypto) || (pt != 0 && pt != 8)) { respond(s, m, a, 488, "Not Acceptable Here", "", ""); return; }
    EACH(k, s->calls) if (!k->state) c = k;
    if (!c) return;
    memset(c, 0, sizeof *c);
    c->id = ++s->lastcall; c->state = 1; c->pt = pt; c->rxpt = -1; c->media = c->pfd = -1; c->from = *a; c->invite = strdup(m);
    COPY(c->callid, cid); hdr(m, "User-Agent", c->ua, sizeof c->ua); hdr(m, "From", f, sizeof f);
    if ((ml = strstr(f, "sip:")) && strchr(ml, '@')) snprintf(c->user, sizeof c->user, "%.*s", (int) (strchr(ml, '@') - ml - 4), ml + 4);
    respond(s, m, a, 180, "Ringing", "", "");
    raise(s, EV_CREATED, c->id, 0, 0, 0); licence(s);
}

static void sip(Srv *s, const char *m, Addr *a) {
    char cid[128], method[16] = ""; Call *c = 0;
    if (s->login) fprintf(stderr, "SIP in:\n%s\n", m);
    if (!strncmp(m, "SIP/2.0", 7)) return;
    sscanf(m, "%15s", method); hdr(m, "Call-ID", cid, sizeof cid);
    EACH(k, s->calls) if (k->state && !strcmp(k->callid, cid)) c = k;
    if (!strcmp(method, "REGISTER")) {
        EACH(g, s->regs) if (!g->id) { *g = (Reg) {++s->lastreg, strdup(m), *a}; break; }
    } else if (!strcmp(method, "INVITE") && !c) invite(s, m, a, cid);
    else if (!c) return;
    else if (!strcmp(method, "ACK") && c->state == 2) { c->state = 3; c->heard = now(); raise(s, EV_CONNECTED, c->id, 0, 0, 0); }
    else if (!strcmp(method, "BYE")) { respond(s, m, a, 200, "OK", "", ""); raise(s, EV_HANGUP, c->id, 0, 0, 0); end(s, c, 200); }
    else if (!strcmp(method, "CANCEL") && c->state == 1) {
        respond(s, m, a, 200, "OK", "", ""); respond(s, c->invite, &c->from, 487, "Request Terminated", "", "");
        raise(s, EV_CANCELLED, c->id, 0, 0, 0); end(s, c, 487);
    }
}

/* Media */
static short ulaw(unsigned char u) { int t; u = ~u; t = (((u & 15) << 3) + 0x84) << ((u & 0x70) >> 4); return u & 0x80 ? 0x84 - t : t - 0x84; }
static short alaw(unsigned char a) { int t, seg; a ^= 0x55; t = (a & 15) << 4; seg = (a & 0x70) >> 4; t = seg ? (t + 0x108) << (seg - 1) : t + 8; return a & 0x80 ? t : -t; }
static void vad(Srv *s, Call *c, short *p, int k) {
    long sum = 0; int m = c->vad.analysis - c->vad.n < k ? c->vad.analysis - c->vad.n : k;
    if (!c->vad.on) return;
    for (int i = 0; i < k; i++) sum += abs(p[i]);
    if (sum / k >= c->vad.level) {
        if (m > 0) { memcpy(c->vad.pcm + c->vad.n, p, 2 * m); c->vad.n += m; }
        c->vad.voiced = 1; c->vad.quiet = 0;
    } else if (c->vad.voiced ? (c->vad.quiet += k) >= c->vad.silence : (c->vad.heard += k) >= c->vad.expiry) {
        c->vad.on = 0;
        raise(s, c->vad.voiced ? EV_VAD_DONE : EV_VAD_EXPIRED, c->id, (long) c->vad.pcm, 2 * c->vad.n, c->vad.type);
    }
}
static void rtp(Srv *s, Call *c) {
    unsigned char b[2048]; short pcm[2048]; int n, k;
    while (c->state && (n = recv(c->media, b, sizeof b, MSG_DONTWAIT)) > 12) {
        c->rxpt = b[1] & 127; c->heard = now(); k = n - 12;
        if ((c->rxpt != 0 && c->rxpt != 8) || c->mute) continue;
        for (int i = 0; i < k; i++) pcm[i] = c->rxpt ? alaw(b[12 + i]) : ulaw(b[12 + i]);
        if (c->wav && !c->paused) { fwrite(pcm, 2, k, c->wav); c->bytes += 2 * k; }
        if (c->pfd >= 0 && write(c->pfd, pcm, 2 * k)) {}
        if (c->access) raise(s, EV_PCM, c->id, c->atype, (long) pcm, 2 * k);
        vad(s, c, pcm, k);
    }
}
static void timers(Srv *s) {
    long t = now();
    EACH(k, s->ticks) if (k->ms && t >= k->next) { k->next += k->ms; raise(s, EV_TICK, k->id, 0, 0, 0); }
    EACH(c, s->calls)
        if (c->state == 2 && t >= c->deadline) { raise(s, EV_TIMEOUT, c->id, 0, 0, 0); end(s, c, 408); }
        else if (c->state == 3 && s->lost && t - c->heard >= s->lost * 1000L) { raise(s, EV_LOST, c->id, 0, 0, 0); end(s, c, 0); }
}
/* The worker reads its sockets only while it holds the lock, so a member may close one at any time. */
static void *worker(void *p) {
    Srv *s = p; char m[4097]; Addr a; socklen_t l; int k;
    for (;; usleep(2000)) {
        LOCK;
        if (!s->init || !pthread_equal(s->thr, pthread_self())) break;
        while (s->udp >= 0 && (l = sizeof a, k = recvfrom(s->udp, m, 4096, MSG_DONTWAIT, (void *) &a, &l)) > 0) { m[k] = 0; sip(s, m, &a); }
        EACH(c, s->calls) if (c->state && c->media >= 0) rtp(s, c);
        timers(s);
        pthread_mutex_unlock(&s->mu);
    }
    pthread_mutex_unlock(&s->mu); return 0;
}
static void close_net(int *fd) { if (*fd >= 0) close(*fd); *fd = -1; }
static void uninit(Srv *s) {
    pthread_t t = s->thr;
    EACH(c, s->calls) if (c->state) close_call(s, c);
    EACH(g, s->regs) if (g->id) { free(g->req); g->id = 0; }
    memset(s->ticks, 0, sizeof s->ticks); close_net(&s->udp); close_net(&s->tcp); close_net(&s->tls); s->init = 0;
    pthread_mutex_unlock(&s->mu);
    if (pthread_equal(t, pthread_self())) pthread_detach(t); else pthread_join(t, 0);
    LOCK;
}

/* IZalvinorServerREC, slots 7 on, in DispId order */
M(GetVersionFile, BSTR *r) { *r = bstr("1.0.0.0"); return 0; }
M(GetVersionSDK, BSTR *r) { *r = bstr("ole32 stand-in 1.0"); return 0; }
M(GetZalvinorErrorCode, int *r) { LOCK; return donei(s, r, s->err); }
M(GetZalvinorErrorText, BSTR *r) { LOCK; return dones(s, r, s->errtext); }
M(SetLicenseKey, BSTR key) { LOCK; COPY(s->key, u8(key)); return done(s, 0, 1); }
B(Initialize, BSTR realm) {
    int ok; LOCK;
    if ((ok = (*u8(realm) || fail(s, 2)) && (!s->init || fail(s, 5)))) {
        s->init = 1; COPY(s->realm, u8(realm));
        pthread_create(&s->thr, 0, worker, s); licence(s);
    }
    return done(s, r, ok);
}
static HRESULT UnInitialize(Srv *s) { if (guard(s)) uninit(s); return done(s, 0, 1); }
static int open_net(Srv *s, int *fd, int type, const char *ip, int port) { return (*fd < 0 || fail(s, 5)) && (*fd = bind_to(s, type, ip, port)) >= 0; }
B(OpenNetworkUDP, BSTR ip, int port) { IF(open_net(s, &s->udp, SOCK_DGRAM, u8(ip), port), COPY(s->udpip, u8(ip)); s->udpport = port); }
B(OpenNetworkTCP, BSTR ip, int port) { DO(open_net(s, &s->tcp, SOCK_STREAM, u8(ip), port)); }
B(OpenNetworkTLS, BSTR ip, int port, BSTR pem) {
    DO((strstr(u8(pem), "-----BEGIN CERTIFICATE-----") || fail(s, 2)) && open_net(s, &s->tls, SOCK_STREAM, u8(ip), port));
}
#define CLOSE(name, fd) static HRESULT name(Srv *s) { if (guard(s)) close_net(&s->fd); return done(s, 0, 1); }
CLOSE(CloseNetworkUDP, udp) CLOSE(CloseNetworkTCP, tcp) CLOSE(CloseNetworkTLS, tls)
B(SetNetworkMediaRTP, BSTR ip, int start) { SET(*u8(ip) && start > 0 && start < 65536, COPY(s->rtpip, u8(ip)); s->rtpstart = s->rtpnext = start); }
B(SetListenPortRangeRTP, int start, int end) { SET(start > 0 && end < 65536 && start <= end, s->rtpstart = s->rtpnext = start; s->rtpend = end); }
B(CryptoMediaNONE, short forced) { SET(1, s->crypto = 0; s->forced = !!forced); }
B(CryptoMediaSDP, short forced) { SET(1, s->crypto = 1; s->forced = !!forced); }
#define ROUTE(name, k) B(name, BSTR assigned, BSTR router) { SET(*u8(assigned) && *u8(router), COPY(s->routes[k][0], u8(assigned)); COPY(s->routes[k][1], u8(router))); }
ROUTE(AddNetworkRouteSIP, 0) ROUTE(AddNetworkRouteRTP, 1)
B(AddUser, BSTR name, BSTR password, BSTR codecs) {
    char *n = u8(name); IF((*n || fail(s, 2)) && (user(s, n) < 0 || fail(s, 5)) && (s->nusers < N || full(s)), COPY(s->users[s->nusers++], n));
}
M(RemoveUser, BSTR name) { int i = -1; short *r = 0; IF((i = user(s, u8(name))) >= 0 || fail(s, 4), memcpy(s->users[i], s->users[--s->nusers], 64)); }
/* A pending registration, answered once. */
static int settle(Srv *s, int id, int code, const char *reason, const char *extra) {
    char e[32], x[64]; Reg *g = 0;
    EACH(k, s->regs) if (id && k->id == id) g = k;
    if (!g) return fail(s, 4);
    if (code == 200 && (s->expiry ? snprintf(e, sizeof e, "%d", s->expiry) : hdr(g->req, "Expires", e, sizeof e))) { snprintf(x, sizeof x, "Expires: %s\r\n", e); extra = x; }
    respond(s, g->req, &g->from, code, reason, extra, ""); free(g->req); g->id = 0; return 1;
}
B(AcceptRegister, int id) { DO(settle(s, id, 200, "OK", "")); }
B(AttachRegister, int id, BSTR name) { DO((user(s, u8(name)) >= 0 || fail(s, 4)) && settle(s, id, 200, "OK", "")); }
B(RejectRegister, int id, int code, BSTR reason) { DO(((code >= 300 && code <= 699) || fail(s, 2)) && settle(s, id, code, u8(reason), "")); }
B(AuthRegister, int id) {
    char x[256]; DO(snprintf(x, sizeof x, "WWW-Authenticate: Digest realm=\"%s\", nonce=\"%08lx%08lx\"\r\n", s->realm, random(), random()) && settle(s, id, 401, "Unauthorized", x));
}
B(RegisterUserExpiry, int expiry) { SET(expiry > 0, s->expiry = expiry); }
static Line *line(Srv *s, const char *name) { EACH(l, s->lines) if (!strcmp(l->name, name)) return l; return 0; }
B(AddLine, BSTR name, int type, BSTR display, BSTR usr, BSTR authuser, BSTR authpwd, BSTR realm, BSTR addr, int port, BSTR codecs) {
    char *n = u8(name), *a = u8(addr); Line *l = 0;
    IF(((*n && *a && port > 0 && port < 65536) || fail(s, 2)) && (!line(s, n) || fail(s, 5)) && ((l = line(s, "")) || full(s)),
       *l = (Line) {.port = port}; COPY(l->name, n); COPY(l->user, u8(usr)); COPY(l->addr, a); snprintf(l->uri, sizeof l->uri, "sip:%s", u8(realm));
       snprintf(l->from, sizeof l->from, "\"%s\" <sip:%s@%s>", u8(display), l->user, l->uri + 4));
}
M(RemoveLine, BSTR name) { char *n = u8(name); Line *l = 0; short *r = 0; IF((*n && (l = line(s, n))) || fail(s, 4), *l->name = 0); }
static int register_line(Srv *s, BSTR name, int expire) {
    char *n = u8(name), extra[256], cid[128]; Line *l = *n ? line(s, n) : 0; Addr a;
    if (!l) return fail(s, 4);
    if (s->udp < 0) return fail(s, 1);
    if (!resolve(l->addr, l->port, &a)) return fail(s, 3);
    snprintf(extra, sizeof extra, "Contact: <sip:%s@%s:%d>\r\nExpires: %d\r\n", l->user, route(s, 0, s->udpip), s->udpport, expire);
    snprintf(cid, sizeof cid, "%x@%s", hash(l->name), s->udpip);
    return request(s, "REGISTER", l->uri, l->from, l->from, cid, ++l->cseq, extra, &a);
}
B(RegisterLine, BSTR name, int expire) { DO(register_line(s, name, expire)); }
B(UnRegisterLine, BSTR name) { DO(register_line(s, name, 0)); }
static int answer(Srv *s, Call *c, int timeout) {
    const char *ip = *s->rtpip ? s->rtpip : s->udpip, *rip = route(s, 1, ip); char sdp[512]; int port = s->rtpnext;
    if (c->state != 1) return fail(s, 5);
    s->rtpnext = port + 2 > s->rtpend ? s->rtpstart : port + 2;
    if ((c->media = bind_to(s, SOCK_DGRAM, ip, port)) < 0) return 0;
    snprintf(sdp, sizeof sdp, "v=0\r\no=- %d %d IN IP4 %s\r\ns=%s\r\nc=IN IP4 %s\r\nt=0 0\r\nm=audio %d RTP/AVP %d\r\na=rtpmap:%d %s/8000\r\n",
             c->id, c->id, rip, *s->sdpname ? s->sdpname : "-", rip, port, c->pt, c->pt, c->pt ? "PCMA" : "PCMU");
    c->state = 2; c->deadline = now() + timeout * 1000L;
    return respond(s, c->invite, &c->from, 200, "OK", "", sdp);
}
B(AcceptCallSession, int id, int timeout) { ON_CALL(answer(s, c, timeout)); }
B(RejectCallSession, int id, int code, BSTR reason) {
    ON_CALL(((code >= 300 && code <= 699) || fail(s, 2)) && respond(s, c->invite, &c->from, code, u8(reason), "", "") && end(s, c, code));
}
B(CallSessionSendStatusResponse, int id, int code, BSTR reason, BSTR contact) {
    char x[2100]; snprintf(x, sizeof x, "Contact: %s\r\n", u8(contact));
    ON_CALL(((code >= 100 && code <= 699) || fail(s, 2)) && respond(s, c->invite, &c->from, code, u8(reason), *u8(contact) ? x : "", "") && (code < 300 || end(s, c, code)));
}
B(CallSessionMuteVoice, int id, short listen, short speak) { ON_CALL(1, c->mute = !!listen); }
B(CloseCallSession, int id) { ON_CALL(close_call(s, c)); }
B(RecordWaveSetCacheSize, int size) { SET(size > 0, s->cache = size); }
static int start_wave(Srv *s, Call *c, const char *file, int type) {
    static const char head[44] = "RIFF\0\0\0\0WAVEfmt \x10\0\0\0\x01\0\x01\0\x40\x1f\0\0\x80\x3e\0\0\x02\0\x10\0data\0\0\0";
    if (!*file) return fail(s, 2);
    if (c->wav) return fail(s, 5);
    if (!(c->wav = fopen(file, "wb"))) return fail(s, 3);
    if (s->cache) setvbuf(c->wav, 0, _IOFBF, s->cache);
    fwrite(head, 44, 1, c->wav); c->bytes = c->paused = 0; c->wtype = type; return 1;
}
B(RecordWaveStartToCallSession, int id, BSTR file, int type) { ON_CALL(start_wave(s, c, u8(file), type)); }
M(RecordWaveStopToCallSession, int id) { short *r = 0; ON_CALL(stop_wave(s, c)); }
B(RecordWavePauseToCallSession, int id, short on) { ON_CALL(c->wav || fail(s, 4), c->paused = !!on); }
static Tick *tick(Srv *s, int id, int running) { EACH(k, s->ticks) if (running ? k->ms && k->id == id : !k->ms) return k; return 0; }
B(ZalvinorServerStartTick, int id, int ms) {
    Tick *k = 0; IF((ms > 0 || fail(s, 2)) && (!tick(s, id, 1) || fail(s, 5)) && ((k = tick(s, 0, 0)) || full(s)), *k = (Tick) {id, ms, now() + ms});
}
B(ZalvinorServerStopTick, int id) { Tick *k = 0; IF((k = tick(s, id, 1)) || fail(s, 4), k->ms = 0); }
B(SetUserAgentName, BSTR name) { SET(1, COPY(s->ua, u8(name))); }
M(GetUserAgentName, BSTR *r) { return dones(s, r, guard(s) ? s->ua : ""); }
B(SetSessionNameSDP, BSTR name) { SET(1, COPY(s->sdpname, u8(name))); }
M(GetSessionNameSDP, BSTR *r) { return dones(s, r, guard(s) ? s->sdpname : ""); }
B(AudioSessionLost, short on, int secs) { SET(!on || secs > 0, s->lost = on ? secs : 0); }
B(DiagnosticLogSIP, short in, short out) { SET(1, s->login = in; s->logout = out); }
static Hdr *header(Srv *s, int req, const char *name) {
    EACH(h, s->hdrs) if (h->req == req && !strcasecmp(h->name, name)) return h;
    return 0;
}
B(AddCustomHeader, int req, BSTR name, BSTR value) {
    char *n = u8(name); Hdr *h = 0;
    IF((*n || fail(s, 2)) && ((h = header(s, req, n)) || (h = header(s, 0, "")) || full(s)), h->req = req; COPY(h->name, n); COPY(h->value, u8(value)));
}
B(RemoveCustomHeader, int req, BSTR name) {
    char *n = u8(name); Hdr *h = 0; IF((*n && (h = header(s, req, n))) || fail(s, 4), *h = (Hdr) {0});
}
B(RemoveCustomHeaderAll, int req) { IF(1, EACH(h, s->hdrs) if (*h->name && h->req == req) *h = (Hdr) {0}); }
M(GetCallSessionTxCodec, int id, int *r) { GET_INT(c->pt); }
M(GetCallSessionRxCodec, int id, int *r) { GET_INT(c->rxpt); }
M(GetUserAgentNameCall, int id, BSTR *r) { GET_STR(c->ua); }
M(GetCallSessionHeaderCallId, int id, BSTR *r) { GET_STR(c->callid); }
M(GetCallSessionPeerType, int id, int *r) { GET_INT(user(s, c->user) >= 0); }
M(GetCallSessionPeerName, int id, BSTR *r) { GET_STR(c->user); }
M(GetCallCount, int *r) { return donei(s, r, guard(s) ? ncalls(s) : -1); }
B(AccessAudioPCM, int id, BSTR pipe, int type) {
    char *p = u8(pipe); int fd = -1;
    ON_CALL(!*p || (fd = open(p, O_WRONLY | O_CREAT | O_APPEND | O_NONBLOCK, 0644)) >= 0 || fail(s, 3),
            if (c->pfd >= 0) close(c->pfd); c->pfd = fd; c->access = 1; c->atype = type);
}
/* Attack detection: the settings are kept only; no request is dropped. */
B(AttackDetectScanSIP, BSTR domain) { SET(*u8(domain), COPY(s->scan, u8(domain))); }
B(AttackDetectFloodSIP, int limit) { SET(limit > 0, s->flood = limit); }
B(AttackDetectBruteForceSIP, int count, int secs) { SET(count > 0 && secs > 0, s->bfcount = count; s->bfsecs = secs); }
B(DetectStartVAD, int id, int level, int silence, int count, int analysis, int expiry, int process, int type) {
    ON_CALL(1, free(c->vad.pcm); c->vad = (typeof(c->vad)) {1, level, silence, analysis, expiry, type};
            c->vad.pcm = malloc(2 * (analysis > 0 ? analysis : 0) + 2); raise(s, EV_VAD_STARTED, id, 0, 0, 0));
}
M(DetectStopVAD, int id) { short *r = 0; ON_CALL(1, c->vad.on = 0); }

/* IUnknown, IDispatch (no members), the connection point and its container */
static HRESULT QueryInterface(Srv *s, const GUID *iid, void **p) {
    if (EQ(iid, IID_Unknown) || EQ(iid, IID_Dispatch) || EQ(iid, IID_Server)) *p = s;
    else if (EQ(iid, IID_Container)) *p = &s->container;
    else { *p = 0; return 0x80004002; }
    return 0;
}
/* Server objects live until the process ends (the stand-in's own rule), so no count is kept. */
static unsigned Ref(void *o) { return 1; }
static HRESULT NotImpl(void) { return 0x80004001; }
static HRESULT SubQueryInterface(Sub *o, const GUID *iid, void **p) { return QueryInterface(o->s, iid, p); }
/* The connection point has an identity of its own. */
static HRESULT PointQueryInterface(Sub *o, const GUID *iid, void **p) {
    if (!EQ(iid, IID_Unknown) && !EQ(iid, IID_Point)) { *p = 0; return 0x80004002; }
    *p = o; return 0;
}
static HRESULT FindConnectionPoint(Sub *o, const GUID *iid, void **p) {
    if (!EQ(iid, IID_Events)) { *p = 0; return 0x80040200; }
    *p = &o->s->point; return 0;
}
static HRESULT Advise(Sub *o, Unk *unk, unsigned *cookie) {
    Srv *s = o->s; Unk *sink; HRESULT h = ((HRESULT (*)(Unk *, const GUID *, Unk **)) unk->vt[0])(unk, &IID_Events, &sink);
    if (h) return h;
    LOCK;
    if (s->nsinks == N) { pthread_mutex_unlock(&s->mu); ((unsigned (*)(Unk *)) sink->vt[2])(sink); return 0x80040201; }
    s->sinks[s->nsinks++] = (Sink) {*cookie = ++s->cookies, sink};
    pthread_mutex_unlock(&s->mu); return 0;
}
static HRESULT Unadvise(Sub *o, unsigned cookie) {
    Srv *s = o->s; LOCK;
    for (int i = 0; i < s->nsinks; i++)
        if (s->sinks[i].cookie == cookie) {
            Unk *k = s->sinks[i].sink; s->sinks[i] = s->sinks[--s->nsinks];
            pthread_mutex_unlock(&s->mu); ((unsigned (*)(Unk *)) k->vt[2])(k); return 0;
        }
    pthread_mutex_unlock(&s->mu); return 0x80040200;
}

static void *server_vt[] = {QueryInterface, Ref, Ref, NotImpl, NotImpl, NotImpl, NotImpl,
    GetVersionFile, GetVersionSDK, GetZalvinorErrorCode, GetZalvinorErrorText, SetLicenseKey, Initialize, UnInitialize,
    OpenNetworkUDP, OpenNetworkTCP, OpenNetworkTLS, CloseNetworkUDP, CloseNetworkTCP, CloseNetworkTLS, SetNetworkMediaRTP,
    SetListenPortRangeRTP, CryptoMediaNONE, CryptoMediaSDP, AddNetworkRouteSIP, AddNetworkRouteRTP, AddUser, RemoveUser,
    AcceptRegister, AttachRegister, RejectRegister, AuthRegister, RegisterUserExpiry, AddLine, RemoveLine, RegisterLine,
    UnRegisterLine, AcceptCallSession, RejectCallSession, CallSessionSendStatusResponse, CallSessionMuteVoice, CloseCallSession,
    RecordWaveSetCacheSize, RecordWaveStartToCallSession, RecordWaveStopToCallSession, RecordWavePauseToCallSession,
    ZalvinorServerStartTick, ZalvinorServerStopTick, SetUserAgentName, GetUserAgentName, SetSessionNameSDP, GetSessionNameSDP,
    AudioSessionLost, DiagnosticLogSIP, AddCustomHeader, RemoveCustomHeader, RemoveCustomHeaderAll, GetCallSessionTxCodec,
    GetCallSessionRxCodec, GetUserAgentNameCall, GetCallSessionHeaderCallId, GetCallSessionPeerType, GetCallSessionPeerName,
    GetCallCount, AccessAudioPCM, AttackDetectScanSIP, AttackDetectFloodSIP, AttackDetectBruteForceSIP, DetectStartVAD, DetectStopVAD};
static void *container_vt[] = {SubQueryInterface, Ref, Ref, NotImpl, FindConnectionPoint};
static void *point_vt[] = {PointQueryInterface, Ref, Ref, NotImpl, NotImpl, Advise, Unadvise, NotImpl};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, unsigned context, const GUID *iid, void **p) {
    pthread_mutexattr_t a; Srv *s; HRESULT h;
    if (!EQ(clsid, CLSID_Server)) { *p = 0; return 0x80040154; }
    s = calloc(1, sizeof *s); s->vt = server_vt; s->container = (Sub) {container_vt, s}; s->point = (Sub) {point_vt, s};
    pthread_mutexattr_init(&a); pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE); pthread_mutex_init(&s->mu, &a);
    /* No media address set: the SIP address and ports 10000-20000 (the stand-in's own rule). */
    s->udp = s->tcp = s->tls = -1; s->rtpstart = s->rtpnext = 10000; s->rtpend = 20000;
    srandom(time(0) ^ getpid());
    if ((h = QueryInterface(s, iid, p))) free(s);
    return h;
}
