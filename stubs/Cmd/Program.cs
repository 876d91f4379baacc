// Stand-in for the Windows command interpreter (cmd.exe) as 021 Utils.CmdProcess and 008 CmdProcess
// start it: the command line they write to its standard input is run, then it exits (each caller
// writes one line and waits for the exit). Only `netsh http` is known. An SSL binding of a port
// becomes what Mono's HttpListener serves that port's HTTPS with: ~/.config/.mono/httplistener/<port>.cer
// (the certificate, DER) and <port>.pvk (its private key, PVK), the files Mono's httpcfg writes.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mono.Security.Authenticode;
using MX = Mono.Security.X509;

namespace CmdStandIn
{
    public static class Program
    {
        public static int Main()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                    return Run(line.Trim());
            }
            return 0;
        }

        private static int Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 4 && Is(words[0], "netsh") && Is(words[1], "http") && (Is(words[2], "add") || Is(words[2], "delete")))
            {
                if (Is(words[3], "urlacl"))
                {
                    Console.WriteLine("URL reservation: nothing to do under Mono (its HttpListener needs none).");
                    return 0;
                }
                string ipport = Parameter(words, "ipport");
                int port;
                if (Is(words[3], "sslcert") && ipport != null && int.TryParse(ipport.Substring(ipport.LastIndexOf(':') + 1), out port))
                    return Is(words[2], "add") ? AddBinding(port, Parameter(words, "certhash")) : DeleteBinding(port);
            }
            Console.WriteLine("'" + line + "' is not supported by this stand-in.");
            return 1;
        }

        /// <summary>
        /// Binds the certificate with that thumbprint and its private key in LocalMachine My (Mono's store,
        /// which gives a certificate its key where one is kept: see X509Store.cs) to the port.
        /// </summary>
        private static int AddBinding(int port, string certHash)
        {
            string cer = BindingFile(port, ".cer"), pvk = BindingFile(port, ".pvk");
            if (File.Exists(cer) || File.Exists(pvk))
            {
                Console.WriteLine("SSL Certificate add failed: port " + port + " is already bound.");
                return 1;
            }
            RSACryptoServiceProvider key = null;
            byte[] certificate = null;
            foreach (MX.X509Certificate stored in MX.X509StoreManager.LocalMachine.Personal.Certificates)
            {
                if (string.Equals(new X509Certificate2(stored.RawData).Thumbprint, certHash, StringComparison.OrdinalIgnoreCase))
                {
                    key = stored.RSA as RSACryptoServiceProvider;
                    certificate = stored.RawData;
                }
            }
            if (key == null || key.PublicOnly)
            {
                Console.WriteLine("SSL Certificate add failed: no certificate " + certHash + " with its private key in LocalMachine My.");
                return 1;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(cer));
            File.WriteAllBytes(cer, certificate);
            new PrivateKey { RSA = key }.Save(pvk);
            Console.WriteLine("SSL Certificate successfully added");
            return 0;
        }

        private static int DeleteBinding(int port)
        {
            string cer = BindingFile(port, ".cer"), pvk = BindingFile(port, ".pvk");
            if (!File.Exists(cer) && !File.Exists(pvk))
            {
                Console.WriteLine("SSL Certificate deletion failed: port " + port + " is not bound.");
                return 1;
            }
            File.Delete(cer);
            File.Delete(pvk);
            Console.WriteLine("SSL Certificate successfully deleted");
            return 0;
        }

        /// <summary>Where Mono's HttpListener looks for a port's certificate and key.</summary>
        private static string BindingFile(int port, string extension)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener", port + extension);
        }

        private static string Parameter(string[] words, string name)
        {
            foreach (string word in words)
            {
                if (word.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
                    return word.Substring(name.Length + 1);
            }
            return null;
        }

        private static bool Is(string word, string expected)
        {
            return string.Equals(word, expected, StringComparison.OrdinalIgnoreCase);
        }
    }
}
