// STAND-IN: the quote component is a COM component that talks to a broker's quote server, and
// neither is on these machines. This class takes its place: it plays the feed file that the
// environment variable QUOTE_FEED names (its format is in README.md), with only the members that
// MainForm calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace JDESUNAPQuoteOBJLib
{
    public delegate void SystemStatusHandler(bool bOn);
    public delegate void SymbolQuoteHandler(string SymbolID, object val);
    public delegate void SymbolTickListHandler(string SymbolID, int lStartIdx, int lTotalCount);

    public class ApplicationJDESUNAPQuote
    {
        public event SystemStatusHandler OnSystemStatus;
        public event SymbolQuoteHandler OnSymbolRefresh;
        public event SymbolQuoteHandler OnSymbolTick;
        public event SymbolQuoteHandler OnSymbolSunrise;
        public event SymbolTickListHandler OnSymbolTickList;

        /// <summary>
        /// One symbol's state: its decimal places, its book (five bids, then five asks) and its
        /// ticks, position i holding tick i + 1 as a GetTick row.
        /// </summary>
        private class Symbol
        {
            public int Dp;
            public int[] Book = new int[10];
            public List<int[]> Ticks = new List<int[]>();
        }

        /// <summary>
        /// Number of fields of each record, its name included.
        /// </summary>
        private static readonly Dictionary<string, int> s_fields = new Dictionary<string, int>
        {
            { "dp", 3 }, { "book", 12 }, { "tick", 8 }, { "status", 2 }, { "sunrise", 2 }
        };

        private Dictionary<string, Symbol> m_symbols = new Dictionary<string, Symbol>();
        private HashSet<string> m_added = new HashSet<string>();
        private List<List<string[]>> m_steps = new List<List<string[]>>();
        private int m_step = 0;
        private Timer m_timer = null;

        public ApplicationJDESUNAPQuote()
        {
            string path = Environment.GetEnvironmentVariable("QUOTE_FEED");
            if (string.IsNullOrEmpty(path)) return;

            // Every line is also applied to a state of its own, so that a bad line of the live
            // part stops the creation as well.
            var check = new Dictionary<string, Symbol>();
            bool live = false;
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                int hash = lines[i].IndexOf('#');
                string line = (hash < 0 ? lines[i] : lines[i].Substring(0, hash)).Trim();
                if (line == "") continue;
                try
                {
                    string[] f = line.TrimStart('+').Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (!live && f.Length == 1 && f[0] == "live")
                    {
                        live = true;
                        continue;
                    }
                    Apply(check, f);
                    if (!live)
                        Apply(m_symbols, f);
                    else if (line[0] == '+' && m_steps.Count > 0)
                        m_steps[m_steps.Count - 1].Add(f);
                    else
                        m_steps.Add(new List<string[]> { f });
                }
                catch (Exception ex)
                {
                    throw new FormatException(string.Format("{0}, line {1}: {2}", path, i + 1, ex.Message));
                }
            }
        }

        public void AddSymbolTick(string SymbolID)
        {
            m_added.Add(SymbolID);
            // The live part starts with the first subscription. A Windows Forms timer raises the
            // events on this thread, between its messages.
            if (m_timer == null && m_steps.Count > 0)
            {
                m_timer = new Timer();
                m_timer.Interval = 500;
                m_timer.Tick += (sender, e) => PlayStep();
                m_timer.Start();
            }
        }

        public void RemoveSymbolTick(string SymbolID)
        {
            m_added.Remove(SymbolID);
        }

        public object GetQuote(string SymbolID)
        {
            // Zeros but for the positions that MainForm's QFIELD_* constants name.
            object[] q = new object[54];
            for (int i = 0; i < q.Length; i++) q[i] = 0;
            Symbol s;
            if (!m_symbols.TryGetValue(SymbolID, out s)) return q;

            for (int i = 0; i < 5; i++)
            {
                q[8 + i] = s.Book[i];
                q[18 + i] = s.Book[5 + i];
            }
            if (s.Ticks.Count > 0)
            {
                int[] t = s.Ticks[s.Ticks.Count - 1];
                q[32] = t[0];
                q[33] = t[1];
                q[34] = t[2];
                q[36] = t[4];
                q[37] = t[5];
                q[38] = t[6];
                q[39] = t[7];
            }
            q[53] = s.Dp;
            return q;
        }

        public object GetTick(string SymbolID, int lStartIdx, int lCount)
        {
            // One row per tick that exists, numbered lStartIdx to lStartIdx + lCount - 1.
            Symbol s;
            List<int[]> ticks = m_symbols.TryGetValue(SymbolID, out s) ? s.Ticks : new List<int[]>();
            int first = Math.Max(lStartIdx, 1) - 1;
            int n = Math.Max(Math.Min(lStartIdx + lCount - 1, ticks.Count) - first, 0);
            object[,] rows = new object[n, 8];
            for (int i = 0; i < n; i++)
            {
                for (int c = 0; c < 8; c++) rows[i, c] = ticks[first + i][c];
            }
            return rows;
        }

        /// <summary>
        /// Applies one record to a state. Throws when it can't be read, or when a tick is numbered
        /// more than one past the symbol's last.
        /// </summary>
        private static void Apply(Dictionary<string, Symbol> symbols, string[] f)
        {
            int fields;
            if (!s_fields.TryGetValue(f[0], out fields) || f.Length != fields) throw new FormatException("can't read '" + string.Join(" ", f) + "'");
            if (f[0] == "status")
            {
                if (f[1] != "0" && f[1] != "1") throw new FormatException("status is 0 or 1");
                return;
            }

            int[] n = new int[fields];
            for (int i = 2; i < fields; i++) n[i] = int.Parse(f[i]);
            Symbol s;
            if (!symbols.TryGetValue(f[1], out s)) symbols[f[1]] = s = new Symbol();
            switch (f[0])
            {
                case "dp":
                    s.Dp = n[2];
                    break;
                case "book":
                    Array.Copy(n, 2, s.Book, 0, 10);
                    break;
                case "sunrise":
                    s.Book = new int[10];
                    s.Ticks.Clear();
                    break;
                case "tick":
                    // Ticks numbered from INDEX on are dropped, then tick INDEX is written.
                    int idx = n[2];
                    if (idx > s.Ticks.Count + 1) throw new FormatException(string.Format("tick {0} is more than one past {1}", idx, s.Ticks.Count));
                    s.Ticks.RemoveRange(idx - 1, s.Ticks.Count - idx + 1);
                    int total = (idx > 1 ? s.Ticks[idx - 2][7] : 0) + n[7];
                    s.Ticks.Add(new int[] { idx, n[3], n[4], 0, n[5], n[6], n[7], total });
                    break;
            }
        }

        private void PlayStep()
        {
            List<string[]> step = m_steps[m_step++];
            if (m_step == m_steps.Count) m_timer.Stop();

            // Tick events wait for the end of the step: the lowest number written, per symbol in
            // the order first written.
            var lowest = new Dictionary<string, int>();
            var written = new List<string>();
            foreach (string[] f in step)
            {
                Apply(m_symbols, f);
                if (f[0] == "status")
                {
                    OnSystemStatus?.Invoke(f[1] == "1");
                }
                else if (f[0] == "tick")
                {
                    int idx = int.Parse(f[2]);
                    if (!lowest.ContainsKey(f[1])) written.Add(f[1]);
                    else idx = Math.Min(idx, lowest[f[1]]);
                    lowest[f[1]] = idx;
                }
                else if (m_added.Contains(f[1]))
                {
                    if (f[0] == "book") OnSymbolRefresh?.Invoke(f[1], GetQuote(f[1]));
                    if (f[0] == "sunrise") OnSymbolSunrise?.Invoke(f[1], GetQuote(f[1]));
                }
            }
            foreach (string id in written)
            {
                if (!m_added.Contains(id)) continue;
                int count = m_symbols[id].Ticks.Count - lowest[id] + 1;
                if (count > 1) OnSymbolTickList?.Invoke(id, lowest[id], count);
                OnSymbolTick?.Invoke(id, GetQuote(id));
            }
        }
    }
}
