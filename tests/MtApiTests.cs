using MT.API;
using Xunit;

namespace Zalverix.Tests
{
    /// <summary>
    /// MT.API over tests/bars.csv: 20 bars, so the host's bar count is 19 and Bars is 20.
    /// </summary>
    public class MtApiTests
    {
        public MtApiTests()
        {
            Chart.Load();
        }

        [Fact]
        public void SeriesArrayMapsIndexZeroToTheLastBarAndPadsTheGap()
        {
            var array = new MT4Array<double> { IsSeries = true };
            array[0] = 5;
            Assert.Equal(20, array.Count);
            Assert.Equal(5, array.GetValue(0));
            array[3] = 7;
            Assert.Equal(7, array.GetValue(16));
            Assert.Equal(7, array[3]);
            Assert.Equal(5, array[0]);

            var plain = new MT4Array<double>();
            plain[0] = 1;
            plain[1] = 2;
            Assert.Equal(2, plain[1]);
        }

        [Fact]
        public void PriceSeriesMedianTypicalWeighted()
        {
            // bar 5: high 12.2, low 11.2, close 11.9
            Assert.Equal((12.2 + 11.2) / 2, MTPriceSeries.Median[5], 9);
            Assert.Equal((12.2 + 11.2 + 11.9) / 3, MTPriceSeries.Typical[5], 9);
            Assert.Equal((12.2 + 11.2 + 2 * 11.9) / 4, MTPriceSeries.Weighted[5], 9);
        }

        [Fact]
        public void IMaOnTheLastBarIsTheMeanOfTheLastCloses()
        {
            var script = new MTUserScript();
            Assert.Equal((13.9 + 14.6 + 15.2) / 3, script.iMA("", 0, 3, 0, script.MODE_SMA, script.PRICE_CLOSE, 0), 9);
            Assert.Equal((14.4 + 13.9 + 14.6) / 3, script.iMA(0, 0, 3, 0, script.MODE_SMA, script.PRICE_CLOSE, 1), 9);
        }

        [Fact]
        public void OrderLotsGivesFractionsOfALot()
        {
            var script = new MTUserScript();
            int ticket = script.OrderSend("", MTAPI.OP_BUY, 1.5, 0, 0, 0, 0);
            Assert.True(script.OrderSelect(ticket, script.SELECT_BY_TICKET));
            Assert.Equal(1.5, script.OrderLots());
        }
    }
}
