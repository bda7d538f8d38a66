/*
 * Produces a 12-character password by mapping each of 12 cryptographically random bytes, by
 * remainder, onto a 56-character alphabet.
 */
using System.Security.Cryptography;
using System.Text;

namespace MqUtilsNET
{
    /// <summary>
    /// Generates the initial passwords of new directory accounts.
    /// </summary>
    public static class PasswordGenerator
    {
        /// <summary>
        /// The alphabet leaves out I, O, l, o, 0 and 1.
        /// </summary>
        private const string CHARACTERS = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

        public static string GenerateAlphanumeric()
        {
            byte[] random = new byte[12];
            using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
            {
                generator.GetBytes(random);
            }
            StringBuilder password = new StringBuilder();
            foreach (byte b in random)
            {
                password.Append(CHARACTERS[b % CHARACTERS.Length]);
            }
            return password.ToString();
        }
    }
}
