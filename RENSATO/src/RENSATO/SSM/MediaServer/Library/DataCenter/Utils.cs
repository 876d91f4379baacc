/*
 * Shared helpers: certificate loading and installation into an X509 store, MD5 hashing used by
 * digest authentication, running a shell command, and epoch-time conversions. The certificate path
 * runs from a file to an X509Certificate2. The file name is resolved against the application base
 * directory when the given path is missing, and for the RTSP server manager it is copied under an
 * RTSP-prefixed name. GetCertificateFromStore then looks for a current store entry whose issuer
 * matches the certificate's issuer CN, and the loaded certificate is added or swapped in. Most
 * methods log exceptions and return a fallback value instead of throwing.
 */
using System;
using RENSATO.SSM.Libraries.DataStructure;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using mediaserver.weldelor.log;
using System.Diagnostics;

namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// 공통 함수 정의
	/// </summary>
	public class Utils
	{
		private static readonly mediaserver.weldelor.log.Log log = mediaserver.weldelor.log.Logs.GET(typeof(Utils));		

		/// <summary>
		/// 인증서 변조 체크
		/// </summary>
		/// <param name="currentCertificate">현재 적용된 인증서</param>
		/// <param name="fileName">체크할 인증서 폴더 및 파일이름</param>
		/// <param name="password">비밀번호</param>
		/// <param name="manType">지정된 매니저</param>
		/// <returns>True: 인증서 변조 됨 False: 인증서 변조 안됨</returns>
		public static bool CheckCertificate(X509Certificate2 currentCertificate, string fileName, string password, MAN_TYPE manType)
		{
			// Stays null if loading fails, which makes the method report no change.
			X509Certificate2 certificate = null;
			//RTSP Manager 경우 인스톨하면서 _RTSP로 이동해 주어야 한다
			if (manType == MAN_TYPE.RTSPSERVER_MAN)
			{
				string srcfileName = fileName;
				// For the RTSP manager the file name is prefixed with CERTIFICATION_FILENAME_RTSP.
				// That copy is created from the source only when it is missing, so an existing
				// copy is kept and is what gets compared.
				fileName = DEF_VALUE.CERTIFICATION_FILENAME_RTSP + fileName;
				if (!File.Exists(fileName))
				{
					try
					{
						File.Copy(srcfileName, fileName, true);
					}
					catch (Exception ex)
					{
						log.exception($"filename({fileName}), mantype({manType})", ex);
					}
				}
			}

			try
			{
				// Loads with the private key in the machine key set, exportable and persisted; the
				// same flags are used at every load in this class.
				certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
			}
			catch (Exception ex )
			{
                log.exception("X509Certificate2", ex);
			}

			if (certificate != null)
			{
				// X509Certificate2.Equals compares issuer and serial number, so a reissued file
				// with a new serial counts as changed.
				if (!currentCertificate.Equals(certificate))
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// 인증서 저장
		/// </summary>
		/// <param name="storeName">인증서 저장 스토어 이름</param>
		/// <param name="storeLocation">인증서 저장 스토어 위치</param>
		/// <param name="fileName">저장할 인증서 폴더 및 파일이름</param>
		/// <param name="password">비밀번호</param>
		/// <param name="certificate">저장된 인증서</param>
		/// <returns>True: 인증서 저장 성공 False: 인증서 저장 실패</returns>
		public static bool InstallCertificate(StoreName storeName, StoreLocation storeLocation, string fileName, string password, out X509Certificate2 certificate)
		{

			try
			{
				log.info($"CertFile Name => ({fileName})");
				// A name that does not resolve from the current directory is retried under the
				// application base directory. If it is still missing, certificate is null and
				// false is returned.
				if (!File.Exists(fileName))
				{
					string modifyCertFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
					log.info($"CertFile Not Found({fileName}) Change Path -> ({modifyCertFileName}) ");
					fileName = modifyCertFileName;
				}

				if (!File.Exists(fileName))
				{
					certificate = null;
					return false;
				}

				certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

				if (certificate != null)
				{
					// Pulls the CN value out of the issuer distinguished name. Example: issuer
					// "CN=MyCA, O=Org" splits into "CN=MyCA" and " O=Org", and the trimmed first
					// part gives certName "MyCA". If there is no CN part, certName stays empty.
					string[] issuers = certificate.Issuer.Split(',');
					string certName = "";

					foreach (string issuer in issuers)
					{
						string[] pars = issuer.Trim().Split('=');
						if (pars[0] == "CN")
						{
							certName = pars[1];
							break;
						}
					}

					//인증서를 등록하지 않으면 *Any Certificate를 해도 오른쪽과 같은 에러 발생 'No SSL certificate is configured for socket ip_address:port'
					X509Certificate2 currentCersificate = GetCertificateFromStore(certName, storeName, storeLocation);
					// A store hit with a different subject is treated as not installed, so the new
					// certificate is added instead of replacing an unrelated one.
					if (currentCersificate != null && currentCersificate.Subject != certificate.Subject)
						currentCersificate = null;
					// Adds the certificate to the store; store errors are only logged, and the
					// method still returns true.
					if (currentCersificate == null)
					{
						X509Store store = new X509Store(storeName, storeLocation);
						try
						{
							log.info("InstallCertificate() Not installed");
							store.Open(OpenFlags.ReadWrite);
							store.Add(certificate);
							log.info("InstallCertificate()Install");
						}
						catch (Exception ex)
						{
							log.exception(ex);
						}
						finally
						{
							store.Close();

						}
						return true;
					}
					else
					{
						// Same issuer CN and subject but not Equals: the stored certificate is
						// removed and the new one added within one open session.
						if (!currentCersificate.Equals(certificate))
						{
							X509Store store = new X509Store(storeName, storeLocation);
							try
							{
								store.Open(OpenFlags.ReadWrite);
								store.Remove(currentCersificate);
								store.Add(certificate);
							}
							catch (Exception ex)
							{
								log.exception(ex);
							}
							finally
							{
								store.Close();

							}
							return true;
						}
						else
						{
							log.info($"InstallCertificate() - Certificate file was not changed.");
						}
					}

				}
				// An unchanged certificate also returns true; only a missing file or an exception
				// while loading returns false.
				return true;
			}
			catch (Exception ex)
			{
				certificate = null;
				log.exception(ex);
				return false;
			}

		}

        /// <summary>
        /// 인증서 저장. RTSP의 경우 인스톨과 _RTSP로 이동시키는 기능 추가.
        /// </summary>
        /// <param name="currentCertificate">최근 인증서 변조상태 체크</param>
        /// <param name="strSSLHostName">CN이름</param>
        /// <param name="storeName">인증서 저장 스토어 이름</param>
        /// <param name="storeLocation">인증서 저장 스토어 위치</param>
        /// <param name="fileName">저장할 인증서 폴더 및 파일이름</param>
        /// <param name="password">비밀번호</param>
        /// <param name="manType">지정된 매니저</param>
        /// <returns>True: 인증서 설치 후 서비스 재시작 False: 인증서 설치 안됨</returns>
        /// 
        public static bool InstallCertificate(ref X509Certificate2 currentCertificate, ref string strSSLHostName, StoreName storeName, StoreLocation storeLocation, string fileName, string password, MAN_TYPE manType)
		{
			// Stays null if loading fails, which skips the store steps and returns false.
			X509Certificate2 certificate = null;
			try
			{
                // Target name for the RTSP copy. When the given name is missing, it is the
                // prefixed name under the base directory; otherwise it is the prefix plus the
                // given name.
                string modifyCertFileName = null;
                log.info($"CertFile Name => ({fileName})");
				if (!File.Exists(fileName))
				{
					string modifyCertFileName1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
					log.info($"CertFile Not Found({fileName}) Change Path -> ({modifyCertFileName1}) ");
					modifyCertFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEF_VALUE.CERTIFICATION_FILENAME_RTSP + fileName);
					fileName = modifyCertFileName1;
				}
				else
				{
					modifyCertFileName = DEF_VALUE.CERTIFICATION_FILENAME_RTSP + fileName;
				}

				// With no source file, this returns false without changing either ref argument.
				if (!File.Exists(fileName)) return false;

				//RTSP Manager 경우 인스톨하면서 _RTSP로 이동해 주어야 한다
				if (manType == MAN_TYPE.RTSPSERVER_MAN)
				{
					// The RTSP copy is created only if it is absent, and from then on that copy is
					// the file loaded.
					if (!File.Exists(modifyCertFileName))
					{
						try
						{
							File.Copy(fileName, modifyCertFileName, true);
						}
						catch (Exception ex)
						{
							log.exception($"srcfilename({fileName}), dstfilename({modifyCertFileName}) mantype({manType})", ex);
						}
					}

					fileName = modifyCertFileName;
				}
				// Drops a trailing suffix of CERTIFICATION_FILENAME_NEW_TEMP's length to get the
				// name of the file the new one replaces. When that older file exists, File.Replace
				// moves the new content over it and keeps a timestamped backup, and loading then
				// uses the older name. If the replace throws, the new file is loaded as it is.
				var old_file = fileName.Substring(0, fileName.Length - DEF_VALUE.CERTIFICATION_FILENAME_NEW_TEMP.Length);
				if (File.Exists(old_file))
				{
					try
					{
						File.Replace(fileName, old_file, $"{fileName}_backup_{DateTime.Now.ToString("yyyyMMdd_HHmmss")}");
						fileName = old_file;
					}
					catch (Exception ex)
					{
						log.exception($"failed to replace cert file, old filename: " + old_file, ex);
					}
				}

				certificate = new X509Certificate2(fileName, password, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
				// currentCertificate is updated as soon as loading succeeds, before any store
				// change.
				currentCertificate = certificate;
			}
			catch (Exception ex)
			{
				log.exception($"X509Certificate2", ex);
			}

			if (certificate != null)
			{
				string[] issuers = certificate.Issuer.Split(',');
				string certName = "";

				foreach (string issuer in issuers)
				{
					string[] pars = issuer.Trim().Split('=');
					if (pars[0] == "CN")
					{
						certName = pars[1];
						break;
					}
				}

				// Receives the issuer CN, or an empty string when the issuer has no CN.
				strSSLHostName = certName;

				//인증서를 등록하지 않으면 *Any Certificate를 해도 오른쪽과 같은 에러 발생 'No SSL certificate is configured for socket ip_address:port'
				X509Certificate2 cert = GetCertificateFromStore(certName, storeName, storeLocation);
				if (cert != null && cert.Subject != certificate.Subject)
					cert = null;
				// The return value tells the caller whether a restart is needed. A first-time add
				// returns false, replacing a different stored certificate returns true, and an
				// unchanged or unloadable certificate returns false.
				if (cert == null)
				{
					X509Store store = new X509Store(storeName, storeLocation);
					try
					{
						log.info("InstallCertificate() Not installed");
						store.Open(OpenFlags.ReadWrite);
						store.Add(certificate);
						log.info("InstallCertificate()Install");
					}
					catch (Exception ex)
					{

						log.exception(ex);
					}
					finally
					{
						store.Close();
					}

					return false;
				}
				else
				{
					if (!cert.Equals(certificate))
					{
						X509Store store = new X509Store(storeName, storeLocation);
						try
						{
							store.Open(OpenFlags.ReadWrite);
							store.Remove(cert);
							store.Add(certificate);
						}
						catch (Exception ex)
						{
							log.exception(ex);
						}
						finally
						{
							store.Close();
						}
						return true;
					}
					else
					{
						log.info($"InstallCertificate() - Certificate file was not changed.");
					}
				}

			}

			return false;

		}

		/// <summary>
		/// Opens the store read-only and keeps only certificates valid at the current time. Of
		/// those, it keeps the ones whose issuer name matches certName and returns the first, or
		/// null. The false argument skips chain validation.
		/// </summary>
		private static X509Certificate2 GetCertificateFromStore(string certName, StoreName storeName, StoreLocation storeLocation)
		{
			X509Store store = new X509Store(storeName, storeLocation);
			try
			{
				store.Open(OpenFlags.ReadOnly);

				// Place all certificates in an X509Certificate2Collection object.
				X509Certificate2Collection certCollection = store.Certificates;
				X509Certificate2Collection currentCerts = certCollection.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
				X509Certificate2Collection signingCert = currentCerts.Find(X509FindType.FindByIssuerName, certName, false);

				if (signingCert.Count == 0)
				{
					return null;
				}
				// Return the first certificate in the collection, has the right name and is current.
				return signingCert[0];
			}
			catch (Exception ex)
			{
				log.exception(ex);
				return null;
			}
			finally
			{
				// The store is closed on every path, including the early null return and the
				// exception path.
				store.Close();
			}
		}

        /// <summary>
        /// Hashes the ASCII bytes of str and returns 32 lowercase hex characters. Non-ASCII
        /// characters become '?' before hashing, so strings that differ only in such characters
        /// hash alike.
        /// </summary>
        public static string EncodeMD5(string str)
        {
            StringBuilder hex = new StringBuilder();

            byte[] btStr = Encoding.ASCII.GetBytes(str);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(btStr);
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 yields uppercase hex pairs; the result is lowered at return so digest strings
                // match lowercase client responses.
                hex.Append(hash[i].ToString("X2"));
            }
            md5.Dispose();
            return hex.ToString().ToLower();
        }

		/// <summary>
		/// Runs strCMD through a hidden cmd.exe by writing it and an exit line to standard input,
		/// then waits up to 5000 ms and releases the handle. True only means the process started
		/// and the input was written; the command's exit code and output are not examined, and a
		/// timeout is not reported.
		/// </summary>
		public static bool CmdProcess(string strCMD)
		{
			bool bResult = false;
			Process process = null;
			try
			{
				process = Process.Start(new ProcessStartInfo("cmd.exe")
				{
					RedirectStandardInput = true,
					RedirectStandardError = true,
					RedirectStandardOutput = true,
					UseShellExecute = false,
					WindowStyle = ProcessWindowStyle.Hidden,
					CreateNoWindow = true
				});
				process.StandardInput.WriteLine(strCMD);
				process.StandardInput.WriteLine("exit");
				process.StandardInput.Close();
				process.WaitForExit(5000);
				process.Close();
				bResult = true;
			}
			catch (Exception)
			{
				if (process !=null)
				{
					process.Close();
				}
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// 에폭 타임을 1/1000 초 단위 리턴
		/// </summary>
		/// <returns></returns>
		public static long GetCurrentEpochTimeMilliseconds()
		{
			long retval=0;
			try
			{
				// Milliseconds since 1970-01-01 UTC, rounded by Convert.ToInt64 to the nearest
				// whole value, with halves going to the even neighbour.
				retval = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
			}
			catch (Exception ex)
			{
				log.exception(ex);
				retval = 0;
			}
			return retval;
		}

		/// <summary>
		/// 에폭 타임을 초 단위 리턴
		/// </summary>
		/// <returns></returns>
		public static long GetCurrentEpochTimeSeconds()
		{
			long retval=0;
			try
			{
				// Same as above, in whole seconds.
				retval = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
			}
			catch (Exception ex)
			{
				log.exception(ex);
				retval = 0;
			}
			return retval;
		}

		public static long GetCurrentEpochLocalTimeSeconds()
		{
			long retval = 0;
			try
			{
				// Uses local time, so the result differs from GetCurrentEpochTimeSeconds by the
				// local UTC offset; for example, at UTC+9 it is 32400 larger.
				retval = Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
			}
			catch (Exception ex)
			{
				log.exception(ex);
				retval = 0;
			}
			return retval;
		}


		public static string GetCurrentTimeString(long utc, string format)
		{
			// utc is read as milliseconds since 1970: multiplying by 10000 gives 100-ns ticks,
			// which are added to the 1970 tick count. Example: 1000 becomes 1970-01-01 00:00:01.
			// No time-zone conversion is applied, and a null or empty format falls back to
			// yyyy-MM-dd HH:mm:ss.
			DateTime dt = new DateTime((long)(utc * 10000) + (new DateTime(1970, 1, 1).Ticks));
			if (!string.IsNullOrEmpty(format))
			{
				return dt.ToString(format);
			}
			else
			{
				return dt.ToString("yyyy-MM-dd HH:mm:ss");
			}
		}

		/// <summary>
		/// 에폭 타임을 1/1000 초 단위 리턴
		/// </summary>
		/// <returns></returns>
		public static long GetCurrentEpochTimeMilliseconds(long utcTime)
		{
			long retval = 0;
			try
			{
				// utcTime is a DateTime tick count counted from year 1. Subtracting the 1970 tick
				// count and converting gives epoch milliseconds. Example: new
				// DateTime(1970,1,1,0,0,1).Ticks yields 1000.
				long calcTicks = utcTime - new DateTime(1970, 1, 1).Ticks;
				TimeSpan ts = new TimeSpan(calcTicks);
				retval = Convert.ToInt64(ts.TotalMilliseconds);
			}
			catch (Exception ex)
			{
				log.exception(ex);
				retval = 0;
			}
			return retval;
		}

	}
}
