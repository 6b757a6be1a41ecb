namespace Algo.API
{
    /// <summary>
    /// Market Data
    /// </summary>
    public class MarketData
    {
        /// <summary>
        /// Symbol
        /// </summary>
        public string sysmbol { get; set; }

        /// <summary>
        /// Market Maker ID
        /// </summary>
        public string mmid { get; set; }

        /// <summary>
        /// Entry Side: Ask/Bid
        /// </summary>
        public string side { get; set; }

        /// <summary>
        /// Entry Quantity
        /// </summary>
        public int qty { get; set; }

        /// <summary>
        /// Entry Price
        /// </summary>
        public double price { get; set; }

        /// <summary>
        /// Entry Date {yyyyMMdd}
        /// </summary>
        public string date { get; set; }

        /// <summary>
        /// Entry Time {HHmmss}
        /// </summary>
        public string time { get; set; }
    }
}
