/*
 * Computes the mean absolute deviation of TP around MATP, where MATP is read only at the current
 * bar. For each bar it averages |TP[i] - MATP[barIndex]| over the last Length bars, and CCIStudy
 * builds it from its source and that source's simple average.
 */
using System;
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class MeanDevationStudy : IndicatorBase, IMeanDevationStudy
    {
        private int Length;
        private IDataSeries TP;
        private IDataSeries MATP;

        private IDataSeries resultSeries = new DataSeries();

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors

        public MeanDevationStudy(int Length, IDataSeries TP, IDataSeries MATP)
        {
            this.Length = Length;
            this.TP = TP;
            this.MATP = MATP;
        }

        #endregion

        public override void Calculate(int barIndex)
        {
            double md = 0;

            // Stores 0, not the empty value, until Length bars exist; CCIStudy treats that 0 as no
            // value.
            if ((Length > barIndex + 1))
            {
                resultSeries[barIndex] = 0;
                return;
            }

            double result = 0;
            int count;
            if (Length > barIndex + 1)
                count = barIndex;
            else
                count = Length;

            for (int i = 0; i < count; i++)
            {
                // E.g. Length 3 over TP values 9, 10 and 14 with MATP 11 gives (2 + 1 + 3) / 3 =
                // 2.
                result += Math.Abs(TP[barIndex - i] - MATP[barIndex]);
            }

            md = result / count;
            resultSeries[barIndex] = md;
        }
    }
}
