/*
 * Forwards buy, sell, short-sell, cancel and replace requests to the API object. Empty or null
 * account, symbol and expiry arguments are filled from defaults read from GlobalObject when the
 * OrderRequest is constructed. Those defaults are read once, so later changes to the current
 * account or symbol reach only new instances. SendOrder is the one method that takes a route
 * argument; the others that pass a route use the stored one. Each method except CancelOrder
 * returns the string from its API call.
 */
using System;

namespace Algo.API.Order
{
    /// <summary>
    /// This class is used to place, replace and cancel orders on the platform.
    /// </summary>
    public class OrderRequest
    {
        /// <summary>
        /// Field initializers run at each construction, capturing the account, symbol, route and
        /// expiry current at that moment.
        /// </summary>
        private string AccountName = GlobalObject.CurrentAccount.AccountName;
        private string Symbol = GlobalObject.CurrentSymbol;
        private string Route = GlobalObject.DefaultRoute;
        private string Expiry = GlobalObject.DefaultExpiry;
        /// <summary>
        /// Passes only account and symbol, so an empty string cannot be sent for either: it is
        /// replaced by the stored default.
        /// </summary>
        public string Buy(string accountName = "", string symbol = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;

            return AlgoAPI.GetAPIObject().Buy(accountName, symbol);
        }

        /// <summary>
        /// Quantity, StopLoss and TakeProfit go through unchecked, and the zero defaults are passed
        /// as they are.
        /// </summary>
        public string BuyMarket(int quantity, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().BuyMarket(accountName, symbol, quantity, Route, expiry, StopLoss, TakeProfit);
        }
        /// <summary>
        /// The API receives quantity and limit, then Route and expiry, then StopLoss and
        /// TakeProfit, which differs from this signature's order.
        /// </summary>
        public string BuyLimit(int quantity, double limit, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().BuyLimit(accountName, symbol, quantity, limit, Route, expiry, StopLoss, TakeProfit);
        }
        public string BuyStop(int quantity, double stop, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().BuyStop(accountName, symbol, quantity, stop, Route, expiry, StopLoss, TakeProfit);
        }
        /// <summary>
        /// The stop-limit and threshold forms carry no stop-loss or take-profit, unlike the market,
        /// limit and stop forms.
        /// </summary>
        public string BuyStopLimit(int quantity, double stop, double limit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().BuyStopLimit(accountName, symbol, quantity, stop, limit, Route, expiry);
        }
        /// <summary>
        /// Both limits go through in this order, with no check that lowerlimit is below upperlimit.
        /// </summary>
        public string BuyThreshold(int quantity, double lowerlimit, double upperlimit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().BuyThreshold(accountName, symbol, quantity, lowerlimit, upperlimit, Route, expiry);
        }
        /// <summary>
        /// Like Buy, this sends only account and symbol, each falling back to the stored default
        /// when empty.
        /// </summary>
        public string Sell(string accountName = "", string symbol = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            return AlgoAPI.GetAPIObject().Sell(accountName, symbol);
        }
        public string SellMarket(int quantity, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellMarket(accountName, symbol, quantity, Route, expiry, StopLoss, TakeProfit);
        }
        public string SellLimit(int quantity, double limit, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellLimit(accountName, symbol, quantity, limit, Route, expiry, StopLoss, TakeProfit);
        }
        public string SellStop(int quantity, double stop, string symbol = "", double StopLoss = 0.0, double TakeProfit = 0.0, string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellStop(accountName, symbol, quantity, stop, Route, expiry, StopLoss, TakeProfit);
        }
        public string SellStopLimit(int quantity, double stop, double limit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellStopLimit(accountName, symbol, quantity, stop, limit, Route, expiry);
        }
        public string SellThreshold(int quantity, double lowerlimit, double upperlimit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellThreshold(accountName, symbol, quantity, lowerlimit, upperlimit, Route, expiry);
        }
        /// <summary>
        /// Like Buy and Sell, this sends only account and symbol, each falling back to the stored
        /// default when empty.
        /// </summary>
        public string SellShort(string accountName = "", string symbol = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            return AlgoAPI.GetAPIObject().SellShort(accountName, symbol);
        }
        /// <summary>
        /// The short-sell forms take no stop-loss or take-profit, unlike their Buy and Sell
        /// counterparts.
        /// </summary>
        public string SellShortMarket(int quantity, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellShortMarket(accountName, symbol, quantity, Route, expiry);
        }
        public string SellShortLimit(int quantity, double limit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellShortLimit(accountName, symbol, quantity, limit, Route, expiry);
        }
        public string SellShortStop(int quantity, double stop, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellShortStop(accountName, symbol, quantity, stop, Route, expiry);
        }
        public string SellShortStopLimit(int quantity, double stop, double limit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellShortStopLimit(accountName, symbol, quantity, stop, limit, Route, expiry);
        }
        public string SellShortThreshold(int quantity, double lowerlimit, double upperlimit, string symbol = "", string accountName = "", string expiry = "")
        {
            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            return AlgoAPI.GetAPIObject().SellShortThreshold(accountName, symbol, quantity, lowerlimit, upperlimit, Route, expiry);
        }

