/*
 * Checks that each blind pattern captures the player in group 1 and the amount in group 2, and
 * rejects lines it must not match. Most tests route through AssertCaptures, which runs one match
 * and compares both groups.
 */
namespace BraraLia.UserActionPatterns.Tests
{
    using System.Text.RegularExpressions;
    using Xunit;

    /// <summary>
    /// Tests the blind-posting patterns through their public classes.
    /// </summary>
    public class BlindTests
    {
        [Fact]
        public void PostSmallBlindCapturesPlayerAndAmount()
        {
            AssertCaptures(new PostSmallBlind(), "Ann: posts small blind €0.02", "Ann", "0.02");
        }

        [Fact]
        public void PostBigBlindCapturesPlayerAndAmount()
        {
            AssertCaptures(new PostBigBlind(), "Ann: posts big blind €0.05", "Ann", "0.05");
        }

        [Fact]
        public void PostBigAndSmallBlindCapturesPlayerAndAmount()
        {
            AssertCaptures(new PostBigAndSmallBlind(), "Ann: posts small blind + big blind €0.07", "Ann", "0.07");
        }

        /// <summary>
        /// The euro sign is optional and the amount stops at the first character that is not a
        /// digit, comma or dot.
        /// </summary>
        [Theory]
        [InlineData("Ann: posts big blind 0.05", "0.05")]
        [InlineData("Ann: posts big blind €1,000.50 extra", "1,000.50")]
        public void ReadsAmount(string input, string amount)
        {
            // The amount pattern has no end anchor, so " extra" may follow; capture stops at the
            // space.
            AssertCaptures(new PostBigBlind(), input, "Ann", amount);
        }

        [Fact]
        public void NeedsAmount()
        {
            // "[\d,.]+" needs at least one digit, comma or dot after the optional euro sign.
            Assert.False(new PostSmallBlind().Match("Ann: posts small blind €").Success);
        }

        [Fact]
        public void SmallAndBigBlindLineIsNoSingleBlind()
        {
            const string Line = "Ann: posts small blind + big blind €0.07";

            // After "small blind " comes "+", neither a euro sign nor a digit.
            Assert.False(new PostSmallBlind().Match(Line).Success);
            // Here "posts big" never matches, because the line reads "posts small".
            Assert.False(new PostBigBlind().Match(Line).Success);
        }

        private static void AssertCaptures(Regex regex, string input, string player, string amount)
        {
            var match = regex.Match(input);

            Assert.True(match.Success);
            Assert.Equal(player, match.Groups[1].Value);
            Assert.Equal(amount, match.Groups[2].Value);
        }
    }
}
