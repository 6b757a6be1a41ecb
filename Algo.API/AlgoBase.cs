using System.Linq;
using Algo.API.Interface;
using Algo.API.Indicators;
using Algo.API.Drawing;

namespace Algo.API
{
    /// <summary>
    /// AlgoBase from the script,the sample of script must inhert the AlgoBase
    /// </summary>
    public class AlgoBase
    {
        /// <summary>
        /// Static, so every AlgoBase instance shares one accessor. It is created on the first read
        /// of IndicatorAccessor.
        /// </summary>
        private static IIndicatorAccess indicatorAccessor;

        private static Draw draw;

        /// <summary>
        /// indicator accessor
        /// </summary>
        public IIndicatorAccess IndicatorAccessor
        {
            get
            {
                if (indicatorAccessor == null)
                {
                    indicatorAccessor = new IndicatorAccess();
                }
                return indicatorAccessor;
            }
        }

        /// <summary>
        /// chart drawing, shared the same way as the indicator accessor
        /// </summary>
        public Draw Draw
        {
            get
            {
                if (draw == null)
                {
                    draw = new Draw();
                }
                return draw;
            }
        }
    }
}
