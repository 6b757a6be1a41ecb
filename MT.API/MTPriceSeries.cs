/*
 * Computes three derived price series from the host's high, low and close prices, each exposed as
 * one shared instance that MTPriceSeries creates on first access. Each Calculate saves the host's
 * current bar and sets it to 0. It then writes the bar's value through the indexer inherited from
 * MarketBase and restores the saved bar.
 */
using Algo.API;
using Algo.API.Indicators;

namespace MT.API
{
    public class MTPriceSeries
    {
        /// <summary>
        /// Kept in static fields, so every caller of a property gets the same instance after the
        /// first access creates it.
        /// </summary>
        private static IDataSeries median;
        private static IDataSeries typical;
        private static IDataSeries weighted;

        public static IDataSeries Median
        {
            get
            {
                if (median == null)
                {
                    median = new Median();
                }
                return median;
            }
        }

        public static IDataSeries Typical
        {
            get
            {
                if (typical == null)
                {
                    typical = new Typical();
                }
                return typical;
            }
        }

        public static IDataSeries Weighted
        {
            get
            {
                if (weighted == null)
                {
                    weighted = new Weighted();
                }
                return weighted;
            }
        }
    }



    public class Median : MarketBase
    {
        public override void Calculate(int barIndex)
        {
            int oldindex = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);

            // Example: a high of 12 and a low of 8 give 10.
            this[barIndex] = (AlgoAPI.GetAPIObject().High(barIndex) + AlgoAPI.GetAPIObject().Low(barIndex)) / 2;

            AlgoAPI.GetAPIObject().SetCurrentBar(oldindex);
        }
    }


    public class Typical : MarketBase
    {
        public override void Calculate(int barIndex)
        {
            int oldindex = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);

            // Example: high 12, low 8 and close 11 give 31 / 3, about 10.33.
            this[barIndex] = (AlgoAPI.GetAPIObject().High(barIndex) + AlgoAPI.GetAPIObject().Low(barIndex) + AlgoAPI.GetAPIObject().Close(barIndex)) / 3;

            AlgoAPI.GetAPIObject().SetCurrentBar(oldindex);
        }
    }

    public class Weighted : MarketBase
    {
        public override void Calculate(int barIndex)
        {
            int oldindex = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);

            // Close counts twice: high 12, low 8 and close 11 give (12 + 8 + 22) / 4 = 10.5.
            this[barIndex] = (AlgoAPI.GetAPIObject().High(barIndex) + AlgoAPI.GetAPIObject().Low(barIndex) + 2 * AlgoAPI.GetAPIObject().Close(barIndex)) / 4;

            AlgoAPI.GetAPIObject().SetCurrentBar(oldindex);
        }
    }

}
