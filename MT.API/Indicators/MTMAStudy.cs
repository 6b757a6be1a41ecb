/*
 * Extends MAStudy so that Init precomputes every bar. Both constructors pass their arguments
 * straight to the base, one of them adding an offset. Init runs the base setup, then calls
 * Calculate for each index with the host's current bar set to that index, and finally restores the
 * current bar it saved on entry. The other properties are not read by this class.
 */
using Algo.API;
using Algo.API.Indicators;
  


namespace MT.API.Indicators
{
    public class MTMAStudy : MAStudy
    {

        public MTMAStudy(int length, IDataSeries source, MAStudyType type) :
            base(length, source, type) { }

        public MTMAStudy(int length, int offSet, IDataSeries source, MAStudyType type) :
            base(length, offSet, source, type) { }

        public string symbol { get; set; }

        public int timeframe { get; set; }

        public int period { get; set; }

        public int ma_shift { get; set; }

        public int ma_method { get; set; }

        public int applied_price { get; set; }

        public MT4Array<double> array { get; set; }

        public int total { get; set; }

        public override void Init()
        {
            int oldIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            int count = AlgoAPI.GetAPIObject().GetBarCount();

            base.Init();
            // The bound is inclusive, so a bar count of 100 gives 101 Calculate calls, for indexes
            // 0 through 100.
            for (int i = 0; i <= count; i++)
            {
                AlgoAPI.GetAPIObject().SetCurrentBar(i);
                Calculate(i);
            }
            AlgoAPI.GetAPIObject().SetCurrentBar(oldIndex);
        }
    }
}
