// Stand-in for System.Security.Cryptography.X509Certificates.X509Store under Mono, compiled into
// SunapiServerWeb: Mono's X509Store.Add keeps only the certificate's bytes, so the private key of a
// certificate imported with PersistKeySet | MachineKeySet is lost and the HTTPS binding (netsh, the
// cmd.exe stand-in here) has no key. This one keeps the key with the certificate, as the Windows
// store does, in Mono's own store (Mono.Security X509Store: the key goes to Mono's machine or user
// key pairs, where that store finds it again). Only the members the callers use.
using Mono.Security.Cryptography;
using MX = Mono.Security.X509;

namespace System.Security.Cryptography.X509Certificates
{
    internal sealed class X509Store : IDisposable
    {
        private readonly StoreName m_Name;
        private readonly StoreLocation m_Location;
        private MX.X509Store m_Store;

        public X509Store(StoreName storeName, StoreLocation storeLocation)
        {
            m_Name = storeName;
            m_Location = storeLocation;
        }

        public void Open(OpenFlags flags)
        {
            MX.X509Stores stores = m_Location == StoreLocation.LocalMachine ? MX.X509StoreManager.LocalMachine : MX.X509StoreManager.CurrentUser;
            m_Store = stores.Open(m_Name.ToString(), (flags & OpenFlags.OpenExistingOnly) == 0);
        }

        /// <summary>The store's certificates, read back without their keys: the callers only find, compare
        /// and remove them. This class is for Add, which keeps the key Mono's X509Store.Add drops.</summary>
        public X509Certificate2Collection Certificates
        {
            get
            {
                X509Certificate2Collection certificates = new X509Certificate2Collection();
                foreach (MX.X509Certificate stored in m_Store.Certificates)
                    certificates.Add(new X509Certificate2(stored.RawData));
                return certificates;
            }
        }

        public void Add(X509Certificate2 certificate)
        {
            MX.X509Certificate stored = new MX.X509Certificate(certificate.RawData);
            if (certificate.HasPrivateKey)
            {
                RSACryptoServiceProvider key = new RSACryptoServiceProvider();
                key.ImportParameters(((RSA)certificate.PrivateKey).ExportParameters(true));
                stored.RSA = key;
            }
            m_Store.Import(stored);
        }

        public void Remove(X509Certificate2 certificate)
        {
            MX.X509Certificate stored = new MX.X509Certificate(certificate.RawData);
            m_Store.Remove(stored);
            // The key goes with its certificate (the container Mono's store keeps it under).
            CspParameters container = new CspParameters { KeyContainerName = CryptoConvert.ToHex(stored.Hash) };
            if (m_Location == StoreLocation.LocalMachine)
                container.Flags = CspProviderFlags.UseMachineKeyStore;
            new KeyPairPersistence(container).Remove();
        }

        public void Close()
        {
            m_Store = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
