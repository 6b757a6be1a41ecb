/*
 * Extends MACDStudy so that Init precomputes all bars. After the base setup it moves the host's
 * current bar to each index from 0 through the bar count and calls Calculate there, then puts back
 * the current bar saved at entry. The extra properties are not read anywhere in this class.
 */
using Algo.API;
using Algo.API.Indicators;
  

namespace MT.API.Indicators
{
    public class MTMACDStudy : MACDStudy
    {

        public MTMACDStudy(int Fast, int Slow, int Smoothing, IDataSeries Source)
            : base(Fast, Slow, Smoothing, Source) { }

        public string symbol { get; set; }

        public int timeframe { get; set; }

        public int fast_ema_period { get; set; }

        public int slow_ema_period { get; set; }

        public int signal_period { get; set; }

        public int applied_price { get; set; }

        public int mode { get; set; }

        public override void Init()
        {
            int oldIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            int count = AlgoAPI.GetAPIObject().GetBarCount();

            base.Init();
            for (int i = 0; i <= count; i++)
            {
                AlgoAPI.GetAPIObject().SetCurrentBar(i); 

                Calculate(i);
            }
            AlgoAPI.GetAPIObject().SetCurrentBar(oldIndex);
        }
    }
}
