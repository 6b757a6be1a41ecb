/*
 * Finds the highest or lowest value of a series over the last NumBars bars ending at a bar. The
 * overloads without an index use the API's current bar.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class IndicatorHelper
    {
        public static double Highest(int NumBars, int BarIndex, IDataSeries Series)
        {
            // The window is capped at BarIndex bars, so bar 0 is never read. E.g. NumBars 10 at
            // BarIndex 3 scans bars 1 to 3, and BarIndex 0 returns 0.
            if (NumBars > BarIndex) NumBars = BarIndex;
            if (BarIndex == 0)
                return 0;
            // E.g. NumBars 2 at BarIndex 5 starts at 4 and scans bars 4 and 5. With NumBars 0 the
            // loop does not run, and the result stays double.MinValue.
            int startIndex = BarIndex - NumBars + 1;           // START BACKWARDS AT SPECIFIED BAR

            double highest = double.MinValue;
            for (int i = startIndex; i <= BarIndex; i++)		// FIRST CALC AFTER INITIAL BAR
            {
                double value = Series[i];
                if (value > highest) highest = value;
            }

            return highest;
        }

        public static double Highest(int NumBars, IDataSeries Series)
        {
            int BarIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            return Highest(NumBars, BarIndex, Series);
        }

        public static double Lowest(int NumBars, int BarIndex, IDataSeries Series)
        {
            // Same capping as Highest; with NumBars 0 the result stays double.MaxValue.
            if (NumBars > BarIndex) NumBars = BarIndex;
            if (BarIndex == 0)
                return 0;

            int startIndex = BarIndex - NumBars + 1;

            double lowest = double.MaxValue;
            for (int i = startIndex; i <= BarIndex; i++)		// FIRST CALC AFTER INITIAL BAR
            {
                double value = Series[i];
                if (value < lowest) lowest = value;
            }

            return lowest;
        }

        public static double Lowest(int NumBars, IDataSeries Series)
        {
            int BarIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            return Lowest(NumBars, BarIndex, Series);
        }
    }
}
