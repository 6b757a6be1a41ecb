/*
 * Extends TRStudy so that Init, after the base setup, calls Calculate for each bar index from 0
 * through the bar count with the host's current bar set to that index, then restores the original
 * current bar.
 */
using Algo.API;
using Algo.API.Indicators;
  


namespace MT.API.Indicators
{
    public class MTTRStudy : TRStudy
    {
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
