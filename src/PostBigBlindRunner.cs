/*
 * Recognises a posts big blind line and captures its amount by calling RegexRunner's capture and
 * backtracking members directly. Go stretches a greedy run to the first line feed, then shortens
 * it until a colon, posts, big and blind follow. Each word comes after a SpaceClass character,
 * with one more such character after blind. An optional euro sign and a run of AmountClass
 * characters come next. Group 1 is the text before the colon, group 2 the amount, and group 0
 * everything from the start to the amount's end; text after the amount is not examined.
 */
namespace BraraLia.UserActionPatterns
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Regex runner for a "posts big blind" action line: the line text, a colon and the action words,
    /// followed by an optional euro sign and an amount made of digits, commas and dots.
    /// </summary>
    internal class PostBigBlindRunner : RegexRunner
    {
        private const string SpaceClass = "\0\0\u0001d";
        private const string AmountClass = "\0\u0004\u0001,-./\t";
        private const string NotNewLineClass = "\0\u0003\0\0\n\u000B";

        /// <summary>
        /// Backtrack reads these codes from runtrack, each above its operands; the value 0,
        /// TrackStop, is handled by the default case.
        /// </summary>
        private const int TrackStop = 0;
        private const int TrackPopStack = 1;
        private const int TrackLine = 2;
        private const int TrackUncapture = 3;
        private const int TrackCurrency = 4;
        private const int TrackAmount = 5;

        /// <summary>
        /// Go runs as a loop over these states; each non-Backtrack state sets the next one, and a
        /// failure anywhere switches to Backtrack.
        /// </summary>
        private enum Step
        {
            Action,
            Amount,
            Complete,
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

            // These first pushes form the bottom of both stacks: the start position under
            // TrackStop for the final restore, and two start copies on runstack, group 0's
            // underneath and group 1's on top, each undone by its TrackPopStack.
            runtrack[--runtrackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackStop;
            runstack[--runstackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackPopStack;
            runstack[--runstackpos] = runtextpos;
            runtrack[--runtrackpos] = TrackPopStack;

            // Greedy run of any characters up to the end of the line.
            limit = runtextend - runtextpos;
            // Counting down from limit + 1 lets limit - temp give the number of characters taken;
            // hitting a line feed steps runtextpos back onto it.
            temp = limit + 1;
            while (--temp > 0)
            {
                if (char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture) == '\n')
                {
                    runtextpos--;
                    break;
                }
            }

            // Trace for "Ann: posts big blind €5": the run takes all 23 characters, so the entry
            // holds 22 and position 22, letting retries work back to position 0.
            if (limit > temp)
            {
                runtrack[--runtrackpos] = (limit - temp) - 1;
                runtrack[--runtrackpos] = runtextpos - 1;
                runtrack[--runtrackpos] = TrackLine;
            }

            while (true)
            {
                switch (step)
                {
                    case Step.Action:
                        // Group 1 ends wherever the current retry stands: in the trace it is
                        // captured as 0 to 23, then 0 to 22, and so on down to position 3.
                        loc = runstack[runstackpos++];
                        this.Capture(1, loc, runtextpos);
                        runtrack[--runtrackpos] = loc;
                        runtrack[--runtrackpos] = TrackUncapture;

                        // Continuing the trace at 3: the colon, the character at 4, then posts at
                        // 5 to 9; runtextpos is 5 when the five-letter test runs and 10 after the
                        // += below.
                        if (runtextpos >= runtextend || char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture) != ':' || runtextpos >= runtextend || !RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), SpaceClass) || 5 > runtextend - runtextpos || char.ToLower(runtext[runtextpos], CultureInfo.CurrentCulture) != 'p' || char.ToLower(runtext[runtextpos + 1], CultureInfo.CurrentCulture) != 'o' || char.ToLower(runtext[runtextpos + 2], CultureInfo.CurrentCulture) != 's' || char.ToLower(runtext[runtextpos + 3], CultureInfo.CurrentCulture) != 't' || char.ToLower(runtext[runtextpos + 4], CultureInfo.CurrentCulture) != 's')
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        runtextpos += 5;

                        // The length test comes before the indexes it guards, so a line cut short
                        // after posts fails here without reading past runtextend.
                        if (runtextpos >= runtextend || !RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), SpaceClass) || 3 > runtextend - runtextpos || char.ToLower(runtext[runtextpos], CultureInfo.CurrentCulture) != 'b' || char.ToLower(runtext[runtextpos + 1], CultureInfo.CurrentCulture) != 'i' || char.ToLower(runtext[runtextpos + 2], CultureInfo.CurrentCulture) != 'g')
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        runtextpos += 3;

                        if (runtextpos >= runtextend || !RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), SpaceClass) || 5 > runtextend - runtextpos || char.ToLower(runtext[runtextpos], CultureInfo.CurrentCulture) != 'b' || char.ToLower(runtext[runtextpos + 1], CultureInfo.CurrentCulture) != 'l' || char.ToLower(runtext[runtextpos + 2], CultureInfo.CurrentCulture) != 'i' || char.ToLower(runtext[runtextpos + 3], CultureInfo.CurrentCulture) != 'n' || char.ToLower(runtext[runtextpos + 4], CultureInfo.CurrentCulture) != 'd')
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        runtextpos += 5;

                        // In the trace big ends at 14 and blind at 20; this test consumes the
                        // character at 20, leaving runtextpos 21 on the euro sign.
                        if (runtextpos >= runtextend || !RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), SpaceClass))
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        // Optional euro sign.
                        limit = runtextend - runtextpos;
                        // Caps the euro sign at one: limit is 1 if any input remains, otherwise 0
                        // and the loop below does nothing.
                        if (limit >= 1)
                        {
                            limit = 1;
                        }

                        temp = limit + 1;
                        while (--temp > 0)
                        {
                            if (char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture) != '\u20AC')
                            {
                                runtextpos--;
                                break;
                            }
                        }

                        // In the trace the sign at 21 is taken, so the entry holds 0 and 21; a
                        // retry would rescan the amount from the sign itself.
                        if (limit > temp)
                        {
                            runtrack[--runtrackpos] = (limit - temp) - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = TrackCurrency;
                        }

                        step = Step.Amount;
                        break;

                    case Step.Amount:
                        // Records group 2's start, 22 in the trace, on runstack.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = TrackPopStack;
                        if (1 > runtextend - runtextpos)
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        runtextpos += 1;
                        // The first amount character is tested apart from the loop, so at least
                        // one is required.
                        if (!RegexRunner.CharInClass(char.ToLower(runtext[runtextpos - 1], CultureInfo.CurrentCulture), AmountClass))
                        {
                            step = Step.Backtrack;
                            break;
                        }

                        limit = runtextend - runtextpos;
                        temp = limit + 1;
                        while (--temp > 0)
                        {
                            if (!RegexRunner.CharInClass(char.ToLower(runtext[runtextpos++], CultureInfo.CurrentCulture), AmountClass))
                            {
                                runtextpos--;
                                break;
                            }
                        }

                        // The entry lets a retry shorten the amount one character at a time, down
                        // to the single required one.
                        if (limit > temp)
                        {
                            runtrack[--runtrackpos] = (limit - temp) - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = TrackAmount;
                        }

                        step = Step.Complete;
                        break;

                    case Step.Complete:
                        // Pops group 2's start and then group 0's; in the trace, if the 5
                        // qualifies, group 2 runs 22 to 23 and group 0 runs 0 to 23.
                        loc = runstack[runstackpos++];
                        this.Capture(2, loc, runtextpos);
                        runtrack[--runtrackpos] = loc;
                        runtrack[--runtrackpos] = TrackUncapture;

                        loc = runstack[runstackpos++];
                        this.Capture(0, loc, runtextpos);
                        runtrack[--runtrackpos] = loc;
                        runtrack[--runtrackpos] = TrackUncapture;

                        // Publishes where the match ended; no end test follows, so any text after
                        // the amount is left unmatched.
                        this.runtextpos = runtextpos;
                        return;

                    case Step.Backtrack:
                        // Locals must be saved before EnsureStorage and reloaded after it, because
                        // it can swap in larger arrays and move the positions with them.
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
                                // Shortens the greedy run by one character per visit and resumes
                                // Action, which captures group 1 again at the new end.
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
                                // The saved start goes back on runstack for the retried step, and
                                // the latest capture is undone.
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;

                            case TrackCurrency:
                                // Gives up the euro sign and resumes Amount at its position, so
                                // the sign itself then has to pass the AmountClass test.
                                runtextpos = runtrack[runtrackpos++];
                                temp = runtrack[runtrackpos++];
                                if (temp > 0)
                                {
                                    runtrack[--runtrackpos] = temp - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = TrackCurrency;
                                }

                                step = Step.Amount;
                                break;

                            case TrackAmount:
                                // Releases one amount character and resumes at Complete.
                                runtextpos = runtrack[runtrackpos++];
                                temp = runtrack[runtrackpos++];
                                if (temp > 0)
                                {
                                    runtrack[--runtrackpos] = temp - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = TrackAmount;
                                }

                                step = Step.Complete;
                                break;

                            default:
                                // Every entry above TrackStop is gone: runtextpos returns to the
                                // attempt's start and Go returns with no group 0 capture.
                                runtextpos = runtrack[runtrackpos++];
                                this.runtextpos = runtextpos;
                                return;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Finds the next start: runtextpos moves to the first character in NotNewLineClass and the
        /// result is true, or it moves to runtextend and the result is false; an empty span gives
        /// false without moving.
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
            // Base count the RegexRunner uses to size runtrack and runstack for Go.
            this.runtrackcount = 10;
        }
    }
}
