/*
 * Checks CoinsCurrrency, the game's big-number money, first through the HUD coin counter and then
 * through its operators and the GameManager format helpers. The expected values pin down the
 * rules: limbs of nine decimal digits with carry, differences clamped at zero, and K, M, B and AA
 * suffixes shown with three significant digits.
 */
using Combo;
using Xunit;

namespace Game.Tests
{
    /// <summary>The coin counter through the game, then the money arithmetic and formats.</summary>
    public class MoneyTests
    {
        [Fact]
        public void TheCoinCounterMovesTowardTheNewValueAndSettlesOnItsFormat()
        {
            Host host = Play.Level();
            FightManager.Instance.DropCoins(new CoinsCurrrency(250));
            Play.Run(host, "wait 0.5");
            // Half a second at 250 a second is about 125, hence the range 100 to 150.
            Assert.InRange(int.Parse(host.Text("GUI/Coins")), 100, 150); // 250 a second
            Play.Run(host, "wait 0.6");
            Assert.Equal("250", host.Text("GUI/Coins"));
            // 250 plus 1234317 makes the exact balance 1234567, while the counter shows it as
            // 1.23M.
            FightManager.Instance.DropCoins(new CoinsCurrrency(1234317));
            Play.Run(host, "wait 1.1");
            Assert.Equal("1.23M", host.Text("GUI/Coins"));
            Assert.Equal("1234567", GameManager.Instance.currentCoins.GetText());
        }

        [Fact]
        public void SumsDifferencesProductsComparisonsAndFormatsFollowTheMoneyRules()
        {
            CoinsCurrrency sum = new CoinsCurrrency(999999999) + new CoinsCurrrency(1);
            Assert.Equal("1000000000", sum.GetText()); // carried into the next limb
            Assert.Equal("999999999", (sum - new CoinsCurrrency(1)).GetText());
            Assert.Equal("0", (new CoinsCurrrency(5) - new CoinsCurrrency(7)).GetText()); // clamped at zero
            Assert.Equal("1500000000", (new CoinsCurrrency("1000000000") * 1.5f).GetText()); // fraction into the limb below
            // 5 × 1.1 = 5.5 comes out as 6.
            Assert.Equal("6", (new CoinsCurrrency(5) * 1.1f).GetText());
            Assert.Equal(2e8f, new CoinsCurrrency("1000000000000000000") / new CoinsCurrrency("5000000000")); // a divisor of fewer limbs
            Assert.True(new CoinsCurrrency("1000000000") > new CoinsCurrrency(999999999));
            Assert.True(new CoinsCurrrency(20) <= new CoinsCurrrency(20));
            Assert.False(new CoinsCurrrency(19) >= new CoinsCurrrency(20));

            Assert.Equal("1.23K", new CoinsCurrrency(1234).GetFormatted());
            Assert.Equal("12.3M", new CoinsCurrrency(12345678).GetFormatted());
            Assert.Equal("123B", new CoinsCurrrency("123456789012").GetFormatted());
            // 5e15 is shown with the AA suffix, 5 followed by fifteen zeros.
            Assert.Equal("5AA", new CoinsCurrrency("5000000000000000").GetFormatted());
            Assert.Equal("5K", GameManager.NumberFormat("5000"));
            Assert.Equal("1.05K", GameManager.NumberFormat("1050")); // the decimals keep their leading zero
            // 12.345K keeps only 12.3 as a number.
            Assert.Equal(12.3f, GameManager.GetFourNumber("12.345K"));
            Assert.Equal("M", GameManager.GetCurrency("1.23M"));
            // Only the 1 before the point comes back.
            Assert.Equal(1, GameManager.ParseNumberFromFormat("1.23M"));
        }
    }
}
