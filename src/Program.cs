/*
 * Command-line entry point: reads a result id, an operation name and a semicolon-separated
 * parameter, runs the matching CPNETWS request and writes its reply to <id>.txt beside the
 * executable through Servis.ZapisVysledek. gettransakcelimit and getbankakodlist take no parameter
 * and return straight after writing. The other five operations rejoin the parameter, split it,
 * check the value count with a Servis helper, and only then build the request object, whose
 * constructor makes the call. Input errors print a message and set a non-zero exit code instead of
 * writing a file.
 */
using System;
using System.Linq;
using System.Text;


namespace ObvoNia
{
    class Program
    {
        /// <summary>
        /// Prints the sender upper-cased and the exception object. It sets no exit code, and the
        /// runtime still ends the process after an unhandled exception.
        /// </summary>
        private static void ZachytVsechnyNezachyceneVyjimky(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("Nastala neočekávaná chyba v OBJEKTU {1}.{0}Text chyby: {2}", Environment.NewLine, sender.ToString().ToUpper(), e.ExceptionObject);
        }


        static void Main()
        {
            // Registered before anything else so that exceptions from the certificate load, the
            // service calls or decimal.Parse, none of which Main catches, are printed.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ZachytVsechnyNezachyceneVyjimky);
            
            // Index 0 holds the executable path, so the result id is at 1, the operation at 2 and
            // parameter pieces from 3 on.
            string[] commandlineargs = Environment.GetCommandLineArgs();

            // Rejects fewer than three entries, and exactly three unless the operation is
            // gettransakcelimit or getbankakodlist. E.g. "app id overeniom" has length 3 and
            // fails, while "app id getbankakodlist" passes.
            if (commandlineargs == null || commandlineargs.Length < 3 || (commandlineargs.Length < 4 && commandlineargs[2].ToLower() != "gettransakcelimit" && commandlineargs[2].ToLower() != "getbankakodlist") || (commandlineargs.Length < 3 && (commandlineargs[2].ToLower() == "gettransakcelimit" || commandlineargs[2].ToLower() == "getbankakodlist")))
            {
                Console.WriteLine("Nesouhlasí počet parametrů aplikace DrasaLix !");
                // The exit code is the only failure signal here; no result file is written.
                Environment.ExitCode = 1639;

                return;
            }


            string[] hodnoty;
            StringBuilder parametr;

            if (commandlineargs != null && (commandlineargs[2].ToLower() == "getbankakodlist" || commandlineargs[2].ToLower() == "gettransakcelimit"))
            {
                if (commandlineargs[2].ToLower() == "gettransakcelimit")
                {
                    // int.ToString selects the string overload of ZapisVysledek, so the file
                    // always starts with "V:000".
                    Servis.ZapisVysledek(commandlineargs[1].ToLower(), Servis.GetTransakceLimit().ToString());
                }
                else if (commandlineargs[2].ToLower() == "getbankakodlist")
                {
                    Servis.ZapisVysledek(commandlineargs[1].ToLower(), Servis.GetBankaKodList());
                }

                return;
            }


            // The shell splits arguments at spaces, so the pieces from index 3 on are joined again
            // with single spaces; e.g. "1;a" and "b;x" become "1;a b;x". Unquoted runs of spaces
            // inside a value end up as one space.
            parametr = new StringBuilder(commandlineargs[3]);

            for (int i = 4; i < commandlineargs.Length; i++)
            {
                parametr.Append(" " + commandlineargs[i]);
            }

            // Splitting on ';' keeps empty entries, so "x;;y" gives three values with an empty
            // middle one, which the Servis checks then judge. A value cannot itself contain ';'.
            hodnoty = parametr.ToString().Split(";".ToCharArray());

            // Operation names match case-insensitively. Each case checks the exact value count its
            // request needs before the constructor sends anything.
            switch (commandlineargs[2].ToLower())
            {
                case "overeniom":
                    if (Servis.KontrolaVyplneni(hodnoty, 2))
                    {
                        Servis.ZapisVysledek(commandlineargs[1].ToLower(), new OvereniObchodnihoMista(hodnoty[0], hodnoty[1]));
                    }
                    else
                    {
                        Console.WriteLine("Špatný parametr pro OVERENIOM - '{0}' !", parametr.ToString().ToLower());
                        Environment.ExitCode = 160;
                    }
                    break;

                case "overenitransakce":
                    if (Servis.KontrolaVyplneniPredOverenimTransakce(hodnoty, 18))
                    {
                        // decimal.Parse uses the current culture's separators, and a non-number
                        // throws on to the unhandled-exception handler. The check above only
                        // ensures that position 1 is non-empty.
                        Servis.ZapisVysledek(commandlineargs[1].ToLower(), new OvereniTransakce(hodnoty[0],
                                                                            decimal.Parse(hodnoty[1]),
                                                                            hodnoty[2],
                                                                            hodnoty[3],
                                                                            hodnoty[4],
                                                                            hodnoty[5],
                                                                            hodnoty[6],
                                                                            hodnoty[7],
                                                                            hodnoty[8],
                                                                            hodnoty[9],
                                                                            hodnoty[10],
                                                                            hodnoty[11],
                                                                            hodnoty[12],
                                                                            hodnoty[13],
                                                                            hodnoty[14],
                                                                            hodnoty[15],
                                                                            hodnoty[16],
                                                                            hodnoty[17]));
                    }
                    else
                    {
                        Console.WriteLine("Špatný parametr pro OVERENITRANSAKCE - '{0}' !", parametr.ToString().ToLower());
                        Environment.ExitCode = 160;
                    }
                    break;

                case "realizacetransakce":
                    if (Servis.KontrolaVyplneni(hodnoty, 2))
                    {
                        Servis.ZapisVysledek(commandlineargs[1].ToLower(), new RealizaceTransakce(hodnoty[0], hodnoty[1]));
                    }
                    else
                    {
                        Console.WriteLine("Špatný parametr pro REALIZACETRANSAKCE - '{0}' !", parametr.ToString().ToLower());
                        Environment.ExitCode = 160;
                    }
                    break;

                case "overenistornotransakce":
                    if (Servis.KontrolaVyplneni(hodnoty, 2))
                    {
                        Servis.ZapisVysledek(commandlineargs[1].ToLower(), new OvereniStornoTransakce(hodnoty[0], hodnoty[1]));
                    }
                    else
                    {
                        Console.WriteLine("Špatný parametr pro OVERENISTORNOTRANSAKCE - '{0}' !", parametr.ToString().ToLower());
                        Environment.ExitCode = 160;
                    }
                    break;

                case "realizacestornotransakce":
                    if (Servis.KontrolaVyplneni(hodnoty, 3))
                    {
                        // Three values, all required: Autentizacni_kod, Cislo_transakce and
                        // Cislo_transakce_storno.
                        Servis.ZapisVysledek(commandlineargs[1].ToLower(), new RealizaceStornoTransakce(hodnoty[0], hodnoty[1], hodnoty[2]));
                    }
                    else
                    {
                        Console.WriteLine("Špatný parametr pro REALIZACESTORNOTRANSAKCE - '{0}' !", parametr.ToString().ToLower());
                        Environment.ExitCode = 160;
                    }
                    break;

                // An unknown operation sets the same exit code as a bad parameter and writes no
                // file.
                default:
                    Console.WriteLine("Neznámý typ operace '{0}' !", commandlineargs[2].ToLower());
                    Environment.ExitCode = 160;
                    break;
            }
        }
    }
}
