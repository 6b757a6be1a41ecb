/*
 * Declares the factory a study uses to build standard indicator studies over data series, and the
 * shapes of their output. Most studies expose a single Result series, Bollinger exposes three band
 * series, and MACD exposes three series of its own. A study is built once through the factory and
 * its series are then read by bar index, as MovingAverage does: it builds Ma(...).Result in OnInit
 * and reads it in OnCalculate.
 */
using Algo.API.Indicators;

namespace Algo.API.Interface
{
    /// <summary>
    /// Creates the built-in studies; GetIndicator creates any study from its constructor
    /// arguments.
    /// </summary>
    public interface IIndicatorAccess
    {
        T GetIndicator<T>(params object[] args) where T : IndicatorBase;
        IMAStudy Ma(int Length, IDataSeries Source, MAStudyType type);
        IMACDStudy Macd(int fastLength, int slowLength, int smoothing, IDataSeries source);
        ITRStudy TR();
        /// <summary>
        /// Unlike most factories here, ATR and TR take no source series.
        /// </summary>
        IATRStudy ATR(int Length, MAStudyType type);
        ICCIStudy Cci(int Length, IDataSeries Source);
        IROCStudy Roc(int Length, IDataSeries Source);
        IBollingerStudy Bollinger(int Length, int StdDev, IDataSeries Source, MAStudyType type);
        IMeanDevationStudy MeanDevation(int Length, IDataSeries TP, IDataSeries MATP);
        ISD SD(int Length, IDataSeries Source);
    }

    public interface IMAStudy { IDataSeries Result { get; } }
    public interface IATRStudy { IDataSeries Result { get; } }
    public interface ITRStudy { IDataSeries Result { get; } }
    public interface ICCIStudy { IDataSeries Result { get; } }
    public interface IROCStudy { IDataSeries Result { get; } }
    public interface ISD { IDataSeries Result { get; } }
    public interface IMeanDevationStudy { IDataSeries Result { get; } }

    public interface IBollingerStudy
    {
        IDataSeries UpperBB { get; }
        IDataSeries MiddleBB { get; }
        IDataSeries LowerBB { get; }
    }

    public interface IMACDStudy
    {
        IDataSeries Singal { get; }
        IDataSeries Macd { get; }
        IDataSeries Hist { get; }
    }
}
