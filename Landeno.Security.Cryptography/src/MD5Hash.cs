using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Landeno.Security.Cryptography
{
    /// <summary>
    /// MD5 hashes of strings, as the hashes stored and compared in the catalogue database.
    /// </summary>
    public static class MD5Hash
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 bytes of the text, as 32 lower-case hex digits.
        /// </summary>
        public static string ComputeHash(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
