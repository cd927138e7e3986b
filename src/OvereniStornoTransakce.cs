/*
 * Sends an Autentizacni_kod and Cislo_transakce to the OvereniStornoTransakce operation of the
 * CPNETWS service and renders its reply for the result file. The constructor does the whole round
 * trip: it attaches the configured client certificate, calls the service, trims the three string
 * outputs and keeps the three decimal outputs as returned. Servis.ZapisVysledek reads ToString
 * afterwards, so every property is filled before the object reaches it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ObvoNia.Properties;


namespace ObvoNia
{
    class OvereniStornoTransakce
    {
        public string Autentizacni_kod { get; set; }
        public string Cislo_transakce { get; set; }


        public string Stav { get; set; }
        public string Doklad_CSOB { get; set; }
        public string Cislo_transakce_storno { get; set; }
        public decimal Transakce_poplatek { get; set; }
        public decimal Transakce_zaokrouhleni { get; set; }
        public decimal Transakce_castka { get; set; }

        public DrasaLix.CPNETWS client { get; set; }


        public OvereniStornoTransakce(string _Autentizacni_kod, string _Cislo_transakce)
        {
            Autentizacni_kod = _Autentizacni_kod;
            Cislo_transakce = _Cislo_transakce;

            client = new DrasaLix.CPNETWS();

            try
            {
                client.ClientCertificates.Add(new X509Certificate2(File.ReadAllBytes(Settings.Default.CertificateFile), Settings.Default.CertificatePassword, X509KeyStorageFlags.MachineKeySet));
            }
            catch (DirectoryNotFoundException)
            {
                Console.WriteLine("Nenalezen certifikát {0} !", Settings.Default.CertificateFile);
                // Thrown on after the message, so no result file is written, as for a missing file.
                throw;
            }

            string _Stav;
            string _Doklad_CSOB;
            string _Cislo_transakce_storno;
            decimal _Transakce_poplatek;
            decimal _Transakce_zaokrouhleni;
            decimal _Transakce_castka;

            // Six values come back through out parameters; the three decimals need no trimming and
            // are copied as they arrive. An exception here leaves the constructor, so no object
            // and no result file exist.
            client.OvereniStornoTransakce(Autentizacni_kod, Cislo_transakce, out _Stav, out _Doklad_CSOB, out _Cislo_transakce_storno, out _Transakce_poplatek, out _Transakce_zaokrouhleni, out _Transakce_castka);

            Stav = _Stav.Trim();
            Doklad_CSOB = _Doklad_CSOB.Trim();
            Cislo_transakce_storno = _Cislo_transakce_storno.Trim();
            Transakce_poplatek = _Transakce_poplatek;
            Transakce_zaokrouhleni = _Transakce_zaokrouhleni;
            Transakce_castka = _Transakce_castka;
        }

        public override string ToString()
        {
            // Seven lines in this order: V: with Stav, P: with its TextChyby text, Doklad_CSOB,
            // Cislo_transakce_storno, Transakce_poplatek, Transakce_zaokrouhleni and
            // Transakce_castka. The decimals use the current culture's format, so 12.50 appears as
            // "12,50" under a culture with a decimal comma.
            return string.Format("V:{0}{1}P:{2}{1}{3}{1}{4}{1}{5}{1}{6}{1}{7}{1}", Stav, Environment.NewLine, Servis.TextChyby(Convert.ToInt32(Stav)), Doklad_CSOB, Cislo_transakce_storno, Transakce_poplatek.ToString(), Transakce_zaokrouhleni.ToString(), Transakce_castka.ToString());
        }

    }
}
