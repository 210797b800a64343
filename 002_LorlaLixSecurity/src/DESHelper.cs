/*
 * Offers string encryption and decryption by passing straight through to Activator's TripleDES
 * routines, and holds the Key string those routines hash into their cipher key.
 */
#region

using System;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

#endregion

namespace LorlaLix.Security
{
    /// <summary>
    /// 文件加密解密帮助类
    /// </summary>
    public static class DESHelper
    {
        #region 字段及属性

        /// <summary>
        /// Changing Key changes the derived TripleDES key, so codes issued earlier will no longer
        /// decrypt.
        /// </summary>
        public static string Key = "`12qw#*(";

        public static string IV = "$#@!!asd";

        #endregion

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="sourceString">要加密的字符串</param>
        /// <returns>加密后的内容 appCode</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString(string sourceString )
        {
            return Activator.GetEncodString(sourceString);
        }

        /// <summary>
        /// 解密字符串(appCode)
        /// </summary>
        /// <param name="encryptedString">加密后的字符串</param>
        /// <returns>未加密的原始字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptString(string encryptedString)
        {
            // Gives null rather than an exception when the input cannot be decoded or decrypted.
            return Activator.GetDecodString(encryptedString);
        }
    }
}
