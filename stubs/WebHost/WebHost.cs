// WebHost: a stand-in for IIS (Debian's xsp4 does not start on Debian's Mono 6.8). It serves a web root on
// http://127.0.0.1:<port>/ through System.Web.Hosting: ApplicationHost.CreateApplicationHost makes the ASP.NET
// AppDomain and an HttpWorkerRequest hands it each request taken from System.Net.HttpListener (method, path, query,
// headers and cookies, posted body) and takes back status, headers (Set-Cookie, Location ...) and body.
// Usage: mono WebHost.exe [--port 8080] [--root src/SyroVia]   (prints the address, then serves until killed)
// ApplicationHost loads the host type from the web root's bin/, so the program copies itself there at start.
// File watching is off (MONO_MANAGED_WATCHER=disabled): Mono 6.8 crashes when it unloads the ASP.NET AppDomain under
// load after a change in bin/ or web.config, so restart the host after a rebuild.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    [Serializable] public class Req
    {
        public string Method, Path, Query, RawUrl, Version, Host, Remote, Local;
        public int RemotePort, LocalPort;
        public string[][] Headers;
        public byte[] Body;
    }

    [Serializable] public class Resp
    {
        public int Status = 200;
        public string Reason = "OK";
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body = new byte[0];
    }

    public static class Program
    {
        static string root;
        static Host host;
        static readonly object gate = new object();

        public static void Main(string[] args)
        {
            int port = 8080; root = "src/SyroVia";
            for (int i = 0; i + 1 < args.Length; i += 2)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--root") root = args[i + 1];
            root = Path.GetFullPath(root);
            Environment.SetEnvironmentVariable("MONO_MANAGED_WATCHER", "disabled");
            string self = typeof(Program).Assembly.Location, bin = Path.Combine(root, "bin"), copy = Path.Combine(bin, Path.GetFileName(self));
            Directory.CreateDirectory(bin);
            if (Path.GetFullPath(self) != copy && (!File.Exists(copy) || !File.ReadAllBytes(copy).SequenceEqual(File.ReadAllBytes(self))))
                File.Copy(self, copy, true);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            GetHost();
            Console.WriteLine($"http://127.0.0.1:{port}/");
            while (true)
            {
                var c = listener.GetContext();
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        static Host GetHost()
        {
            lock (gate) return host ?? (host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root));
        }

        // Waits here, in the main AppDomain: Mono 6.8 aborts (handle.c assertion) when it unloads an AppDomain that a
        // blocked thread still waits in. If the ASP.NET AppDomain goes away (HttpRuntime.UnloadAppDomain) or turns
        // the request away while it shuts down, the request runs again in a new one.
        static Resp Run(Req req)
        {
            for (int tries = 0; ; tries++)
            {
                var h = GetHost(); var sink = new Sink();
                try
                {
                    h.Process(req, sink);
                    while (!sink.Done.WaitOne(1000)) h.Ping();
                    if (sink.R.Status != 503 || sink.R.Reason != "Service unavailable" || tries > 2) return sink.R;
                }
                catch (Exception) when (tries < 3) { }
                finally { RemotingServices.Disconnect(sink); }
                lock (gate) if (host == h) host = null;
            }
        }

        static void Serve(HttpListenerContext c)
        {
            var q = c.Request; var p = c.Response;
            try
            {
                var body = new MemoryStream();
                q.InputStream.CopyTo(body);
                var headers = q.Headers.AllKeys.Where(k => k != "Content-Length" && k != "Transfer-Encoding")
                    .SelectMany(k => q.Headers.GetValues(k).Select(v => new[] { k, v })).ToList();
                if (body.Length > 0) headers.Add(new[] { "Content-Length", body.Length.ToString() });
                var req = new Req
                {
                    Method = q.HttpMethod, Path = Uri.UnescapeDataString(q.Url.AbsolutePath), Query = q.RawUrl.Contains("?") ? q.RawUrl.Substring(q.RawUrl.IndexOf('?') + 1) : "",
                    RawUrl = q.RawUrl, Version = "HTTP/" + q.ProtocolVersion, Host = q.Url.Host,
                    Remote = q.RemoteEndPoint.Address.ToString(), RemotePort = q.RemoteEndPoint.Port,
                    Local = q.LocalEndPoint.Address.ToString(), LocalPort = q.LocalEndPoint.Port,
                    Headers = headers.ToArray(), Body = body.ToArray()
                };
                var r = Run(req);
                p.StatusCode = r.Status; p.StatusDescription = r.Reason;
                foreach (var h in r.Headers)
                    switch (h[0].ToLowerInvariant())
                    {
                        case "content-length": case "transfer-encoding": case "connection": case "keep-alive": break;
                        case "content-type": p.ContentType = h[1]; break;
                        default: p.Headers.Add(h[0], h[1]); break;
                    }
                // A page that flushes early (Response.Flush) gets its body chunk-encoded by the runtime; it goes out whole here.
                var data = r.Headers.Any(h => h[0].ToLowerInvariant() == "transfer-encoding" && h[1].Contains("chunked")) ? Dechunk(r.Body) : r.Body;
                p.ContentLength64 = data.Length;
                if (q.HttpMethod != "HEAD") p.OutputStream.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { p.StatusCode = 500; } catch { }
            }
            try { p.Close(); } catch { }
        }

        static byte[] Dechunk(byte[] b)
        {
            var o = new MemoryStream();
            for (int i = 0, e, n; (e = Array.IndexOf(b, (byte)'\n', i)) >= 0; i = e + 1 + n)
            {
                string size = System.Text.Encoding.ASCII.GetString(b, i, e - i).Split(';')[0].Trim();   // the size line, after the CRLF that ends a chunk
                if ((n = size == "" ? 0 : Convert.ToInt32(size, 16)) == 0 && size != "") break;
                o.Write(b, e + 1, n);
            }
            return o.ToArray();
        }
    }

    // Lives in the main AppDomain; the worker hands it the response.
    public class Sink : MarshalByRefObject
    {
        public Resp R;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public override object InitializeLifetimeService() => null;
        public void End(Resp r) { R = r; Done.Set(); }
    }

    // Lives in the ASP.NET AppDomain; starts one request through HttpRuntime.
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;
        public void Process(Req q, Sink s) => HttpRuntime.ProcessRequest(new Worker(q, s));
        public void Ping() { }
    }

    class Worker : HttpWorkerRequest
    {
        readonly Req q;
        readonly Sink sink;
        readonly MemoryStream body = new MemoryStream();
        readonly string file, info = "";
        readonly Resp R = new Resp();
        bool ended;

        public Worker(Req q, Sink sink)
        {
            this.q = q; this.sink = sink; file = q.Path = Cased(q.Path);
            for (int i = q.Path.IndexOf('/', 1); i > 0; i = q.Path.IndexOf('/', i + 1)) // /Service.asmx/Method: path info after a file
                if (File.Exists(MapPath(q.Path.Substring(0, i)))) { file = q.Path.Substring(0, i); info = q.Path.Substring(i); break; }
        }

        /// <summary>IIS finds a file whatever the case of its path, Linux does not: each part of the path that names a file or folder
        /// of the web root in another case gets the file's own (the first part that names none ends the walk).</summary>
        static string Cased(string path)
        {
            string dir = HttpRuntime.AppDomainAppPath;
            string[] parts = path.Split('/');
            for (int i = 1; i < parts.Length && Directory.Exists(dir); i++)
            {
                string exact = Path.Combine(dir, parts[i]);
                string name = File.Exists(exact) || Directory.Exists(exact) ? parts[i] : Directory.GetFileSystemEntries(dir).Select(Path.GetFileName)
                    .FirstOrDefault(n => string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase));
                if (name == null) break;
                parts[i] = name;
                dir = Path.Combine(dir, name);
            }
            return string.Join("/", parts);
        }

        string Header(string name) => q.Headers.FirstOrDefault(h => string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase))?[1];
        public override string GetUriPath() => q.Path;
        public override string GetQueryString() => q.Query;
        public override string GetRawUrl() => q.RawUrl;
        public override string GetHttpVerbName() => q.Method;
        public override string GetHttpVersion() => q.Version;
        public override string GetRemoteAddress() => q.Remote;
        public override int GetRemotePort() => q.RemotePort;
        public override string GetLocalAddress() => q.Local;
        public override int GetLocalPort() => q.LocalPort;
        public override string GetServerName() => q.Host;
        public override string GetAppPath() => HttpRuntime.AppDomainAppVirtualPath;
        public override string GetAppPathTranslated() => HttpRuntime.AppDomainAppPath;
        public override string GetFilePath() => file;
        public override string GetPathInfo() => info;
        public override string GetFilePathTranslated() => MapPath(file);
        public override string MapPath(string path) => Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/'));
        public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));
        public override string GetUnknownRequestHeader(string name) => Header(name);
        public override string[][] GetUnknownRequestHeaders() => q.Headers.Where(h => GetKnownRequestHeaderIndex(h[0]) < 0).ToArray();
        public override byte[] GetPreloadedEntityBody() => q.Body;
        public override int GetPreloadedEntityBodyLength() => q.Body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;
        public override void SendStatus(int statusCode, string statusDescription) { R.Status = statusCode; R.Reason = statusDescription; }
        public override void SendKnownResponseHeader(int index, string value) => R.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });
        public override void SendUnknownResponseHeader(string name, string value) => R.Headers.Add(new[] { name, value });
        public override void SendResponseFromMemory(byte[] data, int length) => body.Write(data, 0, length);
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var s = File.OpenRead(filename)) { s.Position = offset; Copy(s, length); }
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (var s = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read)) { s.Position = offset; Copy(s, length); }
        }
        void Copy(Stream s, long length)
        {
            var b = new byte[81920];
            for (int n; length > 0 && (n = s.Read(b, 0, (int)Math.Min(b.Length, length))) > 0; length -= n) body.Write(b, 0, n);
        }
        // A request that the runtime turns away (503 while the AppDomain unloads) ends with a final flush and no EndOfRequest.
        public override void FlushResponse(bool finalFlush) { if (finalFlush) EndOfRequest(); }
        public override void CloseConnection() => EndOfRequest();
        public override void EndOfRequest()
        {
            lock (body) { if (ended) return; ended = true; R.Body = body.ToArray(); }
            sink.End(R);
        }
    }
}
