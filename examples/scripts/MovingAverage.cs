using Algo.API;
using Algo.API.Indicators;

/// <summary>
/// Simple moving average of the closes, its length an input of the study.
/// </summary>
public class MovingAverage : UserScript
{
    [Parameter("Length", DefaultValue = 5)]
    public int Length { get; set; }

    [Output("MA")]
    public IDataSeries MA { get; set; }

    private IDataSeries average;

    public override void OnInit()
    {
        SetTitle("MA(" + Length + ")");
        average = IndicatorAccessor.Ma(Length, MarketSeries.Close, MAStudyType.Simple).Result;
    }

    public override void OnCalculate(int barIndex)
    {
        MA[barIndex] = average[barIndex];
    }
}
