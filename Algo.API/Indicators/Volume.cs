/*
 * A study whose Calculate does nothing, so it yields no values.
 */
using Algo.API.Interface;

namespace Algo.API.Indicators
{
    public class Volume : IndicatorBase
    {
        public override void Calculate(int barIndex)
        {
        }
    }
}
