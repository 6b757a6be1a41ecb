/*
 * Computes three bands around a source series. The middle band is a moving average of the given
 * length and type, and the outer bands are that average plus or minus StdDev times a rolling
 * standard deviation over the same length. The constructor builds the SD and MA studies, and
 * Calculate reads both per bar and writes the three series exposed as properties.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class BollingerStudy : IndicatorBase, IBollingerStudy
    {
        private int Length = 20;
        /// <summary>
        /// A whole-number multiplier, not a deviation: with 2, a basis of 100 and an SD of 3, the
        /// bands are 106 and 94.
        /// </summary>
        private int StdDev = 2;
        /// <summary>
        /// The field defaults are overwritten by the constructor, which sets Length, StdDev and
        /// Source from its arguments.
        /// </summary>
        private IDataSeries Source = MarketSeries.Close;
        private MAStudyType MAType;

        private ISD SD;
        private IMAStudy Basis;

        private IDataSeries basisDS = new DataSeries();
        private IDataSeries upperBB = new DataSeries();
        private IDataSeries lowerBB = new DataSeries();

        public IDataSeries UpperBB
        {
            get { return upperBB; }
        }

        public IDataSeries MiddleBB
        {
            get { return basisDS; }
        }

        public IDataSeries LowerBB
        {
            get { return lowerBB; }
        }

        #region Constructors

        public BollingerStudy(int Length, int StdDev, IDataSeries Source, MAStudyType type)
            : base()
        {
            this.Length = Length;
            this.StdDev = StdDev;
            this.Source = Source;
            this.MAType = type;
            // SD and Basis share Length and Source, so the bands are centred on an average over
            // the same window the deviation measures.
            SD = IndicatorAccessor.SD(this.Length, this.Source);
            this.Basis = IndicatorAccessor.Ma(this.Length, this.Source, type);
        }

        #endregion

        private double Positive(int index)
        {
            return (Basis.Result[index] + StdDev * SD.Result[index]);
        }

        private double Negative(int index)
        {
            return (Basis.Result[index] - StdDev * SD.Result[index]);
        }

        public override void Calculate(int barIndex)
        {
            // All three bands get the empty value until Length bars exist.
            if (barIndex < Length)
            {
                basisDS[barIndex] = Common.EmptyValue;
                upperBB[barIndex] = Common.EmptyValue;
                lowerBB[barIndex] = Common.EmptyValue;
                return;
            }

            basisDS[barIndex] = Basis.Result[barIndex];
            upperBB[barIndex] = Positive(barIndex);
            lowerBB[barIndex] = Negative(barIndex);
        }
    }
}
