/*
 * Declares the enumerations shared across the API: bar states, the outputs of several studies,
 * line drawing styles, moving-average kinds, price fields, and parameter kinds and value types.
 * MAStudy.Calculate branches on MAStudyType, and LineInfo stores a LineType that defaults to Line.
 */
namespace Algo.API
{
    #region Enums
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

    /// <summary>
    /// MAStudy.Calculate stores 0 for any value other than these three.
    /// </summary>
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
}
