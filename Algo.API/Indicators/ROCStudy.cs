using Algo.API.Interface;

namespace Algo.API.Indicators
{
    /// <summary>
    /// Computes the percentage change of the source over Length bars. The first Length bars get the
    /// empty value, and a zero older value gives 0.
    /// </summary>
    public class ROCStudy : IndicatorBase, IROCStudy
    {
        private int Length;
        private IDataSeries Source = MarketSeries.Close;

        private IDataSeries resultSeries = new DataSeries();

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors

        public ROCStudy(int Length, IDataSeries Source)
            : base()
        {
            this.Length = Length;
            this.Source = Source;
        }

        #endregion

        public override void Calculate(int barIndex)
        {
            double roc = 0;
            if (Length > barIndex)
            {
                resultSeries[barIndex] = Common.EmptyValue;
                return;
            }
            double current = Source[barIndex];
            // E.g. Length 10 with a current value of 110 and 100 ten bars back gives 10.
            double nPeriodAgo = Source[barIndex - Length];
            // Guards the division, so a zero base stores 0 rather than an infinity.
            if (nPeriodAgo == 0)
                roc = 0;
            else
                roc = ((current - nPeriodAgo) / nPeriodAgo) * 100;

            resultSeries[barIndex] = roc;
        }
    }
}
