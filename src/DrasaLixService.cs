/*
 * Lazily builds one shared CPNETWS client that carries a client certificate read from the file
 * named in settings, using double-checked locking, so every caller after the first success gets
 * the same instance.
 */
using System.IO;

//certifikat
using System.Security.Cryptography.X509Certificates;


namespace ObvoNia
{
    public sealed class DrasaLixService
    {
        /// <summary>
        /// Stays null until a client has been fully built; a failed build leaves it null, so the
        /// next call tries again.
        /// </summary>
        private static ObvoNia.DrasaLix.CPNETWS client = null;
        private static readonly object padlock = new object();

        /// <summary>
        /// Private, so instances come only through the static accessor.
        /// </summary>
        DrasaLixService() 
        {
        }

        public static ObvoNia.DrasaLix.CPNETWS getDrasaLixService()
        {

            if (client == null) 
            {

                lock (padlock) 
                {
                    // Checked again under the lock because another thread may have built the
                    // client while this one waited.
                    if (client == null)
                    {
                        // Published only once the certificate is on it.
                        ObvoNia.DrasaLix.CPNETWS novy = new ObvoNia.DrasaLix.CPNETWS();

                        //certifikat
                        if (File.Exists(ObvoNia.Properties.Settings.Default.CertificateFile))
                        {
                            // The key is stored in the machine key set.
                            novy.ClientCertificates.Add
                            (
                               new X509Certificate2(System.IO.File.ReadAllBytes(ObvoNia.Properties.Settings.Default.CertificateFile), ObvoNia.Properties.Settings.Default.CertificatePassword, X509KeyStorageFlags.MachineKeySet)
                            );
                        }
                        else
                        {
                            // Thrown before publishing, so no client without a certificate is ever
                            // stored.
                            throw new DirectoryNotFoundException("Nenalezen certifikát " + ObvoNia.Properties.Settings.Default.CertificateFile + " !");
                        }

                        client = novy;
                    }

                }

            }
            return client;
        }
    }
}
