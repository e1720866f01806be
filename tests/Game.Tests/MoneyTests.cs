using Xunit;

namespace Game.Tests
{
    /// <summary>J2: the money arithmetic and the formats the counters show.</summary>
    public class MoneyTests
    {
        [Fact]
        public void SumsCarryAcrossLimbsAndDifferencesClampAtZero()
        {
            CoinsCurrrency sum = new CoinsCurrrency(999999999) + new CoinsCurrrency(1);
            Assert.Equal("1000000000", sum.GetText());
            Assert.Equal("999999999", (sum - new CoinsCurrrency(1)).GetText());
            Assert.Equal("0", (new CoinsCurrrency(5) - new CoinsCurrrency(7)).GetText());
        }

        [Fact]
        public void ProductsCarryFractionsIntoTheLimbBelow()
        {
            Assert.Equal("1500000000", (new CoinsCurrrency("1000000000") * 1.5f).GetText());
            Assert.Equal("6", (new CoinsCurrrency(5) * 1.1f).GetText());
        }

        [Fact]
        public void ComparisonsGoByLimbsThenTopDown()
        {
            Assert.True(new CoinsCurrrency("1000000000") > new CoinsCurrrency(999999999));
            Assert.True(new CoinsCurrrency(20) <= new CoinsCurrrency(20));
            Assert.False(new CoinsCurrrency(19) >= new CoinsCurrrency(20));
        }

        [Fact]
        public void FormattingKeepsTwoOrOneDecimalsAndTheSuffix()
        {
            Assert.Equal("1.23K", new CoinsCurrrency(1234).GetFormatted());
            Assert.Equal("12.3M", new CoinsCurrrency(12345678).GetFormatted());
            Assert.Equal("123B", new CoinsCurrrency("123456789012").GetFormatted());
            Assert.Equal("5AA", new CoinsCurrrency("5000000000000000").GetFormatted());
            Assert.Equal("1.23M", GameManager.NumberFormat("1234567"));
            Assert.Equal("5K", GameManager.NumberFormat("5000"));
        }

        [Fact]
        public void LabelsParseBackToTheirNumberAndSuffix()
        {
            Assert.Equal(12.3f, GameManager.GetFourNumber("12.345K"));
            Assert.Equal("M", GameManager.GetCurrency("1.23M"));
            Assert.Equal(1, GameManager.ParseNumberFromFormat("1.23M"));
        }
    }
}
