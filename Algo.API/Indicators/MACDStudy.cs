/*
 * Computes the difference between a fast and a slow exponential average of the source, an
 * exponential average of that difference, and the gap between the two. The constructor builds
 * three MAStudy instances, the third reading this study's own macd series. Calculate therefore
 * writes macd for a bar before reading the smoothing average for that bar.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class MACDStudy : IndicatorBase, IMACDStudy
    {
        private int Fast = 12;
        private int Slow = 26;
        private int Smoothing = 9;
        private IDataSeries Source;
        private int Length;

        private IMAStudy fastEMA;
        private IMAStudy slowEMA;
        private IMAStudy smoothingEMA;

        private IDataSeries signal = new DataSeries();
        private IDataSeries macd = new DataSeries();
        private IDataSeries macdHist = new DataSeries();

        /// <summary>
        /// Singal holds the smoothed average of the macd series.
        /// </summary>
        public IDataSeries Singal
        {
            get { return signal; }
        }

        public IDataSeries Macd
        {
            get { return macd; }
        }

        public IDataSeries Hist
        {
            get { return macdHist; }
        }

        public MACDStudy(int Fast, int Slow, int Smoothing, IDataSeries Source)
        {
            this.Fast = Fast;
            this.Slow = Slow;
            this.Smoothing = Smoothing;
            this.Source = Source;

            // Length becomes the largest period, e.g. 26 for 12, 26 and 9.
            if (Fast > Length) Length = Fast;
            if (Slow > Length) Length = Slow;
            if (Smoothing > Length) Length = Smoothing;

            fastEMA = IndicatorAccessor.Ma(this.Fast, this.Source, MAStudyType.Exponential);
            slowEMA = IndicatorAccessor.Ma(this.Slow, this.Source, MAStudyType.Exponential);
            smoothingEMA = IndicatorAccessor.Ma(this.Smoothing, this.Macd, MAStudyType.Exponential);
        }

        public override void Calculate(int barIndex)
        {
            // Written first because smoothingEMA uses this series as its source when its result
            // for barIndex is read on the next lines.
            macd[barIndex] = fastEMA.Result[barIndex] - slowEMA.Result[barIndex];
            signal[barIndex] = smoothingEMA.Result[barIndex];
            // E.g. macd 1.5 and smoothed 1.2 store a histogram value of 0.3.
            macdHist[barIndex] = macd[barIndex] - smoothingEMA.Result[barIndex];
        }
    }
}
