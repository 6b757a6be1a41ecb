/*
 * Keeps a starting bar index given at construction, but Calculate writes nothing, so the study
 * yields no values.
 */
namespace Algo.API.Indicators
{
    public class AccDistStudy : IndicatorBase
    {
        private int InitBarIndex;

        public AccDistStudy(int InitBarIndex)
        {
            this.InitBarIndex = InitBarIndex;
        }


        public override void Calculate(int barIndex)
        {
        }
    }
}
