// Stand-in for the payment web service CPNETWS, which cannot be reached from here: a small SOAP 1.1
// server on HttpListener that does the work of the operations the program's commands reach, from
// their input and with the statuses of Servis.TextChyby. It sees no client certificate (plain
// http), so statuses 003, 006 and 007 never come; GetWSStavPopis is not served.
// Usage: mono CpnetwsStub.exe [prefix], default http://127.0.0.1:8741/ as App.config names it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;


namespace CpnetwsStub
{
    class Transakce
    {
        public string Autentizacni_kod { get; set; }
        public string Cislo_CSOB { get; set; }
        public decimal Castka { get; set; }
        public decimal Poplatek { get; set; }
        public decimal Zaokrouhleni { get; set; }
        public bool Provedena { get; set; }
        public string Cislo_storno { get; set; }
        public bool Stornovana { get; set; }
    }

    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ns = "http://tempuri.org/";

        // Points of sale known to the service, bank codes it accepts, payment methods (H cash,
        // K card) and the transaction limit in CZK.
        static readonly string[] ObchodniMista = { "12345678", "87654321" };
        static readonly string[] KodyBank = { "0100", "0300", "0600", "0800", "2010", "2700", "3030", "5500", "6210" };
        static readonly string[] ZpusobyPlatby = { "H", "K" };
        const int Limit = 50000;

        // Issued authentication codes with their point of sale, and transactions by number.
        static readonly Dictionary<string, string> Kody = new Dictionary<string, string>();
        static readonly Dictionary<string, Transakce> Platby = new Dictionary<string, Transakce>();
        static int posledniCislo = 1000;

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:8741/");
            listener.Start();
            Console.WriteLine("CPNETWS stand-in listening on {0}", listener.Prefixes.First());

            while (true)
            {
                HttpListenerContext kontext = listener.GetContext();
                XElement odpoved;

                try
                {
                    XElement zadost = XDocument.Load(kontext.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    Func<string, string> p = nazev => ((string)zadost.Element(Ns + nazev) ?? string.Empty).Trim();
                    string operace = zadost.Name.LocalName;
                    odpoved = new XElement(Ns + operace + "Response", Vystupy(operace).Zip(Proved(operace, p), (nazev, hodnota) => new XElement(Ns + nazev, hodnota)));
                }
                catch (Exception ex)
                {
                    kontext.Response.StatusCode = 500;
                    odpoved = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
                }

                XElement obalka = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", odpoved));
                byte[] data = Encoding.UTF8.GetBytes(obalka.ToString(SaveOptions.DisableFormatting));
                kontext.Response.ContentType = "text/xml; charset=utf-8";
                kontext.Response.OutputStream.Write(data, 0, data.Length);
                kontext.Response.Close();
            }
        }

        /// <summary>
        /// Names of the response elements in the order of the client's out parameters.
        /// </summary>
        static string[] Vystupy(string operace)
        {
            switch (operace)
            {
                case "OvereniOM": return new[] { "Autentizacni_kod", "Stav" };
                case "GetTransakceLimit": return new[] { "GetTransakceLimitResult" };
                case "GetBankaKodList": return new[] { "GetBankaKodListResult" };
                case "OvereniTransakce": return new[] { "Stav", "Cislo_transakce", "Doklad_CSOB", "Transakce_poplatek", "Transakce_zaokrouhleni" };
                case "RealizaceTransakce": return new[] { "Stav", "Doklad_klient" };
                case "OvereniStornoTransakce": return new[] { "Stav", "Doklad_CSOB", "Cislo_transakce_storno", "Transakce_poplatek", "Transakce_zaokrouhleni", "Transakce_castka" };
                case "RealizaceStornoTransakce": return new[] { "Stav", "Doklad_klient" };
                default: throw new NotSupportedException("Operace " + operace + " není v náhradě služby.");
            }
        }

        static object[] Proved(string operace, Func<string, string> p)
        {
            switch (operace)
            {
                case "OvereniOM": return OvereniOM(p("Cislo_CSOB"));
                case "GetTransakceLimit": return new object[] { Limit };
                case "GetBankaKodList": return new object[] { string.Join(";", KodyBank) };
                case "OvereniTransakce": return OvereniTransakce(p);
                case "RealizaceTransakce": return RealizaceTransakce(p("Autentizacni_kod"), p("Cislo_transakce"));
                case "OvereniStornoTransakce": return OvereniStornoTransakce(p("Autentizacni_kod"), p("Cislo_transakce"));
                // Vystupy has refused any operation not served before this is called.
                default: return RealizaceStornoTransakce(p("Autentizacni_kod"), p("Cislo_transakce"), p("Cislo_transakce_storno"));
            }
        }

        static object[] OvereniOM(string cislo_CSOB)
        {
            if (!Regex.IsMatch(cislo_CSOB, @"^\d+$"))
            {
                return new object[] { string.Empty, "001" };
            }
            if (!ObchodniMista.Contains(cislo_CSOB))
            {
                return new object[] { string.Empty, "002" };
            }

            string kod = Guid.NewGuid().ToString("N");
            Kody[kod] = cislo_CSOB;
            return new object[] { kod, "000" };
        }

        static object[] OvereniTransakce(Func<string, string> p)
        {
            decimal castka;
            string stav = KontrolaTransakce(p, out castka);

            if (stav != "000")
            {
                return new object[] { stav, string.Empty, string.Empty, 0m, 0m };
            }

