using System.Linq;
using Algo.API.Interface;
using Algo.API.Indicators;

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
    }
}
