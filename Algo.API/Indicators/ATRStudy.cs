/*
 * Computes an average of true range. The constructor obtains a TR study and a moving average of
 * its Result with the chosen length and type, and Calculate copies that average into its own
 * Result bar by bar. The first Length bars get the empty value even where the average already has
 * one, e.g. bar Length - 1 for a simple average.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class ATRStudy : IndicatorBase, IATRStudy
    {
        private int Length;
        private MAStudyType MAType;

        private ITRStudy tr;
        private IMAStudy ma;
        
        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors

        public ATRStudy(int length, MAStudyType type)
            : base()
        {
            tr = IndicatorAccessor.TR();
            Length = length;
            MAType = type;

            // The average reads tr.Result as its source, so TR values feed it directly.
            ma = IndicatorAccessor.Ma(Length, tr.Result, type);
        }

        #endregion

        private IDataSeries resultSeries = new DataSeries();

        public override void Calculate(int barIndex)
        {
            // Bars before Length have no value yet.
            if (barIndex < Length)
            {
                resultSeries[barIndex] = Common.EmptyValue;
                return;
            }

            resultSeries[barIndex] = ma.Result[barIndex];
        }
    }
}
