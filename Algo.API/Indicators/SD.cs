/*
 * Computes a rolling standard deviation. For each bar it copies up to the last Length source
 * values into an array, passes the array to AlgoMath.SD and stores the result.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class SD : IndicatorBase, ISD
    {
        private int Length = 1;
        private IDataSeries Source;

        private int InitIndex = 0;

        private IDataSeries resultSeries = new DataSeries();

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors

        public SD(int Length, IDataSeries Source) : base()
        {
            this.Length = Length;
            this.Source = Source;
        }

        #endregion

        public override void Calculate(int barIndex)
        {

            double sd = 0;

            int length;

            // While fewer than Length bars exist the window shrinks to the barIndex + 1 values
            // there are.
            if (Length > barIndex + 1)
                length = barIndex + 1;
            else
                length = Length;

            double[] dataSet = new double[length];

            for (int i = 0; i < length; i++)
            {
                // Index 0 holds the current bar. E.g. Length 3 at bar 5 reads bars 5, 4 and 3.
                dataSet[i] = Source[barIndex - i];
            }

            sd = AlgoMath.SD(dataSet);
            resultSeries[barIndex] = sd;
        }
    }
}
