using System;
using System.Collections.Generic;

namespace Algo.API
{
    using Algo.API.Interface;
    using Algo.API.Indicators;
    using System.Linq;

    /// <summary>
    /// The delegate of calculate
    /// </summary>
    /// <param name="index">index of bar</param>
    public delegate void CalcuteEvent(int index);

    /// <summary>
    /// Indexed bar series; GetValue takes an index relative to the latest bar, and the second
    /// overload returns number values.
    /// </summary>
    public interface IDataSeries
    {
        double this[int index] { get; set; }

        int Count { get; }
        double GetValue(int relativeIndex);
        List<double> GetValue(int relativeIndex,int number);
        /// <summary>
        /// Callers set this delegate to be told when a bar is calculated.
        /// </summary>
        CalcuteEvent onCalculate
        {
            get;
            set;
        }
    }

    /// <summary>
    /// This class is implentment the sample of the IDataSeries
    /// </summary>
    public class DataSeries : IDataSeries
    {
        /// <summary>
        /// Overwritten by the first read or write, so it only matters before the series is used.
        /// </summary>
        private double lastClosePrice = 100000000;

        /// <summary>
        /// Public field behind onCalculate; assigning either one sets the same callback.
        /// </summary>
        public CalcuteEvent oncalculate;

        /// <summary>
        /// on calculate event
        /// </summary>
        public CalcuteEvent onCalculate
        {
            get
            {
                return oncalculate;
            }
            set
            {
                oncalculate = value;
            }
        }

        /// <summary>
        /// Gets data series
        /// </summary>
        public List<double> Result
        {
            get
            {
                return data;
            }
        }

        /// <summary>
        /// The defination of data
        /// </summary>
        protected List<double> data = new List<double>();

        /// <summary>
        /// Index
        /// </summary>
        /// <param name="index">index of value</param>
        /// <returns>value</returns>
        public virtual double this[int index]
        {
            get
            {
                // Reading past the end fills the gap by calling onCalculate for each missing index
                // in order. For example, Count 3 and index 5 calls it with 3, 4 and 5. The
                // callback must assign this[i], because the setter appends only when i equals
                // Count.
                if (index >= this.Count)
                {
                    // Records the close of the requested bar so a later read of that bar does not
                    // compute it again.
                    lastClosePrice = MarketSeries.Close[index];
                    if (onCalculate != null)
                    {
                        for (int i = this.Count; i <= index; i++)
                        {
                            onCalculate(i);
                        }
                    }
                }
                else if (index == this.Count - 1 && lastClosePrice != MarketSeries.Close[index])
                {
                    lastClosePrice = MarketSeries.Close[index];
                    if (onCalculate != null)
                    {
                        onCalculate(index);
                    }
                }

                // With no callback, or one that stored nothing, a read past the end throws
                // ArgumentOutOfRangeException from the list.
                return data[index];
            }
            set
            {
                // Writing at index Count appends. Any index below Count overwrites, and an index
                // above Count throws.
                if (index == this.Count)
                {
                    data.Add(value);
                }
                else
                {
                    data[index] = value;
                }

                // Stores the close for this bar so the next read of the last bar does not compute
                // it again.
                lastClosePrice = MarketSeries.Close[index];
            }
        }

        /// <summary>
        /// Count of data
        /// </summary>
        public int Count
        {
            get
            {
                return data.Count();
            }
        }

        /// <summary>
        /// Get several values begin by relativeIndex
        /// if number &lt; 0, then return values[go back number bar:relativeIndex]
        /// if number &gt; 0, then return values[go forward number bar:relativeIndex]
        /// </summary>
        /// <param name="relativeIndex">relativeIndex as reference,and then increase or decrease number bar</param>
        /// <param name="number">return number values</param>
        /// <returns>value List</returns>
        public List<double> GetValue(int relativeIndex, int number)
        {
            List<double> values = new List<double>();
            // Indices are relative to the host's current bar.
            int curBar = AlgoAPI.GetAPIObject().GetCurrentBar();
            curBar += relativeIndex;
            // Enough bars must exist before curBar. With number -3 this needs curBar >= 2,
            // otherwise the result is an empty list. The same check is applied when number is
            // positive. A number of 0 gives an empty list.
            if (curBar >= Math.Abs(number) - 1)
            {
                for (int i = 0; i < Math.Abs(number); i++)
                {
                    values.Add(this[curBar]);
                    // Steps back for a negative number and forward for a positive one. For
                    // example, curBar 10 and number -3 give bars 10, 9 and 8.
                    curBar = curBar + AlgoMath.sign(number);
                }
            }

            return values;
        }

        /// <summary>
        /// Index
        /// </summary>
        /// <param name="relativeIndex">index of value</param>
        /// <returns>value</returns>
        public double GetValue(int relativeIndex)
        {
            int curBar = AlgoAPI.GetAPIObject().GetCurrentBar();
            // Example: current bar 10 and relativeIndex -1 read index 9.
            return this[curBar + relativeIndex];
        }
    }
}
