/*
 * Shared helpers for Program and the request classes. TextChyby turns a numeric Stav into the
 * message line of the result file, the two ZapisVysledek overloads write that file, and the two
 * KontrolaVyplneni checks validate the split parameter before any request is built. Three further
 * methods make parameterless CPNETWS calls, repeating the certificate set-up of the request
 * classes from the same Settings values. Results go to <id>.txt in the application base directory,
 * and a new result replaces an earlier file with the same id.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using ObvoNia.Properties;


namespace ObvoNia
{
    static class Servis
    {
        /// <summary>
        /// Codes are compared as ints, so Stav "005" arrives here as 5. Code 0 yields an empty
        /// string, codes in the 100, 200, 300 and 400 ranges that share a meaning share one
        /// message, and any unlisted code, negatives included, yields the default text.
        /// </summary>
        public static string TextChyby(int kod)
        {
            switch (kod)
            {
                case 000:
                    return string.Empty;   

                case 001:
                    return "Chybný formát Cislo_CSOB";

                case 002:
                    return "Cislo_CSOB nenalezeno v systému";

                case 003:
                    return "Cislo_CSOB neodpovídá zařízení přiřazené ke klientskému certifikátu";
                    
                case 004:
                    return "Není vyplněno povinné pole - Cislo_CSOB";

                case 005:
                    return "Není vyplněno povinné pole - WS_uzivatel_obsluha";

                case 006:
                    return "Neplatný klientský certifikát, vypršela platnost certifikátu";

                case 007:
                    return "Klientský certifikát není evidován v systému";
                    
                case 100:
                case 200:
                case 300:
                case 400:
                    return "Není vyplněno povinné pole - Autentizacni_kod";

                case 101:
                case 201:
                case 301:
                case 401:
                    return "Není vyplněno povinné pole - Castka_transakce";

                case 102:
                    return "Není vyplněno povinné pole - Cislo_uctu";

                case 103:
                    return "Není vyplněno povinné pole - Kod_banky";

                case 104:
                    return "Není vyplněno povinné pole - VS";

                case 105:
                    return "Není vyplněno povinné pole - Zpusob_platby";

                case 106:
                    return "Chybný formát pole - Castka_transakce";

                case 107:
                    return "Chybný formát pole - Cislo_uctu";

                case 108:
                    return "Chybný formát pole - Kod_banky";

                case 109:
                    return "Chybný formát pole - VS";

                case 110:
                    return "Chybný formát pole - Zpusob_platby";

                case 111:
                    return "Chybný formát pole - KS";

                case 112:
                    return "Chybný formát pole - SS";

                case 113:
                    return "Chybný formát pole - Autentizacni_kod";

                case 114:
                    return "Neplatný autentizační kód";

                case 150:
                    return "Castka_transakce je větší než limit transakce";

                case 151:
                    return "Zprava_prijemci je delší než 35 znaků";

                case 152:
                    return "Zprava_prijemci obsahuje nepovolené znaky. Může obsahovat pouze číslice a alfanumerické znaky a až ž a A až Ž.";

                case 202:
                case 302:
                case 402:
                    return "Chybný formát pole - Autentizacni_kod";

                case 203:
                case 303:
                case 403:
                    return "Chybný formát pole - Cislo_transakce";

                case 204:
                case 304:
                case 404:
                    return "Hodnota pole Cislo_transakce - číslo transakce není v systému evidováno";

                case 205:
                case 305:
                case 405:
                    return "Neplatný autentizační kód";

                case 500:
                    return "Nastala systémová chyba. Kontaktujte administrátora systému. Detail chyby je uložen v logu aplikace";

                default:
                    return "Neznámé číslo chyby";
            }
        }


        /// <summary>
        /// Overload resolution picks this for the request objects, whose ToString supplies the
        /// whole content, V: and P: lines included. StreamWriter creates or overwrites the file,
        /// writing UTF-8.
        /// </summary>
        internal static void ZapisVysledek(string id_operace, object o)
        {
            if (o == null)
            {
                // Thrown before the file is opened, so a null result leaves no empty file behind.
                throw new System.NullReferenceException();
            }

            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\" + id_operace + ".txt"))
            {
                sw.Write(o.ToString());
            }
        }

        /// <summary>
        /// Used for the raw strings from gettransakcelimit and getbankakodlist, which get a fixed
        /// header; e.g. data "25000" gives the lines "V:000", "P:" and "25000".
        /// </summary>
        internal static void ZapisVysledek(string id_operace, string data)
        {
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\" + id_operace + ".txt"))
            {
                sw.Write("V:000{0}P:{0}{1}{0}", Environment.NewLine, data);
            }
        }
        
        /// <summary>
        /// True only when exactly pocet_polozek values are present and none is empty; e.g. "a;b"
        /// passes for 2, while "a;" and "a;b;c" fail. A value made of spaces counts as filled.
        /// </summary>
        internal static bool KontrolaVyplneni( string[] pole_hodnot, int pocet_polozek )
        {
            if (pole_hodnot.Length != pocet_polozek)
	        {
                return false;
	        }

            foreach (var hodnota in pole_hodnot) 
            { 
                if (hodnota.Length == 0)
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Checks the count as KontrolaVyplneni does, but only positions 0 to 4 and 17 must be
        /// non-empty; positions 5 to 16 may be empty and are sent to the service as empty strings.
        /// </summary>
        internal static bool KontrolaVyplneniPredOverenimTransakce(string[] pole_hodnot, int pocet_polozek)
        {
            if (pole_hodnot.Length != pocet_polozek)
            {
                return false;
            }

            for (int i = 0; i < pole_hodnot.Length; i++)
            {
                if (pole_hodnot[i].Length == 0)
                {
                    if ((i >= 0 && i < 5) || (i == 17))
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Builds a fresh client with the certificate and returns the service's int result, which
        /// Program turns into text for the string overload of ZapisVysledek.
        /// </summary>
        internal static int GetTransakceLimit()
        {

            DrasaLix.CPNETWS client = new DrasaLix.CPNETWS();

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

            return client.GetTransakceLimit();
        }


        /// <summary>
        /// Same set-up as GetTransakceLimit; the returned string is written unchanged below the
        /// fixed header.
        /// </summary>
        internal static string GetBankaKodList()
        {

            DrasaLix.CPNETWS client = new DrasaLix.CPNETWS();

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

            return client.GetBankaKodList();
        }



        /// <summary>
        /// Sends kod as plain decimal text, so 5 goes as "5", not "005". Unlike the methods above,
        /// a missing certificate directory produces no console message before the exception leaves.
        /// </summary>
        internal static string GetWSStavPopis(int kod)
        {

            DrasaLix.CPNETWS client = new DrasaLix.CPNETWS();

            client.ClientCertificates.Add(new X509Certificate2(File.ReadAllBytes(Settings.Default.CertificateFile), Settings.Default.CertificatePassword, X509KeyStorageFlags.MachineKeySet));

            return client.GetWSStavPopis(kod.ToString());
        }
    }
}
