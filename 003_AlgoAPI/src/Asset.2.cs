namespace Algo.API
{
    /// <summary>
    /// Handle for one account's position in one symbol; every getter asks the host live, nothing is
    /// cached.
    /// </summary>
    public class Asset
    {
        /// <summary>
        /// IDs are stored upper-cased, so lookups use upper-case account and symbol.
        /// </summary>
        internal Asset(string _accountID, string _name2)
        {
            AccountID = _accountID.ToUpper();
            symbolName = _name2.ToUpper();
        }

        public string AccountID { get; set; }
        public string symbolName { get; set; }


        public string GetOwnerName()
        {
            return AlgoAPI.GetAPIObject().Asset_GetName(AccountID, symbolName);
        }


        public int GetPosition()
        {
            return AlgoAPI.GetAPIObject().Asset_GetPosition(AccountID, symbolName);
        }


        public double GetOpenPL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetOpenPL(AccountID, symbolName);
        }


        public double GetClosePL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetClosePL(AccountID, symbolName);
        }


        public double GetPL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetPL(AccountID, symbolName);
        }


        public double GetPrice()
        {
            return AlgoAPI.GetAPIObject().Asset_GetPrice(AccountID, symbolName);
        }


        public double GetQuote()
        {
            return AlgoAPI.GetAPIObject().Asset_GetQuote(AccountID, symbolName);
        }


        public string GetSymbol()
        {
            return AlgoAPI.GetAPIObject().Asset_GetSymbol(AccountID, symbolName);
        }


        /// <summary>
        /// Returns the host's reply text as is.
        /// </summary>
        public string ClosePosition()
        {
            return AlgoAPI.GetAPIObject().Asset_ClosePosition(AccountID, symbolName);
        }


        public static bool Asset_IsExist(string accountName, string symbolName2)
        {
            return AlgoAPI.GetAPIObject().Asset_IsExist(accountName, symbolName2);
        }

        public string GetSide()
        {
            return AlgoAPI.GetAPIObject().Asset_GetSide(AccountID, symbolName);
        }
    }
}
