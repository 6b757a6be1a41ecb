/*
 * Builds a Quote snapshot from the API. Either GetQuote overload first asks GetQuoteAllInfo to
 * load quote data, without a symbol or for the given one. A state of 0 leads to GetNewQuote, which
 * reads each field by its part name and converts it. Any other state yields a Quote whose strings
 * are null and whose numbers are 0.
 */
using System;

namespace Algo.API
{
    /// <summary>
    /// 一般可以當成報價的來源
    /// </summary>
    public class Quote
    {
        /// <summary>
        /// 貨幣種類
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// 買價
        /// </summary>
        public double Bid { get; set; }

        /// <summary>
        /// 賣價
        /// </summary>
        public double Ask { get; set; }

        /// <summary>
        /// 買張數
        /// </summary>
        public double BidSize { get; set; }

        /// <summary>
        /// 賣張數
        /// </summary>
        public double AskSize { get; set; }

        /// <summary>
        /// 買mmid
        /// </summary>
        public string BidMMID { get; set; }

        /// <summary>
        /// 賣mmid
        /// </summary>
        public string AskMMID { get; set; }

        /// <summary>
        /// 買賣價差
        /// </summary>
        public double Spread { get; set; }

        /// <summary>
        /// 時間
        /// </summary>
        public double QuoteTick { get; set; }


        /// <summary>
        /// 取得Quote
        /// </summary>
        /// <returns>Quote</returns>
        public static Quote GetQuote()
        {
            // A failed load is not thrown; callers can recognize the empty Quote by its null
            // Symbol.
            int state = AlgoAPI.GetAPIObject().GetQuoteAllInfo();
            if (state == 0)
            {
                return GetNewQuote();
            }
            else
            {
                return new Quote();
            }
        }

        /// <summary>
        /// 取得單一貨幣的quote
        /// </summary>
        /// <param name="symbol">貨幣(EUR/USD)</param>
        /// <returns>Quote</returns>
        public static Quote GetQuote(string symbol)
        {
            int state = AlgoAPI.GetAPIObject().GetQuoteAllInfo(symbol);
            if (state == 0)
            {
                return GetNewQuote();
            }
            else
            {
                return new Quote();
            }
        }

        /// <summary>
        /// Takes no symbol, so every part comes from the API state left by the preceding
        /// GetQuoteAllInfo; both GetQuote overloads call it only after that returned 0.
        /// </summary>
        private static Quote GetNewQuote()
        {
            Quote quote = new Quote();
            quote.Symbol = AlgoAPI.GetAPIObject().GetQuotePart("SYMBOL").ToString();
            quote.Bid = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("BID"));
            quote.Ask = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("ASK"));
            quote.BidSize = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("BIDSIZE"));
            quote.AskSize = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("ASKSIZE"));
            quote.BidMMID = AlgoAPI.GetAPIObject().GetQuotePart("BIDMMID").ToString();
            quote.AskMMID = AlgoAPI.GetAPIObject().GetQuotePart("ASKMMID").ToString();
            quote.Spread = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("SPREAD"));
            quote.QuoteTick = Convert.ToDouble(AlgoAPI.GetAPIObject().GetQuotePart("QUOTETICK"));
            return quote;
        }
    }
}
