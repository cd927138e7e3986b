/*
 * Tests Servis directly, without starting any process. TextChyby must give an empty text for 0 and
 * a fallback text for unknown codes. The two KontrolaVyplneni methods must accept only inputs
 * where the required entries, up to the given count, are present and non-empty.
 */
using Xunit;


namespace ObvoNia.Tests
{
    public class ServisTests
    {
        [Fact]
        public void TextChyby()
        {
            Assert.Equal(string.Empty, Servis.TextChyby(000));
            Assert.Equal("Cislo_CSOB nenalezeno v systému", Servis.TextChyby(002));
            // 101 to 401 share one text.
            Assert.Equal("Není vyplněno povinné pole - Castka_transakce", Servis.TextChyby(101));
            Assert.Equal(Servis.TextChyby(101), Servis.TextChyby(401));
            Assert.Equal("Neznámé číslo chyby", Servis.TextChyby(999));
        }

        [Fact]
        public void KontrolaVyplneni()
        {
            Assert.True(Servis.KontrolaVyplneni(new[] { "a", "b" }, 2));
            Assert.False(Servis.KontrolaVyplneni(new[] { "a", "b" }, 3));
            // An empty middle entry fails even though the count matches.
            Assert.False(Servis.KontrolaVyplneni("a;;b".Split(';'), 3));
        }

        [Fact]
        public void KontrolaVyplneniPredOverenimTransakce()
        {
            // Splitting on semicolons gives eighteen entries, with only indexes 0 to 4 and 17
            // filled.
            string[] hodnoty = "k;100;123;0100;1;;;;;;;;;;;;;h".Split(';');

            // 5 to 16 may be empty; 0 to 4 and 17 may not.
            Assert.True(Servis.KontrolaVyplneniPredOverenimTransakce(hodnoty, 18));
            // A count one short of the number of entries makes the check fail.
            Assert.False(Servis.KontrolaVyplneniPredOverenimTransakce(hodnoty, 17));

            hodnoty[17] = string.Empty;
            Assert.False(Servis.KontrolaVyplneniPredOverenimTransakce(hodnoty, 18));
        }
    }
}
