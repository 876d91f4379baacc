/*
 * Provides a deep copy by binary serialization and keeps a certificate store in step with a
 * certificate file. InstallCertificate loads the file, searches the store for a currently valid
 * certificate from the same issuer, and then adds, replaces or leaves the stored copy.
 * GetCertificateFromStore carries out that search.
 */
using System;
using System.IO;
using Lib = Library.Logger;
using System.Security.Cryptography.X509Certificates;

namespace SunapiServerWeb.Utility
{
	public static class Utility
	{
        private static readonly Lib.Logger log = Lib.LogConfig.GET(typeof(Utility));

		/// <summary>
		/// Every object in the graph must be serializable, or Serialize throws. The copy shares no
		/// references with the source.
		/// </summary>
		public static T DeepClone<T>(this T obj)
		{
			using (var ms = new MemoryStream())
			{
				var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Serialize(ms, obj);
				// The stream sits at its end after writing, so it is rewound before reading back.
				ms.Position = 0;

				return (T)formatter.Deserialize(ms);
			}
		}

        /// <summary>
        /// Use to handle the file path of Certification when they are changed
        /// </summary>
        public static bool InstallCertificate(StoreName storeName, StoreLocation storeLocation, string fileName, string password, out X509Certificate2 certificate)
        {
            try
            {
                log.Info($"CertFile Name => ({fileName})");

                // A path that is not found is retried relative to the application base directory,
                // so "server.pfx" becomes BaseDirectory + "server.pfx".
                if(File.Exists(fileName) == false)
                {
                    string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory);
                    string certFilePath = System.IO.Path.Combine(appPath, fileName);

                    log.Info($"CertFile Not Found({fileName}) Change Path -> ({certFilePath}) ");
                    fileName = certFilePath;
                }
                // When neither path exists, the method returns false and sets certificate to null.
                if(File.Exists(fileName) == false)
                {
                    certificate = null;
                    return false;
                }

                // The key is kept in the machine key set and persisted, so the copy added to the
                // store keeps a usable private key.
                certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);

                if (certificate != null)
                {
                    // Takes the CN part of the issuer name: "CN=Example CA, O=Org" yields "Example
                    // CA". If there is no CN, certName stays "".
                    string[] listIssuer = certificate.Issuer.Split(',');
                    string certName = "";
                    for (int i = 0; i < listIssuer.Length; i++)
                    {
                        string[] temp = listIssuer[i].Trim().Split('=');
                        if (temp[0] == "CN")
                        {
                            certName = temp[1];
                            break;
                        }
                    }

                    X509Certificate2 storeCert = GetCertificateFromStore(certName, storeName, storeLocation);
                    // A store match with a different subject is treated as not installed.
                    if (storeCert != null && storeCert.Subject != certificate.Subject)
                        storeCert = null;

                    if (storeCert == null)
                    {
                        X509Store store = new X509Store(storeName, storeLocation);
                        try
                        {
                            log.Info("InstallCertificate() Not installed");
                            store.Open(OpenFlags.ReadWrite);
                            store.Add(certificate);
                            log.Info("InstallCertificate()Install");
                        }
                        catch (Exception e)
                        {
                            log.Exception(e);
                        }
                        finally
                        {
                            store.Close();
                        }

                    }
                    else if (storeCert.Equals(certificate) == false)
                    {
                        // Equals compares issuer and serial number, so a reissued certificate
                        // replaces the stored one.
                        X509Store store = new X509Store(storeName, storeLocation);
                        try
                        {
                            store.Open(OpenFlags.ReadWrite);
                            store.Remove(storeCert);
                            store.Add(certificate);
                        }
                        catch (Exception e)
                        {
                            log.Exception(e);
                        }
                        finally
                        {
                            store.Close();
                        }
                    }
                    else
                    {
                        log.Info("InstallCertificate() - Certificate file was not changed.");
                    }

                }

                // Errors while adding or removing are only logged, so true is still returned after
                // the store step.
                return true;
            }
            catch (Exception ex)
            {
                certificate = null;
                log.Exception(ex);
                return false;
            }
        }

        static X509Certificate2 GetCertificateFromStore(string certName, StoreName storeName, StoreLocation storeLocation)
        {
            X509Store store = new X509Store(storeName, storeLocation);

            try
            {
                store.Open(OpenFlags.ReadOnly);

                // Keeps only certificates valid at the current time and then filters them by
                // issuer name. The first match is returned, or null when none remain.
                var certCollection = store.Certificates
                    .Find(X509FindType.FindByTimeValid, DateTime.Now, false)
                    .Find(X509FindType.FindByIssuerName, certName, false);

                if (certCollection.Count == 0)
                    return null;
                else
                    return certCollection[0];
            }
            catch (Exception e)
            {
                log.Exception(e);
                return null;
            }
            finally
            {
                // The store is closed on every path, including the early return and the error
                // path.
                store.Close();
            }
        }

    }
}
