namespace BraraLia.UserActionPatterns.Tests
{
    using Xunit;

    /// <summary>
    /// Tests the Fold pattern through its public class.
    /// </summary>
    public class FoldTests
    {
        [Fact]
        public void MatchesFoldLineAndCapturesPlayer()
        {
            var match = new Fold().Match("Bob: folds");

            Assert.True(match.Success);
            Assert.Equal("Bob", match.Groups[1].Value);
        }

        /// <summary>
        /// Case, the end of input, the start of the last line and the white-space after the colon.
        /// </summary>
        [Theory]
        [InlineData("BOB: FOLDS", "BOB: FOLDS", "BOB")]
        [InlineData("Bob: folds\n", "Bob: folds", "Bob")]
        [InlineData("Bob: foldsx", null, null)]
        [InlineData("Bob: folds\n\n", null, null)]
        [InlineData("x\nJoe: folds", "Joe: folds", "Joe")]
        [InlineData("Bob:folds", null, null)]
        public void FollowsLineRules(string input, string expected, string player)
        {
            var match = new Fold().Match(input);

            Assert.Equal(expected != null, match.Success);
            if (match.Success)
            {
                Assert.Equal(expected, match.Value);
                Assert.Equal(player, match.Groups[1].Value);
            }
        }
    }
}
