namespace BraraLia.UserActionPatterns.Example
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Reads hand-history lines from standard input and prints each action line that a pattern
    /// matches, with the pattern's name, the player and the amount where there is one.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Regex[] patterns = { new Fold(), new PostSmallBlind(), new PostBigBlind(), new PostBigAndSmallBlind() };
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                foreach (var pattern in patterns)
                {
                    var match = pattern.Match(line);
                    if (match.Success)
                    {
                        Console.WriteLine($"{pattern.GetType().Name} {match.Groups[1].Value} {match.Groups[2].Value}".TrimEnd());
                    }
                }
            }
        }
    }
}
