using System;

namespace Algo.API
{
    /// <summary>
    /// Account
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Shared by the whole process. It is built on the first call to GetCurrentAccount and
        /// reused after that.
        /// </summary>
        private static Account _Account;
        private static readonly object syncRoot = new object();

        public string AccountID { get; set; }

        public string AccountName { get; set; }

        /// <summary>
        /// Private, so instances come only from GetCurrentAccount. It asks the host once for the
        /// current account ID and that account's name.
        /// </summary>
        private Account()
        {
            // The ID is read only here. Every later getter passes this same ID to the host, so the
            // account stays fixed at the one that was current on first use.
            AccountID = AlgoAPI.GetAPIObject().Account_GetCurrentAccount();
            AccountName = AlgoAPI.GetAPIObject().Account_GetName(AccountID);
        }

        /// <summary>
        /// GetCurrentAccount
        /// </summary>
        /// <returns>Account</returns>
        public static Account GetCurrentAccount()
        {
            // The first call creates the instance inside the lock, checked again there so that
            // only one is built. Later calls return that same instance without taking the lock.
            if (_Account == null)
            {
                lock (syncRoot)
                {
                    if (_Account == null)
                    {
                        _Account = new Account();
                    }
                }
            }
            return _Account;
        }

        /// <summary>
        /// Return the AccountName
        /// </summary>
        /// <returns>string</returns>
        public string GetAccountName()
        {
            // Asks the host every time, while the AccountName property keeps the value read at
            // construction.
            return AlgoAPI.GetAPIObject().Account_GetName(AccountID);
        }
        /// <summary>
        /// This method returns the net position of the account.
        /// </summary>
        /// <returns>long</returns>
        public long GetPosition()
        {
            return AlgoAPI.GetAPIObject().Account_GetPosition(AccountID);
        }

        /// <summary>
        /// This method returns the unrealized PL of the account.
        /// </summary>
        /// <returns>double</returns>
        public double GetOpenPL()
        {
            return AlgoAPI.GetAPIObject().Account_GetOpenPL(AccountID);
        }

        /// <summary>
        /// This method returns the closed PL of the account.
        /// </summary>
        /// <returns>Returns the value of account closed Profit and Loss. </returns>
        public double GetClosePL()
        {
            return AlgoAPI.GetAPIObject().Account_GetClosePL(AccountID);
        }

        /// <summary>
        /// This method returns the PL of the account.
        /// </summary>
        /// <returns>double</returns>
        public double GetPL()
        {
            return AlgoAPI.GetAPIObject().Account_GetPL(AccountID);
        }
        /// <summary>
        /// Returns the value of account.
        /// </summary>
        /// <returns>double</returns>
        public double GetValue()
        {
            return AlgoAPI.GetAPIObject().Account_GetValue(AccountID);
        }
        /// <summary>
        /// Returns the net position of the account.
        /// </summary>
        /// <returns>long</returns>
        public long GetQty()
        {
            return AlgoAPI.GetAPIObject().Account_GetQty(AccountID);
        }
        /// <summary>
        /// Returns the number of total tickets for the account.
        /// </summary>
        /// <returns>int</returns>
        public int GetTickets()
        {
            return AlgoAPI.GetAPIObject().Account_GetTickets(AccountID);
        }
        /// <summary>
        /// Returns the available Balance of this account.
        /// </summary>
        /// <returns>double</returns>
        public double GetAvailableMargin()
        {
            return AlgoAPI.GetAPIObject().Account_GetAvailableMargin(AccountID);
        }
        /// <summary>
        /// Return the asset by specified symbol name
        /// </summary>
        /// <param name="symbolName">symbol name</param>
        /// <returns>Asset</returns>
        public Asset GetAssetBySymbolName(string symbolName = "")
        {
            // A null or empty symbol falls back to the host's current symbol.
            if (String.IsNullOrEmpty(symbolName))
                symbolName = AlgoAPI.GetAPIObject().GetSymbol();
            // A new Asset holds only the two IDs. Its getters query the host live, so no host call
            // happens here.
            return new Asset(AccountID, symbolName);
        }
        /// <summary>
        /// Return the equity of this account
        /// </summary>
        /// <returns>long</returns>
        public long GetEquity()
        {
            return AlgoAPI.GetAPIObject().Account_getEquity(this.AccountID);
        }
        /// <summary>
        /// Return the Buying_Power of this account
        /// </summary>
        public long GetBuying_Power()
        {
            return AlgoAPI.GetAPIObject().Account_getBuying_Power(this.AccountID);
        }
        /// <summary>
        /// Return the leverage_Ratio of this account
        /// </summary>
        /// <returns>long</returns>
        public long GetLeverage_Ratio()
        {
            return AlgoAPI.GetAPIObject().Account_getLeverage_Ratio(this.AccountID);
        }
        /// <summary>
        /// Return the RequiredMargin of this account.
        /// </summary>
        /// <returns>long</returns>
        public long GetRequiredMargin()
        {
            return AlgoAPI.GetAPIObject().Account_getRequiredMargin(this.AccountID);
        }

        /// <summary>
        /// Return the MaintenanceMargin of this account
        /// </summary>
        /// <returns>long</returns>
        public long GetMaintenanceMargin()
        {
            return AlgoAPI.GetAPIObject().Account_getMaintenanceMargin(this.AccountID);
        }

        /// <summary>
        /// Return the LiquidationMargin of this account
        /// </summary>
        /// <returns>long</returns>
        public long GetLiquidationMargin()
        {
            return AlgoAPI.GetAPIObject().Account_getLiquidationMargin(this.AccountID);
        }

        /// <summary>
        /// The margin ratio comes back as the string the host gives, not as a number.
        /// </summary>
        public string GetMargin_Ratio()
        {
            // Reaches the host through Account_getMargin_Radio, spelled as written.
            return AlgoAPI.GetAPIObject().Account_getMargin_Radio(this.AccountID);
        }

        /// <summary>
        /// Return the commission of this account
        /// </summary>
        public long GetCommission()
        {
            return AlgoAPI.GetAPIObject().Account_getCommission(this.AccountID);
        }
    }
}
