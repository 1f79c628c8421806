namespace BraraLia.UserActionPatterns
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Matches a "posts big blind" action line; group 1 holds the player before the colon and
    /// group 2 the amount.
    /// </summary>
    public class PostBigBlind : Regex
    {
        /// <summary>
        /// Hands the pattern, its options and the runner factory to the base Regex, as a compiled
        /// pattern class does.
        /// </summary>
        public PostBigBlind()
        {
            this.pattern = "(.*):\\sposts\\sbig\\sblind\\s\u20AC?([\\d,.]+)";
            this.roptions = RegexOptions.IgnoreCase;
            this.factory = new PostBigBlindFactory();
            this.capsize = 3;
            this.InitializeReferences();
        }
    }
}
