/*
 * Recognises a single folds line by driving RegexRunner's capture and backtracking members by
 * hand. Go takes a greedy run of characters up to the first line feed. It then gives that run back
 * one character at a time until the text after it is a colon, a SpaceClass character and folds,
 * with only the end of input or one last line feed after. The run before the colon becomes group 1
 * and the whole span becomes group 0. FindFirstChar chooses each start position the base class
 * passes to Go, and InitTrackCount sizes the storage Go pushes into.
 */
namespace BraraLia.UserActionPatterns
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Regex runner for a "folds" action line: the line text, a colon, a white-space character
    /// and the word "folds" at the end of the input.
    /// </summary>
    internal class FoldRunner : RegexRunner
    {
        private const string SpaceClass = "\0\0\u0001d";
        private const string NotNewLineClass = "\0\u0003\0\0\n\u000B";

        private const int TrackStop = 0;
        private const int TrackPopStack = 1;
        private const int TrackLine = 2;
        private const int TrackUncapture = 3;

        private enum Step
        {
            Action,
            Backtrack
        }

        protected override void Go()
        {
            string runtext = this.runtext;

            int runtextend = this.runtextend;

            int runtextpos = this.runtextpos;

            int[] runtrack = this.runtrack;

            int runtrackpos = this.runtrackpos;

            int[] runstack = this.runstack;

            int runstackpos = this.runstackpos;

            int loc;

            int limit;

            int temp;

            Step step = Step.Action;

            // These are pushed first so they are popped last: the start position under TrackStop
            // lets an exhausted search restore runtextpos. The two runstack copies of the start
            // are group 0's start (deeper) and group 1's start (top), each paired with a
            // TrackPopStack so backtracking discards it.
            runtrack[--runtrackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackStop;
            runstack[--runstackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackPopStack;
            runstack[--runstackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackPopStack;

            // Greedy run of any characters up to the end of the line.
            limit = runtextend - runtextpos;
            // When the loop ends, limit - temp is the number of characters taken: for "ab\nc" from
            // 0, limit is 4, temp stops at 2, two characters are taken and runtextpos rests on the
            // line feed.
            temp = limit + 1;
            while (--temp > 0)
            {
                if (char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture) == '\n')
                {
                    runtextpos--;
                    break;
                }
            }

            // An empty run has nothing to give back, so it pushes no entry; otherwise the entry
            // stores how many more characters may be released and the position one short of the
            // run's end. For "ab\nc" that is 1 and 1, so retries try position 1 and then 0.
            if (limit > temp)
            {
                runtrack[--runtrackpos] = (limit - temp) - 1;
                runtrack[--runtrackpos] = runtextpos - 1;
                runtrack[--runtrackpos] = TrackLine;
            }

            // Trace for "Bob: folds": the run ends at 10, and Action fails at 10 and at 9 down to
            // 4. At 3 it finds the colon, then, if the character at 4 is in SpaceClass, folds at 5
            // to 9, giving group 1 "Bob" and group 0 from 0 to 10.
            while (true)
            {
                switch (step)
                {
                    case Step.Action:
                        loc = runstack[runstackpos++];
                        this.Capture(1, loc, runtextpos);
                        runtrack[--runtrackpos] = loc;
                        runtrack[--runtrackpos] = TrackUncapture;

                        // Each length test guards the indexes after it, and the ++ inside the
                        // tests move runtextpos only while characters still match; letters are
                        // lowered with the current culture before comparing.
                        if (runtextpos >= runtextend || char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture) != ':' || runtextpos >= runtextend || !RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), SpaceClass) || 5 > runtextend - runtextpos || char.ToLower(runtext[runtextpos], CultureInfo.CurrentCulture) != 'f' || char.ToLower(runtext[runtextpos + 1], CultureInfo.CurrentCulture) != 'o' || char.ToLower(runtext[runtextpos + 2], CultureInfo.CurrentCulture) != 'l' || char.ToLower(runtext[runtextpos + 3], CultureInfo.CurrentCulture) != 'd' || char.ToLower(runtext[runtextpos + 4], CultureInfo.CurrentCulture) != 's')
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        // For "Bob: folds\n", runtextpos is now 10 and runtextend 11, so the end
                        // test below passes and group 0 stops before the line feed.
                        runtextpos += 5;

                        // End of input, or only a final line feed left.
                        if (runtextpos < runtextend - 1 || (runtextpos < runtextend && runtext[runtextpos] != '\n'))
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        // This pops the deeper runstack entry pushed before the greedy run, so
                        // group 0 spans from the attempt's start to the end of folds.
                        loc = runstack[runstackpos++];
                        this.Capture(0, loc, runtextpos);
                        runtrack[--runtrackpos] = loc;
                        runtrack[--runtrackpos] = TrackUncapture;

                        this.runtextpos = runtextpos;
                        return;

                    case Step.Backtrack:
                        // EnsureStorage may replace runtrack or runstack and move their positions,
                        // so the locals are saved before it and reloaded after; otherwise later
                        // pushes would go to stale arrays.
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            case TrackPopStack:
                                runstackpos++;
                                break;

                            case TrackLine:
                                runtextpos = runtrack[runtrackpos++];
                                temp = runtrack[runtrackpos++];
                                if (temp > 0)
                                {
                                    runtrack[--runtrackpos] = temp - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = TrackLine;
                                }

                                step = Step.Action;
                                break;

                            case TrackUncapture:
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;

                            default:
                                // TrackStop is the bottom entry, so reaching it means every retry
                                // failed: the start position comes back and Go returns without
                                // capturing group 0.
                                runtextpos = runtrack[runtrackpos++];
                                this.runtextpos = runtextpos;
                                return;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Moves runtextpos to the first character in the NotNewLineClass set and returns true, or
        /// leaves it at runtextend and returns false when no such character remains; an empty span
        /// returns false without moving.
        /// </summary>
        protected override bool FindFirstChar()
        {
            string runtext = this.runtext;
            int runtextpos = this.runtextpos;
            int tempSpan = this.runtextend - runtextpos;

            if (tempSpan <= 0)
            {
                return false;
            }

            while (true)
            {
                --tempSpan;
                if (RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), NotNewLineClass))
                {
                    this.runtextpos = runtextpos - 1;
                    return true;
                }

                if (tempSpan <= 0)
                {
                    this.runtextpos = runtextpos;
                    return false;
                }
            }
        }

        protected override void InitTrackCount()
        {
            this.runtrackcount = 6;
        }
    }
}
