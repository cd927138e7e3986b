/*
 * Passes eighteen input values to the OvereniTransakce operation of the CPNETWS service and
 * formats the reply for the result file. The constructor stores the inputs, attaches the
 * configured client certificate, makes the call and keeps Stav, Cislo_transakce and Doklad_CSOB
 * trimmed, plus two decimals as returned. ToString renders them for Servis.ZapisVysledek. Program
 * fills the inputs from its semicolon-separated parameter, where only the first five positions and
 * the last must be non-empty, so the others can arrive as empty strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ObvoNia.Properties;


namespace ObvoNia
{
    class OvereniTransakce
    {
        public string Autentizacni_kod { get; set; }
        public decimal Castka_transakce { get; set; }
        public string Cislo_uctu { get; set; }
        public string Kod_banky { get; set; }
        public string VS { get; set; }
        public string KS { get; set; }
        public string SS { get; set; }
        public string Zprava_prijemci { get; set; }
        public string Telefon { get; set; }
        public string GSM { get; set; }
        public string Email { get; set; }
        public string Jmeno { get; set; }
        public string Prijmeni { get; set; }
        public string Ulice { get; set; }
        public string Cislo_popisne { get; set; }
        public string PSC { get; set; }
        public string Obec { get; set; }
        public string Zpusob_platby { get; set; }

        public string Stav { get; set; }
        public string Cislo_transakce { get; set; }
        public string Doklad_CSOB { get; set; }
        public decimal Transakce_poplatek { get; set; }
        public decimal Transakce_zaokrouhleni { get; set; }

        public DrasaLix.CPNETWS client { get; set; }


        public OvereniTransakce(string _Autentizacni_kod, decimal _Castka_transakce, string _Cislo_uctu, string _Kod_banky, string _VS, string _KS, string _SS, string _Zprava_prijemci, string _Telefon, string _GSM, string _Email, string _Jmeno, string _Prijmeni, string _Ulice, string _Cislo_popisne, string _PSC, string _Obec, string _Zpusob_platby)
        {
            Autentizacni_kod = _Autentizacni_kod;
            Castka_transakce = _Castka_transakce;
            Cislo_uctu = _Cislo_uctu;
            Kod_banky = _Kod_banky;
            VS = _VS;
            KS = _KS;
            SS = _SS;
            Zprava_prijemci = _Zprava_prijemci;
            Telefon = _Telefon;
            GSM = _GSM;
            Email = _Email;
            Jmeno = _Jmeno;
            Prijmeni = _Prijmeni;
            Ulice = _Ulice;
            Cislo_popisne = _Cislo_popisne;
            PSC = _PSC;
            Obec = _Obec;
            // Zpusob_platby is the only input that is changed: it is upper-cased with the current
            // culture before sending, e.g. "k" becomes "K". Every other value goes to the service
            // exactly as given, including empty strings for optional positions.
            Zpusob_platby = _Zpusob_platby.ToUpper();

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
            string _Cislo_transakce;
            string _Doklad_CSOB;
            decimal _Transakce_poplatek;
            decimal _Transakce_zaokrouhleni;

            // Argument order must match the service signature. The inputs follow the constructor's
            // parameter order, which is also their position order in Program's hodnoty array;
            // since all but one are strings, a swapped pair still compiles and only shows up in
            // the service's answer.
            client.OvereniTransakce(Autentizacni_kod, Castka_transakce, Cislo_uctu, Kod_banky, VS, KS, SS, Zprava_prijemci, Telefon, GSM, Email, Jmeno, Prijmeni, Ulice, Cislo_popisne, PSC, Obec, Zpusob_platby, out _Stav, out _Cislo_transakce, out _Doklad_CSOB, out _Transakce_poplatek, out _Transakce_zaokrouhleni);

            // Surrounding spaces are removed from the returned strings before they reach the
            // result file; the decimals are copied unchanged.
            Stav = _Stav.Trim();
            Cislo_transakce = _Cislo_transakce.Trim();
            Doklad_CSOB = _Doklad_CSOB.Trim();
            Transakce_poplatek = _Transakce_poplatek;
            Transakce_zaokrouhleni = _Transakce_zaokrouhleni;
        }

        public override string ToString()
        {
            // Six lines: V: and Stav, P: and its TextChyby text, Cislo_transakce, Doklad_CSOB,
            // Transakce_poplatek and Transakce_zaokrouhleni, with the decimals formatted in the
            // current culture.
            return string.Format("V:{0}{1}P:{2}{1}{3}{1}{4}{1}{5}{1}{6}{1}", Stav, Environment.NewLine, Servis.TextChyby(Convert.ToInt32(Stav)), Cislo_transakce, Doklad_CSOB, Transakce_poplatek.ToString(), Transakce_zaokrouhleni.ToString());
        }
    }
}
