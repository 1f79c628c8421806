namespace BraraLia.UserActionPatterns
{
    /// <summary>
    /// Creates runners for the "folds" action line.
    /// </summary>
    internal class FoldFactory : System.Text.RegularExpressions.RegexRunnerFactory
    {
        /// <summary>
        /// Returns a new runner on every call, so none is shared.
        /// </summary>
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance() => new FoldRunner();
    }
}
