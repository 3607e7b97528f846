// Stand-in for the magazine publisher's subscription service, which the premium pages call at the addresses in the
// SubscriptionsAddress, SubsPublisherAddress and SecureSubsAddress app settings. It answers on 127.0.0.1 only, and as a
// subscription service that knows no subscriber: every sign-in and token check is refused.
//   POST /api/acct/verify/{email}/{password}        -> {"login":"failed"}   (Login, LoginMagazine, LoginPremium)
//   POST /api/acct/verifyt/{email}/gudp/{token}      -> {"token":"failed"}   (AuthenticateTokenPremium)
//   GET  /api/production/listActive/gudp             -> []                   (MagazineBrowse: no issues on sale)
// Plain TCP rather than HttpListener: the site's bodiless POSTs carry no Content-Length, which HttpListener refuses (411).
// Usage: mono Subscriptions.exe --port 8093
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Subscriptions
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--port");
        int port = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 8093;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("Subscriptions stand-in on http://127.0.0.1:" + port + "/");
        while (true)
        {
            using (var client = listener.AcceptTcpClient())
            try
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                int length = 0;
                for (string h; !string.IsNullOrEmpty(h = reader.ReadLine());)
                    if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
                if (length > 0) reader.ReadBlock(new char[length], 0, length);
                string path = request.Length > 1 ? request[1].ToLowerInvariant() : "", reply = null;
                if (path.StartsWith("/api/acct/verify/")) reply = "{\"login\":\"failed\"}";
                else if (path.StartsWith("/api/acct/verifyt/")) reply = "{\"token\":\"failed\"}";
                else if (path.StartsWith("/api/production/listactive/")) reply = "[]";
                byte[] body = Encoding.UTF8.GetBytes(reply ?? "");
                byte[] head = Encoding.ASCII.GetBytes((reply == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                    "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (Exception) { } // a client that went away
        }
    }
}