            // Fee: 1 % of the amount in hellers; cash totals are rounded to whole crowns.
            decimal poplatek = Math.Round(castka / 100, 2, MidpointRounding.AwayFromZero);
            Transakce t = new Transakce
            {
                Autentizacni_kod = p("Autentizacni_kod"),
                Cislo_CSOB = Kody[p("Autentizacni_kod")],
                Castka = castka,
                Poplatek = poplatek,
                Zaokrouhleni = p("Zpusob_platby") == "H" ? Math.Round(castka + poplatek, MidpointRounding.AwayFromZero) - (castka + poplatek) : 0m
            };
            string cislo = (++posledniCislo).ToString();
            Platby[cislo] = t;

            string doklad = FormattableString.Invariant($"Platba {castka:0.00} Kč na účet {p("Cislo_uctu")}/{p("Kod_banky")}, VS {p("VS")}, poplatek {poplatek:0.00} Kč, celkem {Celkem(t):0.00} Kč");
            return new object[] { "000", cislo, doklad, poplatek, t.Zaokrouhleni };
        }

        static string KontrolaTransakce(Func<string, string> p, out decimal castka)
        {
            castka = 0m;

            try
            {
                castka = XmlConvert.ToDecimal(p("Castka_transakce"));
            }
            catch (FormatException)
            {
                return "106";
            }

            string zprava = p("Zprava_prijemci");

            if (castka <= 0 || Math.Round(castka, 2) != castka) return "106";
            if (!Regex.IsMatch(p("Cislo_uctu"), @"^(\d{1,6}-)?\d{2,10}$")) return "107";
            if (!KodyBank.Contains(p("Kod_banky"))) return "108";
            if (!Regex.IsMatch(p("VS"), @"^\d{1,10}$")) return "109";
            if (!ZpusobyPlatby.Contains(p("Zpusob_platby"))) return "110";
            if (!Regex.IsMatch(p("KS"), @"^\d{0,10}$")) return "111";
            if (!Regex.IsMatch(p("SS"), @"^\d{0,10}$")) return "112";
            if (!JeKod(p("Autentizacni_kod"))) return "113";
            if (!Kody.ContainsKey(p("Autentizacni_kod"))) return "114";
            if (castka > Limit) return "150";
            if (zprava.Length > 35) return "151";
            if (zprava.Any(c => !char.IsLetterOrDigit(c) && c != ' ')) return "152";
            return "000";
        }

        static object[] RealizaceTransakce(string kod, string cislo)
        {
            Transakce t;
            string stav = KontrolaKodu(kod, cislo, "20", out t);

            if (stav == "000" && (t.Autentizacni_kod != kod || t.Provedena))
            {
                stav = "204";
            }
            if (stav != "000")
            {
                return new object[] { stav, string.Empty };
            }

            t.Provedena = true;
            return new object[] { "000", FormattableString.Invariant($"Transakce {cislo} provedena, zaplaceno {Celkem(t):0.00} Kč") };
        }

        static object[] OvereniStornoTransakce(string kod, string cislo)
        {
            Transakce t;
            string stav = KontrolaKodu(kod, cislo, "30", out t);

            if (stav == "000" && (t.Cislo_CSOB != Kody[kod] || !t.Provedena || t.Stornovana))
            {
                stav = "304";
            }
            if (stav != "000")
            {
                return new object[] { stav, string.Empty, string.Empty, 0m, 0m, 0m };
            }

            // A storno returns the amount with its fee, rounded as the payment was.
            t.Cislo_storno = (++posledniCislo).ToString();
            string doklad = FormattableString.Invariant($"Storno transakce {cislo}, vráceno {Celkem(t):0.00} Kč");
            return new object[] { "000", doklad, t.Cislo_storno, t.Poplatek, t.Zaokrouhleni, t.Castka };
        }

        static object[] RealizaceStornoTransakce(string kod, string cislo, string cislo_storno)
        {
            Transakce t;
            string stav = KontrolaKodu(kod, cislo, "40", out t);

            if (stav == "000" && !Regex.IsMatch(cislo_storno, @"^\d+$"))
            {
                stav = "403";
            }
            else if (stav == "000" && (t.Cislo_CSOB != Kody[kod] || t.Cislo_storno != cislo_storno || t.Stornovana))
            {
                stav = "404";
            }
            if (stav != "000")
            {
                return new object[] { stav, string.Empty };
            }

            t.Stornovana = true;
            return new object[] { "000", FormattableString.Invariant($"Storno {cislo_storno} transakce {cislo} provedeno, vráceno {Celkem(t):0.00} Kč") };
        }

        /// <summary>
        /// Statuses x02, x03, x05 and x04 shared by the steps after a verification, x the step's
        /// hundreds.
        /// </summary>
        static string KontrolaKodu(string kod, string cislo, string rada, out Transakce t)
        {
            t = null;
            if (!JeKod(kod)) return rada + "2";
            if (!Regex.IsMatch(cislo, @"^\d+$")) return rada + "3";
            if (!Kody.ContainsKey(kod)) return rada + "5";
            if (!Platby.TryGetValue(cislo, out t)) return rada + "4";
            return "000";
        }

        static bool JeKod(string kod)
        {
            return Regex.IsMatch(kod, "^[0-9a-f]{32}$");
        }

        static decimal Celkem(Transakce t)
        {
            return t.Castka + t.Poplatek + t.Zaokrouhleni;
        }
    }
}
