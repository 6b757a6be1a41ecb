/*
 * Checks MT.API over the bar file loaded before each test: series arrays, derived price series,
 * iMA, Print and order handling. An MT4Array sized from the host's bars maps MQL-style shifts onto
 * bar positions when IsSeries is set. Orders are sent through one MTUserScript and are then found
 * again by position among open trades and by ticket.
 */
using System;
using System.Collections.Generic;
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
            // With IsSeries set, index 0 is the newest bar and indexes count backwards.
            var array = new MT4Array<double> { IsSeries = true };
            array[0] = 5;
            // Writing index 0 grows the array to all 20 bars, padding the older positions.
            Assert.Equal(20, array.Count);
            Assert.Equal(5, array.GetValue(0));
            array[3] = 7;
            // Shift 3 lands at position 19 - 3 = 16.
            Assert.Equal(7, array.GetValue(16));
            Assert.Equal(7, array[3]);
            Assert.Equal(5, array[0]);

            // Without IsSeries an index is the position itself.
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
            // (12.2 + 11.2 + 11.9) / 3 = 11.7667.
            Assert.Equal((12.2 + 11.2 + 11.9) / 3, MTPriceSeries.Typical[5], 9);
            // The close counts twice: 47.2 / 4 = 11.8.
            Assert.Equal((12.2 + 11.2 + 2 * 11.9) / 4, MTPriceSeries.Weighted[5], 9);
        }

        [Fact]
        public void IMaOnTheLastBarIsTheMeanOfTheLastCloses()
        {
            var script = new MTUserScript();
            // Shift 0 averages bars 17 to 19: 43.7 / 3 = 14.5667.
            Assert.Equal((13.9 + 14.6 + 15.2) / 3, script.iMA("", 0, 3, 0, script.MODE_SMA, script.PRICE_CLOSE, 0), 9);
            // Shift 1 moves the window back one bar, taking 14.4 from bar 16. The symbol is given
            // as 0 here and as "" above, and both read the chart's own data.
            Assert.Equal((14.4 + 13.9 + 14.6) / 3, script.iMA(0, 0, 3, 0, script.MODE_SMA, script.PRICE_CLOSE, 1), 9);
        }

        class Printer : MTUserScript
        {
            /// <summary>
            /// Print is reached from a derived script, as a study would call it.
            /// </summary>
            public void Say(string text) { Print("text: ", text, "."); }
        }

        [Fact]
        public void PrintTakesANullValueAsEmptyText()
        {
            // A null argument is expected to print as nothing between "text: " and ".".
            Assert.Contains("text: .", Chart.Printed(() => new Printer().Say(null)));
        }

        [Fact]
        public void OrdersAreSentSelectedByTicketAndByPositionModifiedAndDeleted()
        {
            var script = new MTUserScript();
            // A market buy fills at once and is left out of the open trades listed below.
            int market = script.OrderSend("EURUSD", MTAPI.OP_BUY, 1.5, 0, 0, 0, 0);
            int limit = script.OrderSend("", MTAPI.OP_BUYLIMIT, 1, 14.0, 0, 0, 0);
            int stop = script.OrderSend("", MTAPI.OP_SELLSTOP, 2, 13.0, 0, 0, 0);
            Assert.True(script.OrderDelete(limit));
            int sellLimit = script.OrderSend("", MTAPI.OP_SELLLIMIT, 1, 16.0, 0, 0, 0);
            // Moves the sell stop from 13.0 to 12.5.
            Assert.True(script.OrderModify(stop, 12.5, 0, 0, DateTime.MaxValue));

            var tickets = new List<int>();
            // The open trades are expected to be the stop and the sell limit only, in the order
            // they were sent.
            for (int i = 0; i < script.OrdersTotal(); i++)
            {
                Assert.True(script.OrderSelect(i, script.SELECT_BY_POS, script.MODE_TRADES));
                tickets.Add(script.OrderTicket());
            }
            Assert.Equal(new[] { stop, sellLimit }, tickets);

            Assert.True(script.OrderSelect(stop, script.SELECT_BY_TICKET));
            // The type, the modified price and the lots come back from the order selected by
            // ticket.
            Assert.Equal(new object[] { MTAPI.OP_SELLSTOP, 12.5, 2.0 }, new object[] { script.OrderType(), script.OrderOpenPrice(), script.OrderLots() });
            Assert.True(script.OrderSelect(market, script.SELECT_BY_TICKET));
            Assert.Equal(1.5, script.OrderLots());
            // Exactly one order is expected in the history.
            Assert.Equal(1, script.OrdersHistoryTotal());
        }
    }
}
