/*
 * Fills one indicator buffer with a simple moving average of closes, computing only the bars not
 * done yet. The constructor declares one buffer, OnInit binds it as index 0, and OnCalculate fills
 * shifts from iMA.
 */
using Algo.API;
using MT.API;

/// <summary>
/// The MT way to the same moving average: one index buffer filled from iMA.
/// </summary>
public class MTMovingAverage : MTUserScript
{
    [Parameter("Period", DefaultValue = 5)]
    public int Period = 5;

    private MT4Array<double> buffer = new MT4Array<double>();

    public MTMovingAverage()
    {
        CompilerOption = new MT4CompilerOption { IndicatorChartWindow = true, IndicatorBuffers = 1 };
    }

    public override int OnInit()
    {
        IndicatorShortName("MA(" + Period + ")");
        SetIndexBuffer(0, buffer);
        return INIT_SUCCEEDED;
    }

    public override int OnCalculate(int rates_total, int prev_calculated, MT4Array<System.DateTime> time, MT4Array<double> open, MT4Array<double> high, MT4Array<double> low, MT4Array<double> close, MT4Array<long> tick_volume, MT4Array<long> volume, MT4Array<int> spread)
    {
        // For 100 bars and prev_calculated 0, shifts run from 99 down to 0. Returning rates_total
        // makes the next call with 101 bars start at shift 0.
        for (int shift = rates_total - 1 - prev_calculated; shift >= 0; shift--)
        {
            buffer[shift] = iMA(Symbol(), 0, Period, 0, MODE_SMA, PRICE_CLOSE, shift);
        }
        return rates_total;
    }
}
