/*
 * Checks Algo.API's account, orders, quotes, market depth, display and JSON helpers over a
 * HostAPIStub reading the bar file. Each test gets a fresh host from Chart.Load and moves its
 * current bar to set fill and quote prices. Orders go out through OrderRequest and are read back
 * through OrderManager and Account. The Display study shows that parameters, outputs and drawing
 * calls reach the host, whose printed calls are captured with Chart.Printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Algo.API;
using Algo.API.Drawing;
using Algo.API.Order;
using HostAPI;
using Xunit;

namespace Zalverix.Tests
{
    /// <summary>
    /// Account, orders, quotes and display of Algo.API over the host stand-in and tests/bars.csv
    /// (closes of bars 5, 10, 15, 19: 11.9, 13.0, 14.0, 15.2; balance 1000).
    /// </summary>
    public class TradingTests
    {
        /// <summary>
        /// A field initializer runs for each test instance, so every test starts with a new host
        /// and no orders.
        /// </summary>
        readonly HostAPIStub host = Chart.Load();

        /// <summary>
        /// A study whose parameters, blue output and OnInit drawings are checked below. Load runs
        /// the hooks a host would call and returns the study's infos.
        /// </summary>
        class Display : UserScript
        {
            [Parameter("Quiet", DefaultValue = false)]
            public bool Quiet { get; set; }
            [Parameter("Offset", MinValue = -50, MaxValue = 50)]
            public int Offset { get; set; }
            [Output("MA", Color = Colors.Blue)]
            public IDataSeries MA { get; set; }
            public override void OnInit() { SetTitle("Display"); Draw.DrawBuyTag(3, 12, null, 1); Draw.DrawPositionLine(null, null, null); }
            public string Load() { LoadInputParam(); preMain(); return GetStudyInfos(); }
        }

        [Fact]
        public void AccountAndAssetFollowTheFills()
        {
            var request = new OrderRequest();
            // Buys 10 at 11.9 on bar 5, buys 10 at 13.0 on bar 10, sells 5 at 14.0 on bar 15, then
            // prices the rest at bar 19's 15.2.
            host.SetCurrentBar(5);
            request.BuyMarket(10);
            host.SetCurrentBar(10);
            request.BuyMarket(10);
            host.SetCurrentBar(15);
            request.SellMarket(5);
            host.SetCurrentBar(19);

            var account = Account.GetCurrentAccount();
            var asset = account.GetAssetBySymbolName();
            Assert.Equal(15, account.GetPosition());
            // The average price (10 × 11.9 + 10 × 13.0) / 20 = 12.45 is kept after the partial
            // sale.
            Assert.Equal(12.45, asset.GetPrice(), 9);
            Assert.Equal(15 * (15.2 - 12.45), account.GetOpenPL(), 9);
            // 1000 plus 41.25 still open plus 7.75 taken on the sale gives 1049.
            Assert.Equal(1000 + 15 * (15.2 - 12.45) + 5 * (14.0 - 12.45), account.GetValue(), 9);

            asset.ClosePosition();
            Assert.Equal(0, asset.GetPosition());
        }

        [Fact]
        public void OrdersArePlacedReplacedCancelledAndListedByStatus()
        {
            var request = new OrderRequest();
            string limit = request.BuyLimit(10, 14.0);
            string stop = request.SellStop(5, 13.0);
            // Replacing the limit keeps its id while raising the price to 14.5 and the quantity to
            // 20.
            Assert.Equal(limit, request.ReplaceOrder(limit, 0, 14.5, 20, "Limit"));
            request.CancelOrder(stop);
            request.SendOrder("buy", "Market", 10);
            // The two market fills net to 10 - 4 = 6.
            request.SendOrder("sell", "Market", 4);

            var manager = new OrderManager();
            var open = Assert.Single(manager.GetOpenOrders());
            Assert.Equal(new object[] { limit, 14.5, 20 }, new object[] { open.OrderID, open.GetLimitPrice(), open.GetQty() });
            Assert.Equal(stop, Assert.Single(manager.GetCancelledOrders()).OrderID);
            // Sides sent in lowercase are reported capitalised.
            Assert.Equal(new[] { "Buy", "Sell" }, manager.GetFilledOrders().Select(o => o.GetSide()));
            Assert.Equal(6, Account.GetCurrentAccount().GetPosition());
        }

        [Fact]
        public void QuoteIsTheCurrentBarAndDepthFollowsTheSubscription()
        {
            host.SetCurrentBar(5);
            var quote = Quote.GetQuote();
            // The symbol comes from HOSTAPI_SYMBOL, and bid and ask both equal bar 5's close.
            Assert.Equal(new object[] { "EUR/USD", 11.9, 11.9 }, new object[] { quote.Symbol, quote.Bid, quote.Ask });

            var api = AlgoAPI.GetAPIObject();
            List<MarketData> rows = null;
            // Without a subscription no depth rows are given.
            Assert.Equal(0, api.GetMarketDepth("EUR/USD", "", ref rows));
            api.subscribeMarketDepth("EUR/USD");
            // After subscribing, a bid row and an ask row are expected, the bid at the close.
            Assert.Equal(2, api.GetMarketDepth("EUR/USD", "", ref rows));
            Assert.Equal(new[] { "Bid", "Ask" }, rows.Select(r => r.side));
            Assert.Equal(11.9, rows[0].price);
            api.unsubscribeMarketDepth("EUR/USD");
            Assert.Equal(0, api.GetMarketDepth("EUR/USD", "", ref rows));
            // Unsubscribing resets the rows to null as well as the count to 0.
            Assert.Null(rows);
        }

        [Fact]
        public void InputsOutputColoursAndDrawingsGoThroughTheHost()
        {
            var study = new Display();
            string infos = null;
            // The drawing calls are printed while Load runs, so they are captured here.
            string output = Chart.Printed(() => infos = study.Load());
            Assert.False(study.Quiet);
            // The output's colour is stored in the host under the output's name.
            Assert.Equal(Convert.ToInt64(Colors.Blue), Convert.ToInt64(host.FunctionParameter_GetValue("MA")));
            // The infos hold the title, then the output's name, its colour as red, green, blue,
            // and 0.
            Assert.Equal("Display*#{'MA','0,0,255',0}", infos);
            // A null colour in DrawBuyTag is expected to reach the host as green.
            Assert.Contains("c_DrawBuyTag(3, 12, 1, " + System.Drawing.Color.Green.ToArgb() + ")", output);
            // with no position the position lines go
            Assert.Contains("c_DeletePositionLineByKey(0)", output);
            Assert.DoesNotContain("c_DrawPositionLine", output);

            // Reads the host's private inputs to see that MinValue and MaxValue became Offset's
            // lower and upper limits.
            var input = ((System.Collections.IDictionary)typeof(HostAPIStub).GetField("inputs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host))["Offset"];
            Assert.Equal(new[] { -50.0, 50.0 }, new[] { "Lower", "Upper" }.Select(limit => (double)input.GetType().GetField(limit).GetValue(input)));
        }

        [Fact]
        public void JsonToolRoundTripsMarketDataAndGivesNullForMalformedText()
        {
            var rows = new List<MarketData> { new MarketData { sysmbol = "EUR/USD", side = "Bid", qty = 3, price = 1.5 } };
            // A list of rows goes out to JSON and back into the same type.
            var back = (List<MarketData>)JsonTool.JsonToObject(JsonTool.ObjectToJson(rows), typeof(List<MarketData>));
            Assert.Equal(new object[] { "EUR/USD", "Bid", 3, 1.5 }, new object[] { back[0].sysmbol, back[0].side, back[0].qty, back[0].price });
            // Truncated JSON is expected to give null, not an exception.
            Assert.Null(JsonTool.JsonToObject("[{\"qty\":", typeof(List<MarketData>)));
        }
    }
}
