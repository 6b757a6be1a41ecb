/*
 * Gives static access to the current account and to the symbol, default route and default expiry;
 * the last three are fetched from the API object on first read and kept for later reads, while
 * CurrentAccount asks Account anew on every read.
 */
namespace Algo.API
{
    public class GlobalObject
    {
        private static string symbol = string.Empty;
        private static string route = string.Empty;
        private static string expiry = string.Empty;

        public static Account CurrentAccount
        {
            get
            {
                return Account.GetCurrentAccount();
            }
        }

        public static string CurrentSymbol
        {
            get
            {
                // A null or empty answer is not kept, so the API is asked again on the next read;
                // route and expiry behave the same way.
                if (string.IsNullOrEmpty(symbol))
                {
                    symbol = AlgoAPI.GetAPIObject().GetSymbol();
                }
                return symbol;
            }
        }

        public static string DefaultRoute 
        {
            get 
            {
                if (string.IsNullOrEmpty(route))
                {
                    route = AlgoAPI.GetAPIObject().GetDefaultRoute();
                }
                return route;
            }
        }

        public static string DefaultExpiry 
        {
            get 
            {
                if (string.IsNullOrEmpty(expiry))
                {
                    expiry = AlgoAPI.GetAPIObject().GetDefaultExpiry();
                }
                return expiry;
            }
        }

    }
}
