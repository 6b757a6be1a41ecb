namespace Algo.API
{
    /// <summary>
    /// investment asset
    /// </summary>
    public partial class Asset
    {
	    /// <summary>
	    /// Identifies the asset together with SymbolName. Every getter sends this pair to the host.
	    /// </summary>
	    public string AccountID { get; set; }

	    public string SymbolName { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
         public Asset(string accountID, string symbol)
        {
            // Only stores the identifiers, so a symbol that does not exist is not detected here.
            // Call IsExist to check.
            this.AccountID = accountID;
            this.SymbolName = symbol;
        }
 
        /// <summary>
        /// Return the name of this asset
        /// </summary>
        /// <returns>string</returns>
         public string GetName()
         {
             return AlgoAPI.GetAPIObject().Asset_GetName(AccountID, SymbolName);
         }

        /// <summary>
        /// Return the symbol of this asset
        /// </summary>
        /// <returns>string</returns>
         public string GetSymbol()
         {
             return AlgoAPI.GetAPIObject().Asset_GetSymbol(AccountID, SymbolName);
         }

                /// <summary>
        /// Return the position of this asset
        /// </summary>
        /// <returns>int</returns>
        public int GetPosition()
        {
            // The position here is an int, while Account.GetPosition returns a long.
            return AlgoAPI.GetAPIObject().Asset_GetPosition(AccountID, SymbolName);
        }
        
        /// <summary>
        /// Return the open PL of this asset
        /// </summary>
        /// <returns>double</returns>
        public double GetOpenPL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetOpenPL(AccountID, SymbolName);
        }

        /// <summary>
        /// Return Close PL of this asset
        /// </summary>
        /// <returns>double</returns>
        public double GetClosePL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetClosePL(AccountID, SymbolName);
        }

        
        /// <summary>
        /// Return the PL of this asset
        /// </summary>
        /// <returns>double</returns>
        public double GetPL()
        {
            return AlgoAPI.GetAPIObject().Asset_GetPL(AccountID, SymbolName);
        }

        /// <summary>
        /// Return the price of this asset
        /// </summary>
        /// <returns>double</returns>
          public double GetPrice()
         {
             return AlgoAPI.GetAPIObject().Asset_GetPrice(AccountID, SymbolName);
         }

        /// <summary>
        /// Return the quote of this asset
        /// </summary>
        /// <returns>double</returns>
        public double GetQuote()
         {
             return AlgoAPI.GetAPIObject().Asset_GetQuote(AccountID, SymbolName);
         }

        /// <summary>
        /// Whether this asset exists
        /// </summary>
        /// <returns>bool</returns>
        public bool IsExist()
         {
             return AlgoAPI.GetAPIObject().Asset_IsExist(AccountID, SymbolName);
         }

        /// <summary>
        /// Close the net position of this asset
        /// </summary>
        /// <returns>string</returns>
        public string ClosePosition()
         {
             // Sends a close request for the net position to the host and returns the host's
             // string reply unchanged.
             return AlgoAPI.GetAPIObject().Asset_ClosePosition(AccountID, SymbolName);
         }

       /// <summary>
        /// Return the side of this asset
        /// </summary>
        /// <returns>string</returns>
    	public string GetSide()
        {
            // The side is the host's string as given; it is not mapped to any enum.
            return AlgoAPI.GetAPIObject().Asset_GetSide(AccountID, SymbolName);
        }
    }
}