        /// <summary>
        /// A generic entry point that takes side and order type as strings. Only account, symbol,
        /// route and expiry fall back to stored defaults. MMID, fillType ("PART" by default) and
        /// the point values go through as given.
        /// </summary>
        public string SendOrder(string side, string orderType, int qty,
            string symbol = "", double stopPrice = 0, double limitPrice = 0, double SL = 0, double TP = 0, string accountName = "", string expiry = "", string route = "", string MMID = "",string fillType ="PART", double slipOrTrailPoint =0,double  SLTrailingPoint=0, double TPSlipPoint=0)
        {
            // "sell" and "buy" in any letter case become "Ask" and "Bid". Any other side, such as
            // "Ask" itself, is sent unchanged, and a null side throws on ToLower.
            if (side.ToLower() == "sell")
            {
                side = "Ask";
            }
            else if (side.ToLower() == "buy")
            {
                side = "Bid";
            }

            if (string.IsNullOrEmpty(accountName)) accountName = this.AccountName;
            if (string.IsNullOrEmpty(symbol)) symbol = this.Symbol;
            if (string.IsNullOrEmpty(route)) route = this.Route;
            if (string.IsNullOrEmpty(expiry)) expiry = this.Expiry;
            // The API receives side before symbol and orderType after the prices, so its argument
            // order differs from this signature.
            return AlgoAPI.GetAPIObject().SendOrder(accountName, side, symbol, qty, stopPrice, limitPrice, orderType, expiry, SL, TP, route, MMID, fillType,slipOrTrailPoint,SLTrailingPoint,TPSlipPoint);
        }

        /// <summary>
        /// Sends the id as given, with no account or symbol involved.
        /// </summary>
        public void CancelOrder(string sOrderId)
        {
            AlgoAPI.GetAPIObject().Order_Cancel(sOrderId);
        }

        /// <summary>
        /// No defaults apply here, so every price, quantity and type is passed exactly as supplied.
        /// </summary>
        public string ReplaceOrder(string orderID, double dStopPrice, double dLimitPrice, int iNewQuantity, string sNewOrderType)
        {
            return AlgoAPI.GetAPIObject().OrderManager_ReplaceOrder(orderID, dStopPrice, dLimitPrice, iNewQuantity, sNewOrderType);
        }
        /// <summary>
        /// Takes the id from objOrder.OrderID, so a null objOrder throws before the API is called.
        /// </summary>
        public string ReplaceOrder(OrderInfo objOrder, double dStopPrice, double dLimitPrice, int iNewQuantity, string sNewOrderType)
        {
            return AlgoAPI.GetAPIObject().OrderManager_ReplaceOrder(objOrder.OrderID, dStopPrice, dLimitPrice, iNewQuantity, sNewOrderType);
        }
    }
}
