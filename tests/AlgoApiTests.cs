/*
 * Checks the Algo.API studies against arithmetic worked by hand from the closes of the bar file,
 * which Chart.Load hands to the API before each test. Each study test builds a study through the
 * shared IndicatorAccess, reads its Result series at chosen bars and compares to 6 to 9 decimals.
 * Bars before a study's window is full are expected to read Common.EmptyValue. The last two tests
 * build DataSeries directly, filling them through onCalculate. One of them also moves the current
 * bar on the API object that Chart.Load installed.
 */
using System.Collections.Generic;
using Algo.API;
using Algo.API.Indicators;
using Xunit;

namespace Zalverix.Tests
{
    /// <summary>
    /// The studies of Algo.API, computed through IndicatorAccess on the closes of tests/bars.csv
    /// (bars 0..5: 10.0, 10.5, 11.0, 10.8, 11.4, 11.9).
    /// </summary>
    public class AlgoApiTests
    {
        readonly IndicatorAccess access = new IndicatorAccess();

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with a freshly installed
        /// host object.
        /// </summary>
        public AlgoApiTests()
        {
            Chart.Load();
        }

        [Fact]
        public void MovingAveragesSimpleExponentialWeighted()
        {
            var simple = access.Ma(3, MarketSeries.Close, MAStudyType.Simple).Result;
            // The window of 3 ending at bar 5 holds bars 3 to 5: 34.1 / 3 = 11.3667.
            Assert.Equal((10.8 + 11.4 + 11.9) / 3, simple[5], 9);
            Assert.Equal((10.0 + 10.5 + 11.0) / 3, simple[2], 9);
            // Bar 1 has only two closes, fewer than the length of 3.
            Assert.Equal(Common.EmptyValue, simple[1]);

            // weight 2 / (3 + 1): 10.0, 10.5, then 10.5 + (11.0 - 10.5) / 2, then 10.75 + (10.8 - 10.75) / 2
            var exponential = access.Ma(3, MarketSeries.Close, MAStudyType.Exponential).Result;
            Assert.Equal(10.775, exponential[3], 9);
            // Bar 1 is expected to equal its own close, not 10.0 + 0.5 × 0.5 = 10.25, so the
            // weighted step first shows at bar 2.
            Assert.Equal(10.5, exponential[1], 9);

            var weighted = access.Ma(3, MarketSeries.Close, MAStudyType.Weighted).Result;
            // Weights run 3, 2, 1 from the newest bar and sum to 6: 64.9 / 6 = 10.8167.
            Assert.Equal((10.8 * 3 + 11.0 * 2 + 10.5) / 6, weighted[3], 9);
            Assert.Equal(Common.EmptyValue, weighted[1]);
        }

        [Fact]
        public void MacdIsFastLessSlowWithItsSignalAndHistogram()
        {
            // fast EMA(2) 10, 10.5, 10.8333, 10.8111; slow EMA(3) 10, 10.5, 10.75, 10.775
            var macd = access.Macd(2, 3, 2, MarketSeries.Close);
            // 10.811111 - 10.775 = 0.036111 at bar 3.
            Assert.Equal(10.811111111 - 10.775, macd.Macd[3], 8);
            // signal EMA(2) of the MACD: 0, 0, 0.0555..., 0.0425...
            Assert.Equal(0.042592593, macd.Singal[3], 8);
            // The histogram is MACD less signal: 0.036111 - 0.042593 = -0.006481.
            Assert.Equal(macd.Macd[3] - macd.Singal[3], macd.Hist[3], 9);
        }

        [Fact]
        public void TrueRangeAndItsAverage()
        {
            var tr = access.TR().Result;
            Assert.Equal(10.8 - 9.8, tr[1], 9);
            // Bar 5 has high 12.2 and low 11.2, so its range is 1.0.
            Assert.Equal(12.2 - 11.2, tr[5], 9);

            var atr = access.ATR(3, MAStudyType.Simple).Result;
            // Simple average of the true ranges of bars 3 to 5: 2.8 / 3 = 0.9333.
            Assert.Equal((0.7 + 1.1 + 1.0) / 3, atr[5], 9);
            Assert.Equal(Common.EmptyValue, atr[2]);
        }

