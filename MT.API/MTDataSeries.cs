/*
 * Exposes an MT4Array of doubles as an IDataSeries whose indexes are counted back from the host's
 * bar count. Missing values are filled on demand: a read past the stored values first calls the
 * onCalculate delegate, and a write pads the array with zeros up to the bar count. The internal
 * array is itself in series mode, so its own indexer applies the bar-count mirroring again.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Algo.API;
using Algo.API.Indicators;
  




namespace MT.API
{
    public class MTDataSeries : IDataSeries
    {
        /// <summary>
        /// The public field and the onCalculate property share this one delegate.
        /// </summary>
        public CalcuteEvent oncalculate;
        protected MT4Array<double> data= new MT4Array<double>();

        public MTDataSeries()
        {
            data.IsSeries = true;
        }

        public MT4Array<double> Data
        {
            get { return data; }
            set { data = value; }
        }

        public CalcuteEvent onCalculate
        {
            get { return oncalculate; }
            set { oncalculate = value; }
        }

        public int Count
        {
            get
            {
                return data.Count();
            }
        }

        public double this[int index]
        {
            get
            {
                // Example: with a bar count of 50, this[0] becomes position 50; if only 50 values
                // are stored, onCalculate(50) runs before the read.
                index = AlgoAPI.GetAPIObject().GetBarCount() - index;
                if (index >= Count)
                {
                    if (onCalculate != null)
                        onCalculate(index);
                }
                return data[index];
            }
            set
            {
                int barCount = AlgoAPI.GetAPIObject().GetBarCount();
                // The loop adds barCount - Count + 1 zeros when that number is positive. A bar
                // count of 10 with 4 values stored adds 7 zeros, giving 11 entries. When Count
                // already exceeds the bar count, nothing is added.
                for (int i = barCount - Count, n = 0; n <= i; n++)
                {
                    data.Add(0);
                }
                index = barCount - index;
                if (index == Count)
                {
                    data.Add(value);
                }
                else
                {
                    data[index] = value;
                }
            }
        }

        /// <summary>
        /// Reads through the indexer, so each value may trigger onCalculate; a number of zero or
        /// less gives an empty list.
        /// </summary>
        public List<double> GetValue(int relativeIndex, int number)
        {
            List<double> lst = new List<double>();

            for (int i = 0; i < number; i++)
            {
                lst.Add(this[relativeIndex + i]);
            }
            return lst;
        }


        /// <summary>
        /// Passes index to the array's series indexer once, so, unlike this class's indexer, only
        /// one bar-count mirroring applies.
        /// </summary>
        public double GetValue(int index)
        {
            return data[index];
        }

        public void SetValue(int index, double value)
        {
            if (index == Count)
            {
                data.Add(value);
            }
            else
            {
                data[index] = value;
            }
        }


    }
}
