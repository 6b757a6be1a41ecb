/*
 * Supplies low prices, fetching each bar from the API object when it is read.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class Low : MarketBase
    {
        public override void Calculate(int barIndex)
        {
            this[barIndex] = AlgoAPI.GetAPIObject().Low(barIndex);
        }
    }
}
