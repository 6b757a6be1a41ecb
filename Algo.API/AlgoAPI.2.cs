using System.Collections.Generic;
using Algo.API.Drawing;
using Algo.API.Order;
using Newtonsoft.Json;


namespace Algo.API
{
    #region Delagates




    #endregion

    #region Enums
    /// <summary>
    /// States a bar event can report: a new bar, the current bar, or all bars.
    /// </summary>
    public enum BarState
    {
        BarState_NewBar,
        BarState_CurrentBar,
        BarState_AllBars,
    }

    public enum BollingerStudyType
    {
        Upper,
        Basis,
        Lower,
    };

    public enum DmiStudyType
    {
        PDI,
        MDI,
        ADX,
        ADXR,
        DMP,
        DMM,
        TR,
    };

    public enum LineType
    {
        Line,
        Bar,
    };

    public enum MAStudyType
    {
        Simple,
        Exponential,
        Weighted,
    };

    /// <summary>
    /// Names are those of the MarketSeries properties, which UserScript looks up by name.
    /// </summary>
    public enum MarketType
    {
        Open,
        High,
        Low,
        Close,
    };

    public enum ParamType
    {
        NoParam,
        Input,
        OutPut,
    };

    public enum ParamValueType
    {
        Int,
        Double,
        String,
        Boolean,
        Option,
        Color,
        Other,
    };
    #endregion

    /// <summary>
    /// Indexed bar series; GetValue takes an index relative to the latest bar, and the second
    /// overload returns number values.
    /// </summary>
    public interface IDataSeries
    {
        double this[int index] { get; set; }

        int Count { get; }
        double GetValue(int relativeIndex);
        List<double> GetValue(int relativeIndex,int number);
        /// <summary>
        /// Callers set this delegate to be told when a bar is calculated.
        /// </summary>
        CalcuteEvent onCalculate
        {
            get;
            set;
        }
    }
}
