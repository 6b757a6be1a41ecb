/*
 * Computes each bar's true range from the shared high, low and close series. The range is the
 * largest of high - low, |high - previous close| and |previous close - low|.
 */
using System;
using System.Linq;
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class TRStudy : IndicatorBase, ITRStudy
    {
        private IDataSeries resultSeries = new DataSeries();

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        public override void Calculate(int barIndex)
        {
            double trbar = 0;
            // Bar 0, with no previous close, stores 0.
            if (barIndex < 1)
            {
                resultSeries[barIndex] = 0;
                return;
            }

            double x = Math.Abs(MarketSeries.High[barIndex] - MarketSeries.Low[barIndex]);
            double y = Math.Abs(MarketSeries.High[barIndex] - MarketSeries.Close[barIndex - 1]);
            double z = Math.Abs(MarketSeries.Close[barIndex - 1] - MarketSeries.Low[barIndex]);

            trbar = Math.Max(x, y);
            // E.g. high 12, low 10 and previous close 9 give 2, 3 and 1, so 3 is stored.
            trbar = Math.Max(trbar, z);
            resultSeries[barIndex] = trbar;
        }
    }
}
