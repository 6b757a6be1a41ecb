/*
 * Computes simple, exponential or weighted moving averages of a source series into Result.
 * Calculate picks the method from Type and stores its value, which the exponential form reads back
 * as the previous bar. Simple and weighted averages hold the empty value until the window fills,
 * while the exponential form starts from the raw source.
 */
using System;
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class MAStudy : IndicatorBase, IMAStudy
    {
        protected int Length;
        protected int InitIndex = 0;
        protected IDataSeries Source;
        protected IDataSeries resultSeries = new DataSeries();
        protected MAStudyType Type;

        public IDataSeries Result
        {
            get { return resultSeries; }
        }

        #region Constructors
        public MAStudy(int length,IDataSeries source, MAStudyType type)
            : base()
        {
            this.Length = length;
            this.Source = source;
            this.Type = type;

            Init();
        }

        public MAStudy(int length, int offSet, IDataSeries source, MAStudyType type)
            : base()
        {
            this.Length = length;
            this.InitIndex = offSet;
            this.Source = source;
            this.Type = type;

            Init();
        }
        #endregion

        public override void Calculate(int barIndex)
        {
            double ret = 0;
            if (Type == MAStudyType.Simple)
                ret = Simple(barIndex);
            else if (Type == MAStudyType.Exponential)
                ret = Exponential(barIndex);
            else if (Type == MAStudyType.Weighted)
                ret = Weighted(barIndex);
            resultSeries[barIndex] = ret;
        }

        private double Simple(int barIndex)
        {
            // Needs Length bars, so the first value appears at bar Length - 1.
            if (barIndex < Length - 1) return Common.EmptyValue;

            double ret = 0;
            int count = 0;
            int index = barIndex;
            while (count < Length)
            {
                if (index < 0) break;
                ret += Source[index];
                count++;
                index--;
            }
            // E.g. Length 3 over 10, 11 and 12 sums to 33 and returns 11.
            return ret / count;
        }

        private double Exponential(int barIndex)
        {
            // Bars 0 and 1 take the source value as is, seeding the recursion.
            if (barIndex <= 1) return Source[barIndex];
            // With Length 9 the weight is 0.2, so a previous 100 and a source of 110 give 102.
            double weight = 2.0 / (Length + 1);
            // Reads the value stored for the previous bar, so bars must be calculated in ascending
            // order.
            double prevEMAValue = resultSeries[barIndex - 1];
            double ret = prevEMAValue + ((Source[barIndex] - prevEMAValue) * weight);
            return ret;
        }

        private double Weighted(int barIndex)
        {

            int Index = barIndex + 1;
            // After this guard, the branch below always takes count = Length.
            if (Length > Index) return Common.EmptyValue;
            double ret = 0;
            int count;
            if (Length > Index)
                count = Index;
            else
                count = Length;
            for (int i = 0; i < count; i++)
            {
                if (barIndex < i) break;
                // The newest bar weighs count and the oldest 1. E.g. Length 3 over 10, 11 and 12
                // gives 12*3 + 11*2 + 10*1 = 68, which divided by 6 is 11.33.
                ret = ret + (Source[barIndex - i] * (count - i));
            }

            return ret / (count * (count + 1) / 2.0);
        }
    }
}
