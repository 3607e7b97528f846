using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Elsavel.Akamai.TokenAuth
{
    /// <summary>
    /// Akamai token auth 2.0 tokens for the hdnts= query of the video URLs: st=start~exp=end~acl=/*~hmac=HMAC-SHA256 of
    /// those fields with the hex key of the setting AkamaiTokenKey. The window is in seconds from now.
    /// </summary>
    public class TokenGenerator : ITokenGenerator
    {
        private readonly long window;
        public TokenGenerator(long window) { this.window = window; }

        public string GenerateToken()
        {
            long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string fields = "st=" + start + "~exp=" + (start + window) + "~acl=/*";
            string key = ConfigurationManager.AppSettings["AkamaiTokenKey"] ?? "";
            byte[] keyBytes = Enumerable.Range(0, key.Length / 2).Select(i => Convert.ToByte(key.Substring(i * 2, 2), 16)).ToArray();
            using (var hmac = new HMACSHA256(keyBytes))
                return fields + "~hmac=" + string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(fields)).Select(b => b.ToString("x2")));
        }
    }
}
