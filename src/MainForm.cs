/*
 * Shows a live quote for one symbol from a quote component: five bid and five ask price levels in
 * labels, plus a running log of trades. MainForm_Load joins the component's events, and
 * btnUpdate_Click picks the symbol, subscribes to it and calls InitTicks, which loads the current
 * levels and the full tick list into m_ticks. After that, each tick event refreshes the labels and
 * passes the quote array to ProcessTickUpdate, which keeps m_ticks in step with the feed's running
 * tick index and reloads through InitTicks when the two disagree. Raw integer prices are scaled by
 * a decimal-place count taken from the quote, and every control change is queued to the UI thread
 * with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TickSample
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Positions within the object array that GetQuote returns and that the refresh and tick
        /// events pass as val.
        /// </summary>
        private const int QFIELD_BESTBID1 = 8;
        private const int QFIELD_BESTBID2 = 9;
        private const int QFIELD_BESTBID3 = 10;
        private const int QFIELD_BESTBID4 = 11;
        private const int QFIELD_BESTBID5 = 12;
        private const int QFIELD_BESTASK1 = 18;
        private const int QFIELD_BESTASK2 = 19;
        private const int QFIELD_BESTASK3 = 20;
        private const int QFIELD_BESTASK4 = 21;
        private const int QFIELD_BESTASK5 = 22;
        /// <summary>
        /// Running index of the symbol's latest tick, counted from 1. ReadTicks uses it as the
        /// total tick count, and ProcessTickUpdate compares it with m_ticks.Count.
        /// </summary>
        private const int QFIELD_TICKINDEX = 32;
        private const int QFIELD_TICKTIME = 33;
        private const int QFIELD_TICKPRICE = 34;
        private const int QFIELD_TICKBID = 36;
        private const int QFIELD_TICKASK = 37;
        private const int QFIELD_TICKVOLUME = 38;
        private const int QFIELD_TICKTOTALVOLUME = 39;
        /// <summary>
        /// Decimal-place count, used to index _base10 when raw integer prices are turned into
        /// doubles.
        /// </summary>
        private const int QFIELD_DP = 53;
        /// <summary>
        /// Column positions within each row of the two-dimensional array that GetTick returns, one
        /// row per tick.
        /// </summary>
        private const int TFIELD_INDEX = 0;
        private const int TFIELD_TIME = 1;
        private const int TFIELD_PRICE = 2;
        private const int TFIELD_BID = 4;
        private const int TFIELD_ASK = 5;
        private const int TFIELD_VOLUME = 6;
        private const int TFIELD_TOTALVOLUME = 7;

        /// <summary>
        /// Powers of ten indexed by the decimal-place count, so a raw price of 12345 with dp 2
        /// becomes 12345 / 100 = 123.45. A dp outside 0 to 9 throws IndexOutOfRangeException.
        /// </summary>
        private static int[] _base10 = new int[] { 1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000 };

        /// <summary>
        /// Quote component created in MainForm_Load; the handlers and readers below use it without
        /// a null check.
        /// </summary>
        private JDESUNAPQuoteOBJLib.ApplicationJDESUNAPQuote m_app = null;
        /// <summary>
        /// Symbol currently subscribed, or empty when none; events for any other symbol ID are
        /// ignored.
        /// </summary>
        private string m_strSymbolID = "";
        /// <summary>
        /// Ticks of the current symbol in feed order, so position j holds feed tick j + 1 and Count
        /// equals the index of the last tick taken in. ProcessTickUpdate relies on this to tell a
        /// revision, an append and a gap apart.
        /// </summary>
        private List<Tick> m_ticks = new List<Tick>(1024);

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads lTotalCount ticks starting at lStartIdx and logs at most the last ten: if 25 ticks
        /// are read, entries 15 to 24 are logged. The number shown is the feed's own index minus
        /// one, which matches the zero-based numbering used for m_ticks. m_ticks itself is not
        /// changed here.
        /// </summary>
        private void m_app_OnSymbolTickList(string SymbolID, int lStartIdx, int lTotalCount)
        {
            AddLog(true, "SystemTickList change: ID={0}, Start={1}, Count={2}", SymbolID, lStartIdx, lTotalCount);

            var ticks = ReadTicks(SymbolID, lStartIdx, lTotalCount);
            for (int i = Math.Max(ticks.Count - 10, 0); i < ticks.Count; i++)
            {
                var tick = ticks[i];
                AddLog(false, FormatTick(tick.Idx - 1, tick));
            }
        }

        /// <summary>
        /// Only logs the status flag; no other state changes.
        /// </summary>
        private void m_app_OnSystemStatus(bool bOn)
        {
            AddLog(true, "SystemStatus change: CurrentStatus={0}", bOn);
        }

        /// <summary>
        /// Refreshes only the price-level labels from a full quote and leaves m_ticks as it is. A
        /// failed cast or a bad field is logged and does not escape the event.
        /// </summary>
        private void m_app_OnSymbolRefresh(string SymbolID, object val)
        {
            if (SymbolID != m_strSymbolID) return;

            try
            {
                UpdateFiveBidAsk((object[])val);
            }
            catch (Exception ex)
            {
                AddLog(true, "OnSymbolRefresh Exception:[{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Updates the labels first and then reconciles m_ticks. If the label step throws, the tick
        /// list is not updated for that event.
        /// </summary>
        private void m_app_OnSymbolTick(string SymbolID, object val)
        {
            if (SymbolID != m_strSymbolID) return;

            try
            {
                UpdateFiveBidAsk((object[])val);
                ProcessTickUpdate((object[])val);
            }
            catch (Exception ex)
            {
                AddLog(true, "OnSymbolTick Exception:[{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Clears the labels, the log and m_ticks, then reloads everything with InitTicks. ClearLog
        /// is queued before AddLog, so the Symbol Sunrise line is the first entry in the emptied
        /// log.
        /// </summary>
        private void m_app_OnSymbolSunrise(string SymbolID, object val)
        {
            if (SymbolID != m_strSymbolID) return;
            try
            {
                ClearFiveBidAsk();
                ClearLog();
                AddLog(true, "Symbol Sunrise");

                m_ticks.Clear();
                InitTicks();
            }
            catch (Exception ex)
            {
                AddLog(true, "OnSymbolSunrise Exception:[{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Scales all ten price levels on the calling thread, then queues the label changes to the
        /// UI thread and returns without waiting. A level of zero is shown as a blank label rather
        /// than 0.
        /// </summary>
        private void UpdateFiveBidAsk(object[] qd)
        {
            // Unboxing cast: the field must hold a boxed int, otherwise InvalidCastException is
            // thrown.
            int dp = (int)qd[QFIELD_DP];
            double dBestBid1 = Convert.ToDouble(qd[QFIELD_BESTBID1]) / _base10[dp];
            double dBestBid2 = Convert.ToDouble(qd[QFIELD_BESTBID2]) / _base10[dp];
            double dBestBid3 = Convert.ToDouble(qd[QFIELD_BESTBID3]) / _base10[dp];
            double dBestBid4 = Convert.ToDouble(qd[QFIELD_BESTBID4]) / _base10[dp];
            double dBestBid5 = Convert.ToDouble(qd[QFIELD_BESTBID5]) / _base10[dp];

            double dBestAsk1 = Convert.ToDouble(qd[QFIELD_BESTASK1]) / _base10[dp];
            double dBestAsk2 = Convert.ToDouble(qd[QFIELD_BESTASK2]) / _base10[dp];
            double dBestAsk3 = Convert.ToDouble(qd[QFIELD_BESTASK3]) / _base10[dp];
            double dBestAsk4 = Convert.ToDouble(qd[QFIELD_BESTASK4]) / _base10[dp];
            double dBestAsk5 = Convert.ToDouble(qd[QFIELD_BESTASK5]) / _base10[dp];

            // The lambda uses only the computed doubles, not qd, so what is shown is fixed at the
            // moment of the call.
            this.BeginInvoke((MethodInvoker)(() =>
            {
                labBestBid1.Text = (dBestBid1 == 0) ? "" : Convert.ToString(dBestBid1);
                labBestBid2.Text = (dBestBid2 == 0) ? "" : Convert.ToString(dBestBid2);
                labBestBid3.Text = (dBestBid3 == 0) ? "" : Convert.ToString(dBestBid3);
                labBestBid4.Text = (dBestBid4 == 0) ? "" : Convert.ToString(dBestBid4);
                labBestBid5.Text = (dBestBid5 == 0) ? "" : Convert.ToString(dBestBid5);
                labBestAsk1.Text = (dBestAsk1 == 0) ? "" : Convert.ToString(dBestAsk1);
                labBestAsk2.Text = (dBestAsk2 == 0) ? "" : Convert.ToString(dBestAsk2);
                labBestAsk3.Text = (dBestAsk3 == 0) ? "" : Convert.ToString(dBestAsk3);
                labBestAsk4.Text = (dBestAsk4 == 0) ? "" : Convert.ToString(dBestAsk4);
                labBestAsk5.Text = (dBestAsk5 == 0) ? "" : Convert.ToString(dBestAsk5);
            }));
        }

        /// <summary>
        /// Blanks all ten level labels through the same BeginInvoke queue as AddLog and ClearLog,
        /// so these calls take effect in the order they were made.
        /// </summary>
        private void ClearFiveBidAsk()
        {
            this.BeginInvoke((MethodInvoker)(() =>
            {
                labBestBid1.Text = "";
                labBestBid2.Text = "";
                labBestBid3.Text = "";
                labBestBid4.Text = "";
                labBestBid5.Text = "";
                labBestAsk1.Text = "";
                labBestAsk2.Text = "";
                labBestAsk3.Text = "";
                labBestAsk4.Text = "";
                labBestAsk5.Text = "";
            }));
        }


        /// <summary>
        /// 編輯訊息紀錄區
        /// </summary>
        /// <param name="strFormat">字串格式</param>
        /// <param name="args">參數若干個</param>
        private void AddLog(bool AddTime, string strFormat, params object[] args)
        {
            // The message is formatted and stamped on the calling thread, so the time shown is
            // when AddLog was called, not when the text reaches the box. AddTime false is used for
            // tick lines that follow a stamped heading.
            string strMsg = string.Format(strFormat, args);
            if (AddTime)
            {
                strMsg = string.Format("[{0:HH:mm:ss}] {1}", DateTime.Now, strMsg);
            }
            this.BeginInvoke((MethodInvoker)(() =>
            {
                DisplayLog(txtLog, strMsg);
            }));
        }

        private void ClearLog()
        {
            this.BeginInvoke((MethodInvoker)(() =>
            {
                txtLog.Text = "";
            }));
        }

        /// <summary>
        /// Adds one line at the end of the box.
        /// </summary>
        private void DisplayLog(TextBox txtBox, string strMsg)
        {
            txtBox.AppendText(strMsg);
            txtBox.AppendText("\r\n");
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Creates the quote component and joins its events to the handlers above.
            m_app = new JDESUNAPQuoteOBJLib.ApplicationJDESUNAPQuote();
            // Each handler checks the symbol ID itself, so one join per event serves whatever
            // symbol is chosen later.
            m_app.OnSystemStatus += m_app_OnSystemStatus;
            m_app.OnSymbolRefresh += m_app_OnSymbolRefresh;
            m_app.OnSymbolTick += m_app_OnSymbolTick;
            m_app.OnSymbolSunrise += m_app_OnSymbolSunrise;
            m_app.OnSymbolTickList += m_app_OnSymbolTickList;
        }

        /// <summary>
        /// Drops the form's reference to the quote component; any exception is swallowed so that
        /// closing goes on.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //關閉行情元件
            try
            {
                if (m_app != null)
                {
                    m_app = null;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// The typed symbol must contain a dot after at least one character: A.B passes, while AB
        /// and .B are rejected. Any exception, including one from the component, is shown in a
        /// message box and skips the remaining steps.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                string strSymbolID = txtSymbolID.Text.Trim();
                if (strSymbolID == "") throw new Exception("Please enter a valid symbol ID");
                if (strSymbolID.IndexOf('.') <= 0) throw new Exception("Please enter a valid symbol ID");

                // Unsubscribes the earlier symbol first; if the same symbol is typed again, it is
                // removed and then added back.
                if (m_strSymbolID != "")
                {
                    m_app.RemoveSymbolTick(m_strSymbolID);
                }

                ClearFiveBidAsk();
                ClearLog();

                // The symbol is stored before AddSymbolTick, so events for the new symbol already
                // pass the handlers' filter.
                m_strSymbolID = strSymbolID;
                m_app.AddSymbolTick(m_strSymbolID);
                // InitTicks replaces m_ticks with the full list, so ticks left over from the
                // earlier symbol are dropped.
                InitTicks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Brings m_ticks up to the tick index carried in the quote. With Count ticks held, a
        /// smaller index reloads everything, an equal index revises the last tick, Count + 1
        /// appends one tick, and anything larger fetches the missing range with GetTick.
        /// </summary>
        private void ProcessTickUpdate(object[] qd)
        {
            int idxTick = (int)qd[QFIELD_TICKINDEX];
            int dp = (int)qd[QFIELD_DP];

            // Check if the ticks is resetted
            if (idxTick < m_ticks.Count)
            {
                // An index below what is held, such as 3 after 10 ticks, cannot extend the list,
                // so the whole state is read again.
                AddLog(true, "ResetTicks");
                InitTicks();

                return;
            }

            // Index zero means the symbol has no tick yet, as before the day's first trade, so
            // there is no tick to revise or add.
            if (idxTick == 0) return;

            // Example with 5 ticks held: index 5 replaces tick 5 in place, and index 6 appends it.
            if (idxTick == m_ticks.Count || idxTick == m_ticks.Count + 1)
            {
                // 1) Single tick update
                Tick tick = new Tick();
                tick.Time = (int)qd[QFIELD_TICKTIME];
                tick.Price = Convert.ToDouble(qd[QFIELD_TICKPRICE]) / _base10[dp];
                tick.Bid = Convert.ToDouble(qd[QFIELD_TICKBID]) / _base10[dp];
                tick.Ask = Convert.ToDouble(qd[QFIELD_TICKASK]) / _base10[dp];
                tick.Volume = (int)qd[QFIELD_TICKVOLUME];
                tick.TotalVolume = (int)qd[QFIELD_TICKTOTALVOLUME];

                // Count is at least 1 here because index 0 has already returned, so removing the
                // last entry never fails.
                if (idxTick == m_ticks.Count)
                    m_ticks.RemoveAt(m_ticks.Count - 1);

                m_ticks.Add(tick);
                AddLog(true, "AddTick {0}", FormatTick(m_ticks.Count - 1, tick));

            }
            else
            {
                // 2) Multiple tick update
                AddLog(true, "Jump Ticks: Mine=[{0}] New=[{1}]", m_ticks.Count, idxTick);

                // If the ticks is missed: Read the missed ticks
                int lStartIdx = m_ticks.Count + 1;
                // Example: with 5 ticks held and index 9 arriving, lStartIdx is 6 and lAddedTick
                // is 4, which fetches ticks 6 to 9.
                int lAddedTick = idxTick - lStartIdx + 1;
                object[,] ticksJump = (object[,])m_app.GetTick(m_strSymbolID, lStartIdx, lAddedTick);
                // A different row count would break the match between list position and feed
                // index, so everything is reloaded instead of appended.
                if (lAddedTick != ticksJump.GetLength(0))
                {
                    AddLog(true, "ReadTick has invalid count");
                    InitTicks();
                    return;
                }

                for (int j = 0; j < lAddedTick; j++)
                {
                    Tick tick = new Tick();
                    tick.Time = (int)ticksJump[j, TFIELD_TIME];
                    tick.Price = Convert.ToDouble(ticksJump[j, TFIELD_PRICE]) / _base10[dp];
                    tick.Bid = Convert.ToDouble(ticksJump[j, TFIELD_BID]) / _base10[dp];
                    tick.Ask = Convert.ToDouble(ticksJump[j, TFIELD_ASK]) / _base10[dp];
                    tick.Volume = (int)ticksJump[j, TFIELD_VOLUME];
                    tick.TotalVolume = (int)ticksJump[j, TFIELD_TOTALVOLUME];

                    m_ticks.Add(tick);
                    AddLog(true, "AddTick {0}", FormatTick(m_ticks.Count - 1, tick));
                }
            }
        }

        private void InitTicks()
        {
            // 設定買賣價量元件
            // Reloads from a fresh quote: the price levels first, then the full tick list, which
            // replaces m_ticks rather than being appended to it.
            UpdateFiveBidAsk((object[])m_app.GetQuote(m_strSymbolID));

            // 讀取成交序件
            m_ticks = ReadTicks(m_strSymbolID);
            // Logs the count and then at most the last ten ticks, numbered from zero.
            AddLog(true, "Read ticks: count={0}", m_ticks.Count);
            for (int j = Math.Max(m_ticks.Count - 10, 0); j < m_ticks.Count; j++)
            {
                AddLog(false, FormatTick(j, m_ticks[j]));
            }
        }

        // read all ticks
        private List<Tick> ReadTicks(string strSymbolID)
        {
            // The current quote supplies both the tick count and the decimal places. With a count
            // of zero or less, GetTick is not called and the list is empty; otherwise the list
            // length follows the rows actually returned.
            List<Tick> ticks = new List<Tick>(1024);

            var qd = (object[])m_app.GetQuote(strSymbolID);
            int sumTk = (int)qd[QFIELD_TICKINDEX];
            int dp = (int)qd[QFIELD_DP];
            if (sumTk > 0)
            {
                object[,] tmpTks = (object[,])m_app.GetTick(strSymbolID, 1, sumTk);
                for (int j = 0; j <= tmpTks.GetUpperBound(0); j++)
                {
                    Tick tick = new Tick();
                    tick.Time = (int)tmpTks[j, TFIELD_TIME];
                    tick.Price = Convert.ToDouble(tmpTks[j, TFIELD_PRICE]) / _base10[dp];
                    tick.Bid = Convert.ToDouble(tmpTks[j, TFIELD_BID]) / _base10[dp];
                    tick.Ask = Convert.ToDouble(tmpTks[j, TFIELD_ASK]) / _base10[dp];
                    tick.Volume = (int)tmpTks[j, TFIELD_VOLUME];
                    tick.TotalVolume = (int)tmpTks[j, TFIELD_TOTALVOLUME];

                    ticks.Add(tick);
                }
            }

            return ticks;
        }

        // read new ticks
        private List<Tick> ReadTicks(string strSymbolID, int StartIdx, int lCount)
        {
            // Unlike the full read, this also stores each row's feed index in Idx, which
            // m_app_OnSymbolTickList uses for numbering. Prices are scaled with the quote's
            // current decimal places.
            var qd = (object[])m_app.GetQuote(strSymbolID);
            int dp = (int)qd[QFIELD_DP];

            List<Tick> ticks = new List<Tick>(1024);

            object[,] tmpTks = (object[,])m_app.GetTick(strSymbolID, StartIdx, lCount);
            for (int j = 0; j <= tmpTks.GetUpperBound(0); j++)
            {
                Tick tick = new Tick();
                tick.Idx = (int)tmpTks[j, TFIELD_INDEX];
                tick.Time = (int)tmpTks[j, TFIELD_TIME];
                tick.Price = Convert.ToDouble(tmpTks[j, TFIELD_PRICE]) / _base10[dp];
                tick.Bid = Convert.ToDouble(tmpTks[j, TFIELD_BID]) / _base10[dp];
                tick.Ask = Convert.ToDouble(tmpTks[j, TFIELD_ASK]) / _base10[dp];
                tick.Volume = (int)tmpTks[j, TFIELD_VOLUME];
                tick.TotalVolume = (int)tmpTks[j, TFIELD_TOTALVOLUME];

                ticks.Add(tick);
            }

            return ticks;
        }

        private string FormatTick(int idxTick, Tick tick)
        {
            // Prices use double's default formatting, so 123.40 appears as 123.4.
            return string.Format("[{0}] Time={1} P={2} V={3} TV={4}", idxTick, FormatTime(tick.Time), tick.Price, tick.Volume, tick.TotalVolume);
        }

        private string FormatTime(int time)
        {
            // Negative times show as EMPTY; other values are left-padded with zeros to six digits,
            // so 93005 becomes 093005, and longer values are left unchanged.
            if (time < 0) return "EMPTY";

            var str = time.ToString();
            for (; str.Length < 6; str = "0" + str)
            {
            }

            return str;
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            // 清空log
            try
            {
                // Empties only the log; the labels and m_ticks keep their contents.
                ClearLog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_strSymbolID == "") return;

                // Stops the tick subscription and forgets the symbol, so later events for it no
                // longer pass the handlers' filter. The labels and log keep their last contents.
                m_app.RemoveSymbolTick(m_strSymbolID);
                m_ticks.Clear();
                m_strSymbolID = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
