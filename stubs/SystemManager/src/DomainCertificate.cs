// Stand-in for the System Manager's domain certificate: a self-signed RSA certificate for
// 127.0.0.1 made at start (BouncyCastle; Mono has no CertificateRequest). It serves the HTTPS port,
// and its PKCS#12 bytes, protected with the asking session's secret (a component's oid), answer
// GET /V1/Domain/certificate (saved by 023 as Cert.pfx, opened by 025 with the component's secret).
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace SystemManagerStandIn
{
    public class DomainCertificate
    {
        private readonly AsymmetricKeyParameter privateKey;
        private readonly Org.BouncyCastle.X509.X509Certificate cert;
        public X509Certificate2 Certificate { get; private set; }

        public DomainCertificate(string commonName)
        {
            SecureRandom random = new SecureRandom();
            RsaKeyPairGenerator keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(random, 2048));
            // Mono's HttpListener resets every connection with a key whose private exponent (or DP, DQ,
            // QInv) is a byte shorter than the modulus (or its half): such a key is made again.
            AsymmetricCipherKeyPair keys;
            RsaPrivateCrtKeyParameters key;
            do
            {
                keys = keyGen.GenerateKeyPair();
                key = (RsaPrivateCrtKeyParameters)keys.Private;
            }
            while (key.Exponent.BitLength <= 2040 || key.DP.BitLength <= 1016 || key.DQ.BitLength <= 1016 || key.QInv.BitLength <= 1016);

            X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
            Org.BouncyCastle.Asn1.X509.X509Name name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + commonName);
            gen.SetSerialNumber(BigInteger.ProbablePrime(120, random));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(5));
            gen.SetPublicKey(keys.Public);
            cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));
            privateKey = keys.Private;
            Certificate = new X509Certificate2(Pfx(""), "", X509KeyStorageFlags.Exportable);
        }

        /// <summary>PKCS#12 of the certificate and its key, protected with the given password.</summary>
        public byte[] Pfx(string password)
        {
            Pkcs12Store store = new Pkcs12StoreBuilder()
                .SetCertAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .SetKeyAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .Build();
            store.SetKeyEntry("domain", new AsymmetricKeyEntry(privateKey), new[] { new X509CertificateEntry(cert) });
            using (MemoryStream ms = new MemoryStream())
            {
                store.Save(ms, password.ToCharArray(), new SecureRandom());
                return ms.ToArray();
            }
        }
    }
}
