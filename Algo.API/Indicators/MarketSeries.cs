/*
 * Holds one shared price series per field. Each is created on first access of its property and
 * reused after that, so every study reading MarketSeries.Close, for example, fills and reads the
 * same cache.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class MarketSeries
    {
        private static MarketBase open;
        private static MarketBase close;
        private static MarketBase high;
        private static MarketBase low;
        private static MarketBase average;
        private static MarketBase volume;

        public static IDataSeries Open
        {
            get
            {
                if (open == null) open = new Open();
                return open;
            }
        }

        /// <summary>
        /// Close is also the field default for the sources of BollingerStudy, CCIStudy and
        /// ROCStudy.
        /// </summary>
        public static IDataSeries Close
        {
            get
            {
                if (close == null) close = new Close();
                return close;
            }
        }

        public static IDataSeries High
        {
            get
            {
                if (high == null) high = new High();
                return high;
            }
        }

        public static IDataSeries Low
        {
            get
            {
                if (low == null) low = new Low();
                return low;
            }
        }

    }
}
