namespace Algo.API.Indicators
{
    /// <summary>
    /// This class Indicates that the derived classes are
    /// technical indicators.
    /// </summary>
    public class IndicatorBase : AlgoBase, IIndicator
    {
        /// <summary>
        /// Both hooks do nothing by default; derived studies override the ones they need.
        /// </summary>
        public virtual void Init()
        {
        }

        public virtual void Calculate(int barIndex)
        {
        }
    }
}
