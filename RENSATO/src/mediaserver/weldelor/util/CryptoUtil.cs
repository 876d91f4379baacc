/*
 * RSA helpers built on BouncyCastle with PKCS#1 v1.5 padding: text is UTF-8, ciphertext travels as
 * Base64, and keys are PEM strings. EncryptWithPrivateKey pairs with DecryptWithPublicKey, and
 * DecryptWithPrivateKey reverses an encryption made under the matching public key.
 * GetPemFromPKCS12 extracts, from PKCS#12 bytes, the PEM certificate and private key text in the
 * form these methods read.
 */
using log4net;
using mediaserver.weldelor.log;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.IO.Pem;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Text;

namespace mediaserver.weldelor.util
{
    public class CryptoUtil
    {
        /// <summary>
        /// Encrypts with the private half of a PEM key pair in a single RSA block. The UTF-8 input
        /// must fit the key size less 11 bytes of padding, e.g. 245 bytes for a 2048-bit key;
        /// longer input makes ProcessBlock throw.
        /// </summary>
        public static string EncryptWithPrivateKey(string privateKey, string targetData)
        {
            var dataBytes = Encoding.UTF8.GetBytes(targetData);
            var engine = new Org.BouncyCastle.Crypto.Encodings.Pkcs1Encoding(new RsaEngine());

            using (var reader = new StringReader(privateKey))
            {
                var pemReader = new Org.BouncyCastle.OpenSsl.PemReader(reader);
                var keyPair = pemReader.ReadObject() as AsymmetricCipherKeyPair;
                engine.Init(true, keyPair.Private);
            }
            return Convert.ToBase64String(engine.ProcessBlock(dataBytes, 0, dataBytes.Length));
        }

        /// <summary>
        /// Decodes the Base64, decrypts one RSA block with the private half of the PEM key pair,
        /// and decodes the result as UTF-8.
        /// </summary>
        public static string DecryptWithPrivateKey(string privateKey, string encryptedData)
        {
            var dataBytes = Convert.FromBase64String(encryptedData);
            var engine = new Pkcs1Encoding(new RsaEngine());
            using (var reader = new StringReader(privateKey))
            {
                var pemReader = new Org.BouncyCastle.OpenSsl.PemReader(reader);
                var keyPair = pemReader.ReadObject() as AsymmetricCipherKeyPair;
                engine.Init(false, keyPair.Private);
            }
            var str = engine.ProcessBlock(dataBytes, 0, dataBytes.Length);
            return Encoding.UTF8.GetString(str);
        }

        /// <summary>
        /// Reverses EncryptWithPrivateKey with a PEM public key; the input must be a single
        /// Base64-encoded RSA block.
        /// </summary>
        public static string DecryptWithPublicKey(string publicKey, string base64Input)
        {
            var input = Convert.FromBase64String(base64Input);
            var engine = new Pkcs1Encoding(new RsaEngine());
            using (var reader = new StringReader(publicKey))
            {
                var pemReader = new Org.BouncyCastle.OpenSsl.PemReader(reader);
                var keyPair = pemReader.ReadObject() as AsymmetricKeyParameter;
                engine.Init(false, keyPair);
            }

            var str = engine.ProcessBlock(input, 0, input.Length);
            return Encoding.UTF8.GetString(str);
        }

        /// <summary>
        /// Loads PKCS#12 bytes with the password, exports the certificate as a CERTIFICATE PEM and
        /// the RSA private key as PEM through BouncyCastle, and returns both. Each file is written
        /// only when its path does not exist yet, while both out strings are always filled.
        /// </summary>
        public static void GetPemFromPKCS12(byte[] pkcs12Data, string password, string certPath, string privateKeyPath, out string cert, out string privateKey)
        {
            var certificate = new X509Certificate2(pkcs12Data, password, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            // The cast requires the key to be exposed as RSACryptoServiceProvider; the Exportable
            // flag above allows its private parameters to be read for the conversion below.
            var rsa = (System.Security.Cryptography.RSACryptoServiceProvider)certificate.PrivateKey;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (TextWriter textWriter = new StreamWriter(memoryStream))
                {
                    Org.BouncyCastle.OpenSsl.PemWriter pemWriter = new Org.BouncyCastle.OpenSsl.PemWriter(textWriter);
                    var p = new PemObject("CERTIFICATE", certificate.Export(X509ContentType.Cert));
                    pemWriter.WriteObject(p);
                    textWriter.Flush();
                }
                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the written PEM and is padded with zero bytes; the loop walks length back past
                // them so only the text is decoded.
                byte[] tarr = memoryStream.GetBuffer();
                int length = 0;
                length = tarr.Length;
                for (; length > 0; length--)
                {
                    if (tarr[length - 1] != 0)
                    {
                        break;
                    }
                }
                cert = Encoding.UTF8.GetString(tarr, 0, length);
                if (!File.Exists(certPath))
                    File.WriteAllText(certPath, cert);
            }
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (TextWriter textWriter = new StreamWriter(memoryStream))
                {
                    Org.BouncyCastle.OpenSsl.PemWriter pemWriter = new Org.BouncyCastle.OpenSsl.PemWriter(textWriter);
                    var keyPair = Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(rsa);
                    pemWriter.WriteObject(keyPair.Private);
                    textWriter.Flush();
                }
                // Same trimming of the buffer's zero tail as for the certificate.
                byte[] tarr = memoryStream.GetBuffer();
                int length = 0;
                length = tarr.Length;
                for (; length > 0; length--)
                {
                    if (tarr[length - 1] != 0)
                    {
                        break;
                    }
                }
                privateKey = Encoding.UTF8.GetString(tarr, 0, length);
                if (!File.Exists(privateKeyPath))
                    File.WriteAllText(privateKeyPath, privateKey);
            }
        }
    }
}
