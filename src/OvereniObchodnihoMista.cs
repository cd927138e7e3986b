/*
 * Sends a Cislo_CSOB and WS_uzivatel_obsluha pair to the OvereniOM operation of the CPNETWS
 * service and formats the reply for the result file. All the work happens in the constructor: it
 * attaches the configured client certificate, makes the call and keeps the trimmed
 * Autentizacni_kod and Stav. ToString then turns them into the text that Servis.ZapisVysledek
 * writes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ObvoNia.Properties;


namespace ObvoNia
{
    class OvereniObchodnihoMista
    {
        public string Cislo_CSOB                     { get; set; }
        public string WS_uzivatel_obsluha            { get; set; }

        public string Autentizacni_kod { get; set; }
        public string Stav { get; set; }

        public DrasaLix.CPNETWS client { get; set; }


        public OvereniObchodnihoMista(string _Cislo_CSOB, string _WS_uzivatel_obsluha)
        {
            Cislo_CSOB = _Cislo_CSOB;
            WS_uzivatel_obsluha = _WS_uzivatel_obsluha;

            client = new DrasaLix.CPNETWS();

            try
            {
                client.ClientCertificates.Add(new X509Certificate2(File.ReadAllBytes(Settings.Default.CertificateFile), Settings.Default.CertificatePassword, X509KeyStorageFlags.MachineKeySet));
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("Nenalezen certifikát {0} !", Settings.Default.CertificateFile);
                // Only a missing directory is caught. It is thrown on after the message, so no
                // result file is written, as for a missing file.
                throw;
            }

            string _Autentizacni_kod;
            string _Stav;

            // Any exception from this call leaves the constructor, so Program never receives an
            // object and writes no result file.
            client.OvereniOM(Cislo_CSOB, WS_uzivatel_obsluha, out _Autentizacni_kod, out _Stav);
          
            Autentizacni_kod = _Autentizacni_kod.Trim();
            Stav = _Stav.Trim();
        }

        public override string ToString()
        {
            // Produces three lines; e.g. Stav "000" with code "ABC" gives "V:000", "P:"
            // (TextChyby(0) is empty) and "ABC". Convert.ToInt32 drops leading zeros and throws
            // FormatException if Stav is not a number.
            return string.Format("V:{0}{1}P:{2}{1}{3}{1}", Stav, Environment.NewLine, Servis.TextChyby(Convert.ToInt32(Stav)), Autentizacni_kod);
        }

    }
}
