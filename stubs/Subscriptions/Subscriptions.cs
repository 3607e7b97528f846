// Stand-in for the magazine publisher's subscription service, which the premium pages call at the addresses in the
// SubscriptionsAddress, SubsPublisherAddress and SecureSubsAddress app settings. It answers on 127.0.0.1 only, and as a
// subscription service that knows no subscriber: every sign-in and token check is refused.
//   POST /api/acct/verify/{email}/{password}        -> {"login":"failed"}   (Login, LoginMagazine, LoginPremium)
//   POST /api/acct/verifyt/{email}/gudp/{token}      -> {"token":"failed"}   (AuthenticateTokenPremium)
//   GET  /api/production/listActive/gudp             -> []                   (MagazineBrowse: no issues on sale)
// Usage: mono Subscriptions.exe --port 8093
using System;
using System.Net;
using System.Text;

static class Subscriptions
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--port");
        string port = i >= 0 && i + 1 < args.Length ? args[i + 1] : "8093";
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Subscriptions stand-in on http://127.0.0.1:" + port + "/");
        while (true)
        {
            var ctx = listener.GetContext();
            try
            {
                string path = ctx.Request.Url.AbsolutePath.ToLowerInvariant(), reply = "";
                if (path.StartsWith("/api/acct/verify/")) reply = "{\"login\":\"failed\"}";
                else if (path.StartsWith("/api/acct/verifyt/")) reply = "{\"token\":\"failed\"}";
                else if (path.StartsWith("/api/production/listactive/")) reply = "[]";
                else ctx.Response.StatusCode = 404;
                var bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { } // a request the listener already answered (no Content-Length ...)
        }
    }
}
