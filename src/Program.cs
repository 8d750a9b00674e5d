/*
 * Entry point: enables visual styles and runs MainForm's message loop on an STA thread until the
 * form closes.
 */
using System;
using System.Windows.Forms;

namespace TickSample
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }

    /// <summary>
    /// One trade with prices already scaled by the quote's decimal places; Idx is filled only by
    /// the ranged ReadTicks.
    /// </summary>
    internal class Tick
    {
        public int Time;
        public int Idx;
        public double Price;
        public double Bid;
        public double Ask;
        public int Volume;
        public int TotalVolume;
    }
}
