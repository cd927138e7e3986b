using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;


namespace ObvoNia.Tests
{
    /// <summary>
    /// Starts the CPNETWS stand-in of stubs/ for the tests that run DrasaLix.exe, and stops it.
    /// </summary>
    public sealed class Nahrada : IDisposable
    {
        private readonly Process proces;

        public Nahrada()
        {
            proces = Process.Start(new ProcessStartInfo("mono", "CpnetwsStub.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The first line tells that it listens.
            proces.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            proces.Kill();
            proces.WaitForExit();
        }
    }

    /// <summary>
    /// Runs DrasaLix.exe as its users run it and reads the result file it writes.
    /// </summary>
    public class ProgramTests : IClassFixture<Nahrada>
    {
        /// <summary>
        /// Both programs and all result files of the normal runs live in this directory.
        /// </summary>
        private static readonly string Adresar = AppDomain.CurrentDomain.BaseDirectory;

        private static (int kod, string vystup) Spust(string adresar, params string[] argumenty)
        {
            // Every argument is wrapped in double quotes, so semicolon lists and values with
            // spaces, such as Jan Novak, reach DrasaLix as one argument each.
            ProcessStartInfo info = new ProcessStartInfo("mono", "DrasaLix.exe \"" + string.Join("\" \"", argumenty) + "\"")
            {
                WorkingDirectory = adresar,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            // MONO_IOMAP=all makes mono match file paths without regard to case or slash
            // direction.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // A UTF-8 locale for the child matches the UTF-8 decoding of its output set above, so
            // the Czech messages compare as written.
            info.EnvironmentVariables["LANG"] = "C.UTF-8";

            using (Process proces = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a child that fills the pipe
                // cannot block both processes.
                string vystup = proces.StandardOutput.ReadToEnd();
                proces.WaitForExit();
                return (proces.ExitCode, vystup);
            }
        }

        /// <summary>
        /// The lines of the result file that the run with this id writes.
        /// </summary>
        private static string[] Vysledek(params string[] argumenty)
        {
            // The first argument doubles as the run's id and names its result file; for example,
            // limit gives limit.txt.
            string soubor = Path.Combine(Adresar, argumenty[0] + ".txt");
            // Deleting first keeps a file left by an earlier run from being read as this run's
            // result. If the run writes no file, ReadAllText throws and the test fails.
            File.Delete(soubor);
            Spust(Adresar, argumenty);
            // Splitting on the platform newline keeps a trailing empty entry when the file ends
            // with a newline; that is the last "" expected in GetTransakceLimit.
            return File.ReadAllText(soubor).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        private static string Kod()
        {
            return Vysledek("om", "overeniom", "12345678;pokladna")[2];
        }

        [Fact]
        public void ChybnyPrikaz()
        {
            // Too few arguments or an unknown operation makes DrasaLix stop before any service
            // call and report on standard output.
            var vysledek = Spust(Adresar, "x1", "overeniom");
            Assert.Contains("Nesouhlasí počet parametrů aplikace DrasaLix !", vysledek.vystup);
            // Linux keeps only the low byte of 1639.
            Assert.Equal(1639 & 0xFF, vysledek.kod);

            vysledek = Spust(Adresar, "x2", "overeniom", "12345678");
            Assert.Contains("Špatný parametr pro OVERENIOM", vysledek.vystup);
            Assert.Equal(160, vysledek.kod);

            vysledek = Spust(Adresar, "x3", "platba", "a;b");
            Assert.Contains("Neznámý typ operace 'platba' !", vysledek.vystup);
            Assert.Equal(160, vysledek.kod);
        }

        [Fact]
        public void ChybiAdresarCertifikatu()
        {
            // A fresh temporary directory holds a copy of the program whose config names a
            // certificate path that does not exist.
            string adresar = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(adresar);
            File.Copy(Path.Combine(Adresar, "DrasaLix.exe"), Path.Combine(adresar, "DrasaLix.exe"));
            // Only the certificate value in the copied config changes. The Replace has effect only
            // if the value appears exactly as <value>klient.pfx</value>.
            File.WriteAllText(Path.Combine(adresar, "DrasaLix.exe.config"), File.ReadAllText(Path.Combine(Adresar, "DrasaLix.exe.config")).Replace("<value>klient.pfx</value>", "<value>chybi/klient.pfx</value>"));

            // The run fails and writes no result file that could pass for an answer.
            foreach (string[] argumenty in new[] { new[] { "c1", "gettransakcelimit" }, new[] { "c2", "overeniom", "12345678;pokladna" }, new[] { "c3", "overenitransakce", "a;1;1;0100;1;;;;;;;;;;;;;h" }, new[] { "c4", "overenistornotransakce", "a;1" } })
            {
                // Operations of four different kinds must all stop on the missing certificate.
                var vysledek = Spust(adresar, argumenty);
                Assert.Contains("Nenalezen certifikát chybi/klient.pfx !", vysledek.vystup);
                Assert.NotEqual(0, vysledek.kod);
                Assert.False(File.Exists(Path.Combine(adresar, argumenty[0] + ".txt")));
            }
            Directory.Delete(adresar, true);
        }

        [Fact]
        public void GetTransakceLimit()
        {
            Assert.Equal(new[] { "V:000", "P:", "50000", "" }, Vysledek("limit", "gettransakcelimit"));
        }

        [Fact]
        public void GetBankaKodList()
        {
            Assert.Contains("0100", Vysledek("banky", "getbankakodlist")[2].Split(';'));
        }

        [Fact]
        public void PlatbaAStorno()
        {
            string kod = Kod();
            Assert.Matches("^[0-9a-f]{32}$", kod);

            // Cash: 1 % fee 12.35, total 1246.85 rounded up by 0.15.
            string[] overeni = Vysledek("t1", "overenitransakce", kod + ";1234.5;19-123456789;0100;123;;;Za nakup;;;;Jan Novak;;;;;;h");
            Assert.Equal("V:000", overeni[0]);
            Assert.Contains("1234.50", overeni[3]);
            Assert.Equal(new[] { "12.35", "0.15" }, new[] { overeni[4], overeni[5] });

            string[] realizace = Vysledek("t2", "realizacetransakce", kod + ";" + overeni[2]);
            Assert.Equal(new[] { "V:000", "P:" }, new[] { realizace[0], realizace[1] });
            Assert.Contains(overeni[2], realizace[2]);

            string[] storno = Vysledek("t3", "overenistornotransakce", kod + ";" + overeni[2]);
            Assert.Equal("V:000", storno[0]);
            // storno[3] is Cislo_transakce_storno, a new number drawn from the same counter as the
            // transaction numbers.
            Assert.NotEqual(overeni[2], storno[3]);
            Assert.Equal("1234.5", storno[6]);

            // The storno is completed only when the transaction number and the storno number from
            // the previous step are given together.
            string[] realizaceStorna = Vysledek("t4", "realizacestornotransakce", kod + ";" + overeni[2] + ";" + storno[3]);
            Assert.Equal("V:000", realizaceStorna[0]);
            Assert.Contains(storno[3], realizaceStorna[2]);
        }

        [Fact]
        public void ChybyOperaci()
        {
            Assert.Equal("V:002", Vysledek("e1", "overeniom", "99999999;pokladna")[0]);

            string kod = Kod();
            Assert.Equal("V:150", Vysledek("e2", "overenitransakce", kod + ";60000;123456;0100;123;;;;;;;;;;;;;k")[0]);
            Assert.Equal("V:204", Vysledek("e3", "realizacetransakce", kod + ";999999")[0]);
        }
    }
}
