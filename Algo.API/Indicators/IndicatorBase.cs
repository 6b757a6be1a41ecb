namespace Algo.API.Indicators
{
    public interface IIndicator
    {
        void Init();
        void Calculate(int barIndex);
    }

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
