using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RENSATO.SSM.Libraries.DataStructure
{
    /// <summary>
    /// Password and user-ID protection and digest hashes.
    /// Cipher: the scheme of the project's own EncryptPassword (021 WebServiceStub.cs): AES-128 CBC,
    /// PKCS7 padding, a 16-byte all-zero key and a random IV; the result is IV followed by the
    /// cipher text, and in text form the upper-case hex of those bytes. It is reversible by anyone
    /// who has this code: it hides stored values from casual reading, it does not protect them.
    /// Hashes are lower-case hex, as the digest code compares them.
    /// </summary>
    public class StrongPW
    {
        private static readonly byte[] KEY = new byte[16];

        /// <summary>IV + AES cipher text of the UTF-8 text.</summary>
        public byte[] EncryptPW(string strPlain)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KEY;
                aes.GenerateIV();
                byte[] btPlain = Encoding.UTF8.GetBytes(strPlain ?? "");
                using (ICryptoTransform enc = aes.CreateEncryptor())
                    return aes.IV.Concat(enc.TransformFinalBlock(btPlain, 0, btPlain.Length)).ToArray();
            }
        }

        /// <summary>Reverses EncryptPW.</summary>
        public string DecryptPW(byte[] btData)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = KEY;
                aes.IV = btData.Take(16).ToArray();
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(btData, 16, btData.Length - 16));
            }
        }

        /// <summary>Bytes of a hex string (the stored form of an encrypted password).</summary>
        public byte[] GetByte(string strHex)
        {
            byte[] bt = new byte[strHex.Length / 2];
            for (int i = 0; i < bt.Length; i++)
                bt[i] = Convert.ToByte(strHex.Substring(i * 2, 2), 16);
            return bt;
        }

        public string Enc_Sha256(string str) { return Hex(SHA256.Create(), str); }

        public string Enc_MD5(string str) { return Hex(MD5.Create(), str); }

        private static string Hex(HashAlgorithm alg, string str)
        {
            using (alg)
                return string.Concat(alg.ComputeHash(Encoding.UTF8.GetBytes(str)).Select(b => b.ToString("x2")));
        }

        /// <summary>Hex text of EncryptPW.</summary>
        public static string EncryptPassword(string strPassword)
        {
            return BitConverter.ToString(new StrongPW().EncryptPW(strPassword)).Replace("-", "");
        }

        public static string EncryptUserID(string strUserID) { return EncryptPassword(strUserID); }

        /// <summary>Reverses EncryptUserID (and EncryptPassword).</summary>
        public static string DecryptUserID(string strEncrypted)
        {
            StrongPW pw = new StrongPW();
            return pw.DecryptPW(pw.GetByte(strEncrypted));
        }
    }
}
