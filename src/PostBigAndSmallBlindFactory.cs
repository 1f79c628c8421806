namespace BraraLia.UserActionPatterns
{
    /// <summary>
    /// Creates runners for the "posts small blind + big blind" action line.
    /// </summary>
    internal class PostBigAndSmallBlindFactory : System.Text.RegularExpressions.RegexRunnerFactory
    {
        /// <summary>
        /// Returns a new runner on every call, so no match state is shared between runners.
        /// </summary>
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance() => new PostBigAndSmallBlindRunner();
    }
}
