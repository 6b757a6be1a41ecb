/*
 * Extends ATRStudy so that Init, after the base setup, runs Calculate on every bar index from 0
 * through the host's bar count inclusive. Before each call it points the host's current bar at
 * that index, and at the end it restores the current bar saved at entry. Init does not read the
 * symbol, timeframe or period properties.
 */
using Algo.API;
using Algo.API.Indicators;



namespace MT.API.Indicators
{
    public class MTATRStudy : ATRStudy
    {

        public MTATRStudy(int length, MAStudyType type) : base(length, type) { }

        public string symbol { get; set; }

        public int timeframe { get; set; }

        public int period { get; set; }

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
