/*
 * Lists the three HMAC hash choices a token generator can use and the one method that returns a
 * new token string.
 */
namespace Elsavel.Akamai.TokenAuth
{
    public enum Algorithm
    {
        HMACMD5,
        HMACSHA1,
        HMACSHA256
    }
    public interface ITokenGenerator
    {
        /// <summary>
        /// Produces a new Akamai token.
        /// </summary>
        string GenerateToken();


    }
}
