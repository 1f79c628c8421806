namespace BraraLia.UserActionPatterns
{
    /// <summary>
    /// Creates runners for the "posts small blind" action line.
    /// </summary>
    internal class PostSmallBlindFactory : System.Text.RegularExpressions.RegexRunnerFactory
    {
        /// <summary>
        /// Returns a new runner on every call, so no match state is shared between runners.
        /// </summary>
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance() => new PostSmallBlindRunner();
    }
}
