/*
 * Builds and checks activation codes tied to a MAC address string, optionally carrying an end
 * date. A code is a 3-character random salt in clear text, followed by the Base64 TripleDES
 * encryption of the same salt plus the address and, for dated codes, ';' and the date's ToBinary
 * value. The two readers strip the clear salt, decrypt through GetDecodString, strip the inner
 * salt and then work on what remains. Encryption and decryption both derive their key from
 * DESHelper.Key, so a code only decrypts while that field holds the value it was made with.
 */
#region

using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;

#endregion

namespace LorlaLix.Security
{
    public static class Activator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateActivateCode(string macAddress)
        {
            // The salt is stored twice, in clear text at the front and inside the ciphertext, and
            // both readers remove exactly 3 characters for each copy.
            var salt = GetRandomString("abcdefghijklmnopqrstuvwxyz0123456789", 3);
            var plainText = salt + macAddress;
            var encoded = GetEncodString(plainText);
            var t = salt + encoded;
            return t;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateActivateCode(string macAddress, DateTime endDate)
        {
            // Formatting to yyyy-MM-dd and parsing back drops the time of day, so an end date at
            // 14:30 is stored as midnight of the same day.
            var s = endDate.ToString("yyyy-MM-dd");
            endDate = DateTime.Parse(s);
            var salt = GetRandomString("abcdefghijklmnopqrstuvwxyz0123456789", 3);
            // The ';' lets the readers split the address from the date, giving for salt "a1b" the
            // plain text "a1bAA-BB;<ToBinary value>".
            var plainText = salt + macAddress + ";" + endDate.ToBinary();
            var encoded = GetEncodString(plainText);
            var t = salt + encoded;
            return t;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqual(string activateCode, string macAddress)
        {
            // Remove throws on a code shorter than 3 characters, and that exception is not caught
            // here.
            var encoded = activateCode.Remove(0, 3);
            var decoded = GetDecodString(encoded);
            if (decoded == null)
            {
                return false;
            }

            var codeMacAddress = decoded.Remove(0, 3);
            var e = false;
            // When a date part is present, it is read back and appended to the caller's address in
            // the same form. The comparison therefore checks the address only and never checks
            // expiry. For example, decoded "x9zAA-BB;123" leaves "AA-BB;123", and the argument
            // "AA-BB" becomes "AA-BB;123". A non-numeric date part makes Convert.ToInt64 throw.
            string[] arrStr = codeMacAddress.Split(';');
            if (arrStr.Length > 1)
            {
                var expirationDate = DateTime.FromBinary(Convert.ToInt64(arrStr[1]));
                macAddress = macAddress + ";" + expirationDate.ToBinary();
            }

            // Trimming both sides keeps surrounding whitespace from causing a mismatch.
            if (codeMacAddress.Trim() == macAddress.Trim())
            {
                e = true;
            }

            return e;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetExpirationDateFromActivateCode(string activateCode)
        {
            //分析激活码
            var aString = activateCode.Remove(0, 3);

            var dString = GetDecodString(aString);
            if (dString == null)
            {
                // A code that fails to decrypt reports a time one day before now, so it reads as
                // already expired.
                return DateTime.Now.AddDays(-1);
            }

            var macAddress = dString.Remove(0, 3);

            var arrStr = macAddress.Split(';');
            //获取点击期限
            if (arrStr.Length > 1)
            {
                DateTime expirationDate = DateTime.FromBinary(Convert.ToInt64(arrStr[1]));
                return expirationDate;
            }
            else
            {
                // A code made without an end date also reports a time already in the past.
                var expirationDate1 = DateTime.Now.AddDays(-1);
                return expirationDate1;
            }
        }


        /// <summary>
        /// 获取随机码串
        /// </summary>
        /// <param name="source">源字符串（字符范围）</param>
        /// <param name="stringLength">随机码串长度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRandomString(string source, int stringLength)
        {
            var s = "";
            var r = new Random();
            // Each pass picks one character at a random index in [0, source.Length). A length of 0
            // returns "", and an empty source makes Substring throw.
            for (var i = 0; i < stringLength; i++)
            {
                s += source.Substring(r.Next(0, source.Length), 1);
            }

            return s;
        }

        /// <summary>
        /// MD5{加密str}
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MD5(string str)
        {
            var md5 = new MD5CryptoServiceProvider();
            var result = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            // The 16-byte MD5 hash becomes a 24-character Base64 string.
            return Convert.ToBase64String(result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEncodString(string s)
        {
            var encoder = new UTF8Encoding();
            var md5 = new MD5CryptoServiceProvider();
            // The 16-byte MD5 hash of the key string serves as a two-key TripleDES key, so any
            // string length in DESHelper.Key works.
            var deskey = md5.ComputeHash(encoder.GetBytes(DESHelper.Key));
            var des = new TripleDESCryptoServiceProvider();
            des.Key = deskey;
            // This 8-byte IV matches the TripleDES block size and must stay identical to the one
            // in GetDecodString.
            des.IV = new byte[] {64, 32, 234, 99, 18, 19, 244, 67};
            var desEncrypt = des.CreateEncryptor();
            // The default CBC mode with PKCS7 padding makes the ciphertext a multiple of 8 bytes
            // before Base64 encoding.
            return Convert.ToBase64String(desEncrypt.TransformFinalBlock(encoder.GetBytes(s), 0, encoder.GetByteCount(s)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDecodString(string s)
        {
            // Any failure, such as invalid Base64, bad padding or a different key, is turned into
            // a null return instead of an exception.
            try
            {
                var encoder = new UTF8Encoding();
                var md5 = new MD5CryptoServiceProvider();
                var deskey = md5.ComputeHash(encoder.GetBytes(DESHelper.Key));
                var des = new TripleDESCryptoServiceProvider();
                des.Key = deskey;
                des.IV = new byte[] {64, 32, 234, 99, 18, 19, 244, 67};
                var desEncrypt = des.CreateDecryptor();
                // Decrypted bytes are read as UTF-8, mirroring the encoding used in
                // GetEncodString.
                var result = encoder.GetString(desEncrypt.TransformFinalBlock(Convert.FromBase64String(s), 0, Convert.FromBase64String(s).Length));

                return result;
            }
            catch 
            {
                return null;
            }
           
        }
    }
}
