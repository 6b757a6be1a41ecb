using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class IndicatorHelper
    {
        public static double Highest(int NumBars, int BarIndex, IDataSeries Series)
        {
            // The window is capped at BarIndex bars, so bar 0 is never included unless NumBars is
            // 0 or less.
            if (NumBars > BarIndex) NumBars = BarIndex;
            if (BarIndex == 0)
                return 0;
            int startIndex = BarIndex - NumBars + 1;           // START BACKWARDS AT SPECIFIED BAR

            double n_max = double.MinValue;
            for (int i = startIndex; i <= BarIndex; i++)		// FIRST CALC AFTER INITIAL BAR
            {
                double n_val = Series[i];
                if (n_val > n_max) n_max = n_val;
            }

            return n_max;
        }

        public static double Highest(int NumBars, IDataSeries Series)
        {
            // Uses the platform's current bar as the window end.
            int BarIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            return Highest(NumBars, BarIndex, Series);
        }

        public static double Lowest(int NumBars, int BarIndex, IDataSeries Series)
        {
            if (NumBars > BarIndex) NumBars = BarIndex;
            // Bar 0 returns 0 without reading the series.
            if (BarIndex == 0)
                return 0;

            int startIndex = BarIndex - NumBars + 1;

            double n_min = double.MaxValue;
            for (int i = startIndex; i <= BarIndex; i++)		// FIRST CALC AFTER INITIAL BAR
            {
                double n_val = Series[i];
                if (n_val < n_min) n_min = n_val;
            }

            return n_min;
        }

        public static double Lowest(int NumBars, IDataSeries Series)
        {
            int iBarIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            return Lowest(NumBars, iBarIndex, Series);
        }
    }
}
