/*
 * Generates random passwords from digits, upper and lower case letters and a fixed punctuation
 * set, picking each character from cryptographic random bytes. If too few punctuation characters
 * come out, it overwrites random letters or digits with punctuation until the requested minimum is
 * met.
 */
using System;
using System.Security.Cryptography;

namespace Dalnetix.Security.Service
{
    public static class Password
    {
        private static readonly char[] Punctuations = "!@#$%^&*()_-+=[{]};:>|./?".ToCharArray();

        public static string Generate(int length, int numberOfNonAlphanumericCharacters)
        {
            if (length < 1 || length > 128)
            {
                throw new ArgumentException("length");
            }

            if ((numberOfNonAlphanumericCharacters > length) || (numberOfNonAlphanumericCharacters < 0))
            {
                throw new ArgumentException("numberOfNonAlphanumericCharacters");
            }

            string password;
            using (var cryptoRng = RandomNumberGenerator.Create())
            {
                var data = new byte[length];

                cryptoRng.GetBytes(data);
                var nonAlphaNumericChars = 0;
                var chars = new char[length];
                for (var index = 0; index < length; index++)
                {
                    // The alphabet has 10 + 26 + 26 + 25 = 87 symbols, and each byte is reduced
                    // modulo 87: byte 200 gives 26, which falls in the upper-case range as 'A' +
                    // 16 = 'Q'.
                    var i = data[index] % (10 + 26 + 26 + Punctuations.Length);
                    if (i < 10)
                    {
                        chars[index] = (char) ('0' + i);
                    }
                    else if (i < 10 + 26)
                    {
                        chars[index] = (char) ('A' + i - 10);
                    }
                    else if (i < 10 + 26 + 26)
                    {
                        chars[index] = (char) ('a' + i - 10 - 26);
                    }
                    else
                    {
                        chars[index] = Punctuations[i - 10 - 26 - 26];
                        nonAlphaNumericChars++;
                    }
                }

                if (nonAlphaNumericChars >= numberOfNonAlphanumericCharacters)
                {
                    password = new String(chars);
                }
                else
                {
                    // Each pass replaces only a letter or digit, so each pass raises the
                    // punctuation count by one and the loop ends with exactly the requested
                    // minimum. Because the minimum never exceeds length, a letter or digit is
                    // always left to pick.
                    for (var j = 0; j < numberOfNonAlphanumericCharacters - nonAlphaNumericChars; j++)
                    {
                        int index;
                        do
                        {
                            index = RandomNumberGenerator.GetInt32(0, length);
                        } while (!char.IsLetterOrDigit(chars[index]));

                        chars[index] = Punctuations[RandomNumberGenerator.GetInt32(0, Punctuations.Length)];
                    }

                    password = new String(chars);
                }
            }

            return password;
        }
    }
}