        [Fact]
        public void CciMeasuresDistanceFromTheAverageInMeanDeviations()
        {
            // average 11.3667, mean deviation (0.5667 + 0.0333 + 0.5333) / 3
            var cci = access.Cci(3, MarketSeries.Close).Result;
            // Worked: closes 10.8, 11.4, 11.9 average 11.3667 with mean deviation 0.3778, and
            // (11.9 - 11.3667) / (0.015 × 0.3778) = 94.12.
            Assert.Equal(94.117647059, cci[5], 6);
            Assert.Equal(Common.EmptyValue, cci[0]);
            // the average has no value before bar 2, so neither has the index
            Assert.Equal(Common.EmptyValue, cci[1]);
            // average 10.5, mean deviation 1 / 3
            Assert.Equal(100, cci[2], 9);
        }

        [Fact]
        public void HighestAndLowestAreTakenOverTheWindowWhateverTheirSign()
        {
            var series = new DataSeries();
            // Each bar is calculated on demand by writing the matching entry of the fixed table.
            series.onCalculate = i => series[i] = new[] { 0, -5, -3, -4, 2e9, 3e9 }[i];
            // The window of 3 ending at bar 3 holds -5, -3, -4, so the highest is negative, not a
            // floor of zero.
            Assert.Equal(-3, IndicatorHelper.Highest(3, 3, series));
            // At bar 0 the window holds bar 0 alone.
            Assert.Equal(0, IndicatorHelper.Highest(3, 0, series));
            // The window of 2 ending at bar 5 holds 2e9 and 3e9, so a large lowest value is kept
            // whole.
            Assert.Equal(2e9, IndicatorHelper.Lowest(2, 5, series));
        }

        [Fact]
        public void RocIsThePercentChangeOverLength()
        {
            var roc = access.Roc(3, MarketSeries.Close).Result;
            // Bar 5 against bar 2: (11.9 - 11.0) / 11.0 × 100 = 8.18 percent.
            Assert.Equal((11.9 - 11.0) / 11.0 * 100, roc[5], 9);
            // Bar 2 has no bar three back to compare with.
            Assert.Equal(Common.EmptyValue, roc[2]);
        }

        [Fact]
        public void BollingerBandsAreTheAveragePlusAndMinusDeviations()
        {
            // population deviation of 10.8, 11.4, 11.9
            var sd = access.SD(3, MarketSeries.Close).Result;
            // Mean 11.3667, squared deviations 0.3211, 0.0011 and 0.2844 sum to 0.6067; dividing
            // by 3, not 2, gives 0.2022, whose root is 0.4497.
            Assert.Equal(0.449691252, sd[5], 8);

            var bands = access.Bollinger(3, 2, MarketSeries.Close, MAStudyType.Simple);
            Assert.Equal(11.366666667, bands.MiddleBB[5], 8);
            // 11.3667 + 2 × 0.4497 = 12.2660.
            Assert.Equal(11.366666667 + 2 * 0.449691252, bands.UpperBB[5], 7);
            Assert.Equal(11.366666667 - 2 * 0.449691252, bands.LowerBB[5], 7);
            Assert.Equal(Common.EmptyValue, bands.UpperBB[2]);
        }

        [Fact]
        public void DataSeriesFillsLazilyAndReadsRelativeToTheCurrentBar()
        {
            var calls = new List<int>();
            var series = new DataSeries();
            // Each calculation records the bar it was asked for and stores twice that index.
            series.onCalculate = i => { calls.Add(i); series[i] = i * 2; };

            Assert.Equal(8, series[4]);
            // Reading bar 4 first calculates every earlier bar in order, so the series holds bars
            // 0 to 4.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, calls);
            Assert.Equal(5, series.Count);

            // With the current bar at 10, offset -1 is bar 9, which is filled on demand to 18.
            AlgoAPI.GetAPIObject().SetCurrentBar(10);
            Assert.Equal(18, series.GetValue(-1));
            // From offset 0 a count of -3 runs backwards: bars 10, 9 and 8.
            Assert.Equal(new List<double> { 20, 18, 16 }, series.GetValue(0, -3));
            // Offset -9 is bar 1; a count of 2 runs forward over bars 1 and 2.
            Assert.Equal(new List<double> { 2, 4 }, series.GetValue(-9, 2));
            // Three bars back from bar 1 would pass bar 0, and the result is expected empty, not
            // cut short.
            Assert.Empty(series.GetValue(-9, -3));
        }
    }
}
