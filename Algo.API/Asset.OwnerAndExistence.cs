/*
 * Passes asset name and existence lookups for an account and symbol straight to the shared API
 * object, with nothing cached.
 */
namespace Algo.API
{
    public partial class Asset
    {
        public string GetOwnerName()
        {
            return AlgoAPI.GetAPIObject().Asset_GetName(AccountID, SymbolName);
        }


        public static bool Asset_IsExist(string accountName, string symbolName)
        {
            return AlgoAPI.GetAPIObject().Asset_IsExist(accountName, symbolName);
        }
    }
}
