namespace BraraLia.UserActionPatterns
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Matches a "posts small blind" action line; group 1 holds the player before the colon and
    /// group 2 the amount.
    /// </summary>
    public class PostSmallBlind : Regex
    {
        /// <summary>
        /// Hands the pattern, its options and the runner factory to the base Regex, as a compiled
        /// pattern class does.
        /// </summary>
        public PostSmallBlind()
        {
            this.pattern = "(.*):\\sposts\\ssmall\\sblind\\s\u20AC?([\\d,.]+)";
            this.roptions = RegexOptions.IgnoreCase;
            this.factory = new PostSmallBlindFactory();
            this.capsize = 3;
            this.InitializeReferences();
        }
    }
}
