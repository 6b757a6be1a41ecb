/*
 * Lists orders as OrderInfo objects. GetOrders asks the API to build an order array for an
 * account, symbol and status, reads the count and each ID through the returned handle, then
 * releases the handle. GetOpenOrders, GetFilledOrders and GetCancelledOrders fill blank arguments
 * from the fields captured at construction and pass a fixed status through GetFilterOrders.
 * GetFilterOrders fills blanks the same way before calling GetOrders.
 */
using System.Collections.Generic;

namespace Algo.API.Order
{
    public class OrderManager
    {
        /// <summary>
        /// Read once when the manager is built, so the filtered helpers keep these values even if
        /// the current account changes, whereas GetOrders with blank arguments asks Account and the
        /// API at call time.
        /// </summary>
        private string AccountName = GlobalObject.CurrentAccount.AccountName;
        private string CurrentSymbol = GlobalObject.CurrentSymbol;



        public List<OrderInfo> GetOrders(string sAccountName = "", string sSymbolName = "", string statusCondition = "")
        {
            List<OrderInfo> lst = new List<OrderInfo>();
            if (string.IsNullOrEmpty(sAccountName))
	        {
                sAccountName = Account.GetCurrentAccount().GetAccountName();
	        }
            if (string.IsNullOrEmpty(sSymbolName))
            {
                sSymbolName = AlgoAPI.GetAPIObject().GetSymbol();
            }
            if (string.IsNullOrEmpty(statusCondition))
            {
                // A blank status becomes AllOrder; the helpers below pass Open, Filled or
                // Cancelled instead.
                statusCondition = "AllOrder";
            }
        
            // The handle names a list held by the API; the count and the IDs at indexes 0 to total
            // - 1 are read through it, and it must not be used after CleanUp releases it.
            int handle = AlgoAPI.GetAPIObject().OrderManager_GetOrders_InitArray(sAccountName, sSymbolName, statusCondition);
            int total = AlgoAPI.GetAPIObject().OrderManager_GetOrders_GetArrayCount(handle);
    
            for (int i = 0; i < total; i++)
            {
                lst.Add(new OrderInfo(AlgoAPI.GetAPIObject().OrderManager_GetOrders_GetOrderID(handle, i)));
            }

            AlgoAPI.GetAPIObject().OrderManager_GetOrders_CleanUp(handle);

            return lst;
        }



        public List<OrderInfo> GetFilterOrders(string accountName, string symbolName, string statusCondition)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                accountName = AccountName;
            }
            if (string.IsNullOrEmpty(symbolName))
            {
                symbolName = CurrentSymbol; 
            }
            return GetOrders(accountName, symbolName, statusCondition);
        }


        public List<OrderInfo> GetOpenOrders(string sAccountName = "", string sSymbolName = "")
        {
            if (string.IsNullOrEmpty(sAccountName))
            {
                sAccountName = AccountName;
            }
            if (string.IsNullOrEmpty(sSymbolName))
            {
                sSymbolName = CurrentSymbol;
            }
            return GetFilterOrders(sAccountName, sSymbolName, "Open");
        }


        public List<OrderInfo> GetFilledOrders(string sAccountName = "", string sSymbolName = "")
        {
            if (string.IsNullOrEmpty(sAccountName))
            {
                sAccountName = AccountName;
            }
            if (string.IsNullOrEmpty(sSymbolName))
            {
                sSymbolName = CurrentSymbol;
            }

            return GetFilterOrders(sAccountName, sSymbolName, "Filled");
        }


        public List<OrderInfo> GetCancelledOrders(string sAccountName = "", string sSymbolName = "")
        {
            if (string.IsNullOrEmpty(sAccountName))
            {
                sAccountName = AccountName;
            }
            if (string.IsNullOrEmpty(sSymbolName))
            {
                sSymbolName = CurrentSymbol;
            }

            return GetFilterOrders(sAccountName, sSymbolName, "Cancelled");
        }

    }
}
