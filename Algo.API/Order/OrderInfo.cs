/*
 * Wraps an order ID and answers each question about the order by calling the API object with that
 * ID at call time, keeping nothing but the ID. OrderManager builds these from the IDs it lists.
 * The public setter retargets the object: after OrderID changes, every getter describes the other
 * order. Repeated calls can return different values if the order changes between them.
 */
namespace Algo.API.Order
{
    public class OrderInfo
    {
        private string orderID;

        public OrderInfo(string _orderID)
        {
            orderID = _orderID;
        }

        public string OrderID
        {
            get { return orderID; }
            set { orderID = value; }
        }

        public string GetSymbol()
        {
            return AlgoAPI.GetAPIObject().Order_GetSymbol(orderID);
        }


        public int GetQty()
        {
            return AlgoAPI.GetAPIObject().Order_GetQty(orderID);
        }


        /// <summary>
        /// Unlike the other getters, this calls the API's GetFilledPrice rather than an
        /// Order_-prefixed method.
        /// </summary>
        public double GetFilledPrice()
        {
            return AlgoAPI.GetAPIObject().GetFilledPrice(orderID);
        }


        public double GetLimitPrice()
        {
            return AlgoAPI.GetAPIObject().Order_GetLimitPrice(orderID);
        }


        public double GetStopPrice()
        {
            return AlgoAPI.GetAPIObject().Order_GetStopPrice(orderID);
        }


        public int GetFilledQty()
        {
            return AlgoAPI.GetAPIObject().Order_GetFilledQty(orderID);
        }


        public string GetOrderType()
        {
            return AlgoAPI.GetAPIObject().Order_GetType(orderID);
        }


        public string GetSide()
        {
            return AlgoAPI.GetAPIObject().Order_GetSide(orderID);
        }


        public bool GetMarketable()
        {
            return AlgoAPI.GetAPIObject().Order_GetMarketable(orderID);
        }


        public string GetRoute()
        {
            return AlgoAPI.GetAPIObject().Order_GetRoute(orderID);
        }


        public string GetStatus()
        {
            return AlgoAPI.GetAPIObject().Order_GetStatus(orderID);
        }


        public string GetAccount()
        {
            return AlgoAPI.GetAPIObject().Order_GetAccount(orderID);
        }

        public double GetStop_Loss()
        {
            return AlgoAPI.GetAPIObject().Order_GetStop_Loss(orderID);
        }

        public double GetTake_Profit()
        {
            return AlgoAPI.GetAPIObject().Order_GetTake_Profit(orderID);
        }


        /// <summary>
        /// These two return the trade date and time as strings from the API; this class does not
        /// parse them.
        /// </summary>
        public string Order_GetTradeDate()
        {
            return AlgoAPI.GetAPIObject().Order_GetTradeDate(orderID);
        }


        public string Order_GetTradeTime()
        {
            return AlgoAPI.GetAPIObject().Order_GetTradeTime(orderID);
        }
    }
}
