/*
 * Sends Autentizacni_kod, Cislo_transakce and Cislo_transakce_storno to the
 * RealizaceStornoTransakce operation of the CPNETWS service from within the constructor, after it
 * attaches the configured client certificate. The trimmed Stav and Doklad_klient are kept, and
 * ToString renders them as the result file text for Servis.ZapisVysledek.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ObvoNia.Properties;


namespace ObvoNia
{
    class RealizaceStornoTransakce
    {
        public string Autentizacni_kod { get; set; }
        public string Cislo_transakce { get; set; }
        public string Cislo_transakce_storno { get; set; }

        public string Stav { get; set; }
        public string Doklad_klient { get; set; }

        public DrasaLix.CPNETWS client { get; set; }


        public RealizaceStornoTransakce(string _Autentizacni_kod, string _Cislo_transakce, string _Cislo_transakce_storno)
        {
            Autentizacni_kod = _Autentizacni_kod;
            Cislo_transakce = _Cislo_transakce;
            Cislo_transakce_storno = _Cislo_transakce_storno;

            client = new DrasaLix.CPNETWS();

            try
            {
                client.ClientCertificates.Add(new X509Certificate2(File.ReadAllBytes(Settings.Default.CertificateFile), Settings.Default.CertificatePassword, X509KeyStorageFlags.MachineKeySet));
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("Nenalezen certifikát {0} !", Settings.Default.CertificateFile);
                // Rethrown after the message, so the exception reaches Program's
                // unhandled-exception handler and no result file is written.
                throw;
            }


            string _Stav;
            string _Doklad_klient;

            client.RealizaceStornoTransakce(Autentizacni_kod, Cislo_transakce, Cislo_transakce_storno, out _Stav, out _Doklad_klient);


            Stav = _Stav.Trim();
            Doklad_klient = _Doklad_klient.Trim();
        }

        public override string ToString()
        {
            // Three lines: V: and Stav, P: and TextChyby of its numeric value (empty for "000"),
            // then Doklad_klient.
            return string.Format("V:{0}{1}P:{2}{1}{3}{1}", Stav, Environment.NewLine, Servis.TextChyby(Convert.ToInt32(Stav)), Doklad_klient);
        }

    }
}
