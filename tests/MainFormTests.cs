/*
 * Drives MainForm end to end through the quote component's feed file. Each test writes feed lines
 * to a temporary file, sets QUOTE_FEED to it and shows the form, then enters a symbol and clicks
 * buttons. Feed lines before "live" form the starting state that the form reads when it
 * subscribes. Later lines are played one step every 500 ms after the first subscription, and a
 * line starting with "+" joins the step before it. The events arrive on the UI thread, so the
 * tests pump messages until the log shows an expected text, then compare the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TickSample.Tests
{
    /// <summary>
    /// Drives MainForm as the program joins it: QUOTE_FEED points the quote component at a feed of
    /// the test's own, and showing the form runs its Load.
    /// </summary>
    public class MainFormTests
    {
        private static MainForm Open(params string[] feed)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, feed);
            // The quote component reads this variable when it is constructed, so it has to be set
            // before the form is created.
            Environment.SetEnvironmentVariable("QUOTE_FEED", path);
            var form = new MainForm();
            form.Show();
            return form;
        }

        private static void Click(MainForm form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        private static void Subscribe(MainForm form, string symbolID)
        {
            form.Controls["txtSymbolID"].Text = symbolID;
            // The first subscription is what starts the timer that plays the live part of the
            // feed.
            Click(form, "btnUpdate");
        }

        /// <summary>
        /// Pumps messages until done answers true or 20 seconds pass.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            // The loop gives up after 20 seconds without throwing, which leaves the caller's
            // assertion to report the failure.
            for (DateTime until = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < until; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Pumps messages until the log holds the text, and returns the log without its time
        /// prefixes.
        /// </summary>
        private static string WaitForLog(MainForm form, string text)
        {
            Control log = form.Controls["txtLog"];
            Pump(() => log.Text.Contains(text));
            // Only "[hh:mm:ss] " prefixes match the pattern, so tick indices such as "[11]" are
            // kept.
            return Regex.Replace(log.Text, @"\[\d\d:\d\d:\d\d\] ", "");
        }

        private static string Levels(MainForm form)
        {
            // Bids 1 to 5 come first, then asks 1 to 5. An empty label leaves nothing between two
            // bars, so a cleared book reads as nine bars.
            return string.Join("|", new[] { "Bid", "Ask" }.SelectMany(side => Enumerable.Range(1, 5).Select(i => form.Controls["labBest" + side + i].Text)));
        }

        [Fact]
        public void UpdateShowsFiveLevelsAndLastTenTicks()
        {
            // Tick i has time 93000+i, price 1000+i and volume i, so its running total is
            // i(i+1)/2. With 2 decimal places, price 1012 reads as 10.12. Zeros in the book come
            // out as empty labels.
            var feed = new[] { "dp A.1 2", "book A.1 1005 1000 995 0 0 1010 1015 1020 1025 0" }
                .Concat(Enumerable.Range(1, 12).Select(i => string.Format("tick A.1 {0} {1} {2} 1000 1010 {0}", i, 93000 + i, 1000 + i)));
            MainForm form = Open(feed.ToArray());
            // The padded ID still reaches A.1's twelve ticks, so the test depends on the form
            // trimming it. Only ticks 3 to 12 are expected, and they are logged as [2] to [11].
            Subscribe(form, " A.1 ");

            string expected = "Read ticks: count=12\r\n" + string.Concat(Enumerable.Range(3, 10)
                .Select(i => string.Format("[{0}] Time=0930{1:D2} P={2} V={1} TV={3}\r\n", i - 1, i, (1000 + i) / 100.0, i * (i + 1) / 2)));
            Assert.Equal(expected, WaitForLog(form, "[11]"));
            Assert.Equal("10.05|10|9.95|||10.1|10.15|10.2|10.25|", Levels(form));
            form.Close();
        }

        [Fact]
        public void LiveFeedAddsRevisesJumpsResetsAndSunrises()
        {
            // Repeating tick 4 revises it rather than adding one. Ticks 6, 7 and 8 are one step,
            // giving a list event with Start=6 and Count=8-6+1=3. Tick B.1 raises nothing because
            // B.1 is not subscribed. Tick 3 drops ticks 3 to 8, and its total becomes 6+4=10.
            MainForm form = Open(
                "dp A.1 1", "dp B.1 1", "book A.1 100 99 98 97 96 101 102 103 104 105",
                "tick A.1 1 90000 100 100 101 5", "tick A.1 2 90001 101 100 101 1", "tick A.1 3 90002 100 100 101 2",
                "live",
                "tick A.1 4 90003 101 100 101 3",
                "tick A.1 4 90003 102 101 102 3",
                "tick A.1 5 90004 103 102 103 1",
                "tick A.1 6 90005 104 103 104 1", "+tick A.1 7 90006 105 104 105 2", "+ tick A.1 8 90007 104 103 104 1",
                "book A.1 104 103 0 0 0 105 106 107 108 109",
                "status 0",
                "tick B.1 1 90008 50 49 50 9",
                "tick A.1 3 90002 99 99 100 4",
                "sunrise A.1",
                "tick A.1 1 84500 110 109 110 7");
            Subscribe(form, "A.1");

            string start = "Read ticks: count=3\r\n[0] Time=090000 P=10 V=5 TV=5\r\n[1] Time=090001 P=10.1 V=1 TV=6\r\n[2] Time=090002 P=10 V=2 TV=8\r\n";
            Assert.Equal(start
                + "AddTick [3] Time=090003 P=10.1 V=3 TV=11\r\n"
                + "AddTick [3] Time=090003 P=10.2 V=3 TV=11\r\n"
                + "AddTick [4] Time=090004 P=10.3 V=1 TV=12\r\n"
                + "SystemTickList change: ID=A.1, Start=6, Count=3\r\n"
                + "[5] Time=090005 P=10.4 V=1 TV=13\r\n[6] Time=090006 P=10.5 V=2 TV=15\r\n[7] Time=090007 P=10.4 V=1 TV=16\r\n"
                + "Jump Ticks: Mine=[5] New=[8]\r\n"
                + "AddTick [5] Time=090005 P=10.4 V=1 TV=13\r\nAddTick [6] Time=090006 P=10.5 V=2 TV=15\r\nAddTick [7] Time=090007 P=10.4 V=1 TV=16\r\n"
                + "SystemStatus change: CurrentStatus=False\r\n", WaitForLog(form, "CurrentStatus=False"));
            Assert.Equal("10.4|10.3||||10.5|10.6|10.7|10.8|10.9", Levels(form));

            string reset = WaitForLog(form, "[2] Time=090002 P=9.9");
            Assert.EndsWith("CurrentStatus=False\r\nResetTicks\r\nRead ticks: count=3\r\n[0] Time=090000 P=10 V=5 TV=5\r\n[1] Time=090001 P=10.1 V=1 TV=6\r\n[2] Time=090002 P=9.9 V=4 TV=10\r\n", reset);

            // The sunrise clears the book and the ticks, so the next tick 1 starts its total
            // afresh at 7.
            Assert.Equal("Symbol Sunrise\r\nRead ticks: count=0\r\nAddTick [0] Time=084500 P=11 V=7 TV=7\r\n", WaitForLog(form, "AddTick [0]"));
            Assert.Equal("|||||||||", Levels(form));
            form.Close();
        }

        [Fact]
        public void RemoveStopsTheSymbolsTicks()
        {
            // Tick 2 arrives after the removal and is not logged. The status line is still logged,
            // because status events do not depend on any subscription.
            MainForm form = Open("dp A.1 0", "live", "tick A.1 1 90000 100 99 100 1", "tick A.1 2 90001 101 100 101 1", "status 1");
            Subscribe(form, "A.1");
            WaitForLog(form, "AddTick [0]");
            Click(form, "btnRemove");

            Assert.Equal("Read ticks: count=0\r\nAddTick [0] Time=090000 P=100 V=1 TV=1\r\nSystemStatus change: CurrentStatus=True\r\n", WaitForLog(form, "CurrentStatus=True"));
            form.Close();
        }

        [Fact]
        public void ClearLogEmptiesTheLog()
        {
            // With no "live" line there is no timer, so the tick is read only when the symbol is
            // subscribed.
            MainForm form = Open("dp A.1 0", "tick A.1 1 90000 100 99 100 1");
            Subscribe(form, "A.1");
            WaitForLog(form, "[0]");
            Click(form, "btnClearLog");

            Control log = form.Controls["txtLog"];
            Pump(() => log.Text == "");
            Assert.Equal("", log.Text);
            form.Close();
        }
    }
}
