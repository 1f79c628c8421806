namespace BraraLia.UserActionPatterns
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Matches a "folds" action line; group 1 holds the player before the colon.
    /// </summary>
    public class Fold : Regex
    {
        /// <summary>
        /// Hands the pattern, its options and the runner factory to the base Regex, as a compiled
        /// pattern class does.
        /// </summary>
        public Fold()
        {
            this.pattern = "(.*):\\sfolds$";
            this.roptions = RegexOptions.IgnoreCase;
            this.factory = new FoldFactory();
            this.capsize = 2;
            this.InitializeReferences();
        }
    }
}
