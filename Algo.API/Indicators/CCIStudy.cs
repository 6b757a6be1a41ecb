/*
 * Measures how far the source sits from its simple moving average, scaled by the mean deviation
 * around that average. The constructor chains the average and a MeanDevationStudy over both, and
 * Calculate divides the difference by 0.015 times the deviation.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class CCIStudy : IndicatorBase, ICCIStudy
    {
        private int Length = 9;
        private IDataSeries Source = MarketSeries.Close;

        private IDataSeries resultSeries = new DataSeries();

        private IDataSeries TP;
        private IMAStudy MATP;
        private IMeanDevationStudy MDTP;

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors

        public CCIStudy(int Length, IDataSeries Source)
            : base()
        {
            this.Length = Length;
            this.Source = Source;
            // TP is the passed series itself, so whatever source is given is used directly.
            this.TP = Source;
            this.MATP = IndicatorAccessor.Ma(Length, TP, MAStudyType.Simple);
            this.MDTP = IndicatorAccessor.MeanDevation(Length, this.TP, MATP.Result);
        }

        #endregion

        public override void Calculate(int barIndex)
        {
            double cci = 0;

            if (barIndex == 0)
            {
                resultSeries[barIndex] = Common.EmptyValue;
                return;
            }

            // MeanDevationStudy stores 0 until Length bars exist, so this guard also empties those
            // early bars and avoids dividing by zero.
            if (MDTP.Result[barIndex] == 0.0)
            {
                resultSeries[barIndex] = Common.EmptyValue;
                return;
            }

            // E.g. a source of 110, an average of 100 and a deviation of 5 give 10 / 0.075 =
            // 133.33.
            cci = (TP[barIndex] - MATP.Result[barIndex]) / (MDTP.Result[barIndex] * 0.015);

            resultSeries[barIndex] = cci;
        }
    }
}
