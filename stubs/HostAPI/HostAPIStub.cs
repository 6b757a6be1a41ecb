// Stand-in for the chart program's own API (the native host that loads this runtime, draws the
// chart and routes orders to a broker). It cannot be had here, so this plain class keeps what a
// run gives it in a few collections: bars from a CSV, study inputs, orders and positions. It takes
// its settings from environment variables (HOSTAPI_BARS, HOSTAPI_SYMBOL, HOSTAPI_ACCOUNT,
// HOSTAPI_BALANCE, HOSTAPI_PARAM_<id>) and writes every drawing or output call to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace HostAPI
{
    public class HostAPIStub
    {
        class Bar { public string Date, Time; public double Open, High, Low, Close; public int Volume; }
        class Order { public string Id = "", Account = "", Symbol = "", Side = "", Type = "", Status = "", Route = "", Date = "", Time = ""; public int Qty, FilledQty; public double Stop, Limit, Price, SL, TP; }
        class Position { public long Qty; public double Average, ClosedPL; }
        class Input { public string Name; public object Default; public double Lower, Upper; public List<object> Options = new List<object>(); }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly List<Bar> bars = new List<Bar>();
        readonly Dictionary<string, Input> inputs = new Dictionary<string, Input>();
        readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
        readonly Dictionary<string, Position> positions = new Dictionary<string, Position>();
        readonly Dictionary<int, List<string>> orderLists = new Dictionary<int, List<string>>();
        readonly HashSet<string> depthSymbols = new HashSet<string>();
        readonly string symbol = Setting("SYMBOL"), account = Setting("ACCOUNT");
        readonly double balance = double.Parse(Setting("BALANCE") == "" ? "0" : Setting("BALANCE"), Inv);
        int currentBar, barState, decimals, lastOrderId, lastList, defaultQuantity;
        bool directOrder, tradeVirtual, tradingEnabled;
        string defaultExpiry = "", defaultRoute = "";

        public int FUNCNUM;
        public double RESULT;

        public HostAPIStub(int nativeHostApiPointer)
        {
            string path = Setting("BARS");
            if (path == "") return;
            foreach (string line in File.ReadAllLines(path).Skip(1).Where(l => l.Trim() != ""))
            {
                string[] f = line.Split(',');
                bars.Add(new Bar { Date = f[0], Time = f[1], Open = D(f[2]), High = D(f[3]), Low = D(f[4]), Close = D(f[5]), Volume = int.Parse(f[6], Inv) });
                decimals = Math.Max(decimals, f[5].Contains('.') ? f[5].Length - f[5].IndexOf('.') - 1 : 0);
            }
            currentBar = bars.Count - 1;
        }

        static string Setting(string name) { return Environment.GetEnvironmentVariable("HOSTAPI_" + name) ?? ""; }
        static double D(string s) { return double.Parse(s, Inv); }
        static void Say(string call, params object[] args) { Console.WriteLine("{0}({1})", call, string.Join(", ", args.Select(a => Convert.ToString(a, Inv)))); }
        Bar At(int offset) { return bars[currentBar + offset]; }
        Bar Current { get { return bars[currentBar]; } }
        int Part(int offset, int from, int length, bool time) { return int.Parse((time ? At(offset).Time : At(offset).Date).Substring(from, length), Inv); }

        // Bars
        public double C_OPEN(int k) { return At(k).Open; }
        public double C_HIGH(int k) { return At(k).High; }
        public double C_LOW(int k) { return At(k).Low; }
        public double C_CLOSE(int k) { return At(k).Close; }
        public double C_AVERAGE(int k) { return (At(k).High + At(k).Low + At(k).Close) / 3; }
        public double Bid(int k) { return At(k).Close; }
        public double Ask(int k) { return At(k).Close; }
        public int C_YEAR(int k) { return Part(k, 0, 4, false); }
        public int C_MONTH(int k) { return Part(k, 4, 2, false); }
        public int C_DAY(int k) { return Part(k, 6, 2, false); }
        public int C_HOUR(int k) { return Part(k, 0, 2, true); }
        public int C_MINUTE(int k) { return Part(k, 2, 2, true); }
        public int C_SECOND(int k) { return Part(k, 4, 2, true); }
        public int C_VOLUME(int k) { return At(k).Volume; }
        public void SetCurrentBar(int bar) { currentBar = bar; }
        public int GetCurrentBar() { return currentBar; }
        public int getCurrentBarIndex() { return currentBar; }
        public int getOldestBarIndex() { return 0; }
        public int getBarCount() { return bars.Count - 1; }
        public int getBarState() { return barState; }
        public void setBarState(int state) { barState = state; }
        public bool isHistoryBar() { return false; }
        public string getSymbol() { return symbol; }
        public string getCurSymbol() { return symbol; }

        public int GetHistoryData(int type, IList<double> data)
        {
            Func<Bar, double>[] series = { b => b.Open, b => b.High, b => b.Low, b => b.Close };
            foreach (Bar bar in bars) data.Add(series[type](bar));
            return bars.Count;
        }

        // Study inputs
        public int NewFunctionParameter(string id, int type) { inputs[id] = new Input { Name = id }; return inputs.Count; }
        public void FunctionParameter_SetName(string id, string name) { inputs[id].Name = name; }
        public void FunctionParameter_SetLowerLimit(string id, double value) { inputs[id].Lower = value; }
        public void FunctionParameter_SetUpperLimit(string id, double value) { inputs[id].Upper = value; }
        public void FunctionParameter_AddOption(string id, string text, object value) { inputs[id].Options.Add(value); }
        public void FunctionParameter_SetDefault(string id, object value) { inputs[id].Default = value is bool ? ((bool)value ? 1 : 0) : value; }
        public bool FunctionParameter_IsExistParam(string id) { return inputs.ContainsKey(id); }

        public object FunctionParameter_GetValue(string id)
        {
            if (!inputs.ContainsKey(id)) return null;
            string value = Environment.GetEnvironmentVariable("HOSTAPI_PARAM_" + id);
            return value ?? inputs[id].Default;
        }

        // Output, drawing and display
        public void c_debugPrint(string text) { Say("c_debugPrint", text); }
        public void c_debugPrintln(string text) { Say("c_debugPrintln", text); }
        public void C_ALERT(string text) { Say("C_ALERT", text); }
        public void InterTrace(string text) { Say("InterTrace", text); }
        public void debugClear() { Say("debugClear"); }
        public void c_sendMail(string from, string to, string subject, string content, string smtp, string user, string password) { Say("c_sendMail", from, to, subject, content, smtp, user); }
        public void setStudyTitle(string title) { Say("setStudyTitle", title); }
        public void setPriceStudy(bool price) { Say("setPriceStudy", price); }
        public void setCursorLabelName(string label, int offset) { Say("setCursorLabelName", label, offset); }
        public void setDefaultBarFgColor(uint color, int series) { Say("setDefaultBarFgColor", color, series); }
        public void setDefaultBarBgColor(uint color, int series, double min, double max) { Say("setDefaultBarBgColor", color, series, min, max); }
        public void setShowTitleParameters(bool show) { Say("setShowTitleParameters", show); }
        public void addBand(double value, int style, int thickness, uint color, int tag) { Say("addBand", value, style, thickness, color, tag); }
        public void setStudyMin(double value) { Say("setStudyMin", value); }
        public void setStudyMax(double value) { Say("setStudyMax", value); }
        public void setPlotType(int type, int series) { Say("setPlotType", type, series); }
        public void setBarThickness(int thickness, int series) { Say("setBarThickness", thickness, series); }
        public void setBarFgColor(uint color, int series) { Say("setBarFgColor", color, series); }
        public void setBarBgColor(uint color, int series, double min, double max) { Say("setBarBgColor", color, series, min, max); }
        public void c_DrawBuyTag(int period, double y, int panel, int color) { Say("c_DrawBuyTag", period, y, panel, color); }
        public void c_DrawSellTag(int period, double y, int panel, int color) { Say("c_DrawSellTag", period, y, panel, color); }
        public void c_DrawPositionLine(double y, int panel, int color) { Say("c_DrawPositionLine", y, panel, color); }
        public void c_DeletePositionLineByKey(int panel) { Say("c_DeletePositionLineByKey", panel); }
        public void SetChartComment(string comment, bool add) { Say("SetChartComment", comment, add); }
        public string GetScriptFromFile(string fileName) { return File.ReadAllText(fileName); }
        public void Wait(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
        public void sleep(int seconds) { System.Threading.Thread.Sleep(seconds * 1000); }
        public int c_getRGB(int r, int g, int b) { return (r << 16) | (g << 8) | b; }

        // Trading defaults
        public void setDirectOrder(bool value) { directOrder = value; }
        public bool getDirectOrder() { return directOrder; }
        public void setDefaultExpiry(string value) { defaultExpiry = value; }
        public string getDefaultExpiry() { return defaultExpiry; }
        public void setDefaultQuantity(int value) { defaultQuantity = value; }
        public int getDefaultQuantity() { return defaultQuantity; }
        public void setTradeVirtual(bool value) { tradeVirtual = value; }
        public void EnableTrading() { tradingEnabled = true; }
        public string getDefaultRoute() { return defaultRoute; }

        // Orders
        string Place(string acc, string side, string sym, string type, int qty, double stop, double limit, double sl, double tp, string route)
        {
            var o = new Order { Id = (++lastOrderId).ToString(Inv), Account = acc, Symbol = sym, Side = side, Type = type, Qty = qty, Stop = stop, Limit = limit, SL = sl, TP = tp, Route = route, Date = Current.Date, Time = Current.Time, Status = "Open" };
            orders[o.Id] = o;
            if (!string.IsNullOrEmpty(route)) defaultRoute = route;
            if (type == "Market") Fill(o);
            return o.Id;
        }

        void Fill(Order o)
        {
            o.Status = "Filled";
            o.FilledQty = o.Qty;
            o.Price = Current.Close;
            Position p = PositionOf(o.Account, o.Symbol, true);
            long q = o.Side == "Buy" ? o.Qty : -o.Qty;
            if (p.Qty != 0 && Math.Sign(p.Qty) != Math.Sign(q))
            {
                long closing = Math.Min(Math.Abs(q), Math.Abs(p.Qty));
                p.ClosedPL += closing * (o.Price - p.Average) * Math.Sign(p.Qty);
                if (Math.Abs(q) > Math.Abs(p.Qty)) p.Average = o.Price;
            }
            else
            {
                p.Average = (p.Average * Math.Abs(p.Qty) + o.Price * Math.Abs(q)) / (Math.Abs(p.Qty) + Math.Abs(q));
            }
            p.Qty += q;
        }

        public string c_sendOrder(string acc, string side, string sym, int qty, double price, double price2, string type, string tif, double sl, double tp, string route, string mmid, string fillType, double slip, double slTrail, double tpSlip) { return Place(acc, side == "Bid" ? "Buy" : side == "Ask" ? "Sell" : side, sym, type, qty, price, price2, sl, tp, route); }
        public string c_buy(string acc, string sym) { return Place(acc, "Buy", sym, "Market", defaultQuantity, 0, 0, 0, 0, defaultRoute); }
        public string c_buyMarket(string acc, string sym, int qty, string route, string expiry, double sl, double tp) { return Place(acc, "Buy", sym, "Market", qty, 0, 0, sl, tp, route); }
        public string c_buyLimit(string acc, string sym, int qty, double limit, string route, string expiry, double sl, double tp) { return Place(acc, "Buy", sym, "Limit", qty, 0, limit, sl, tp, route); }
        public string c_buyStop(string acc, string sym, int qty, double stop, string route, string expiry, double sl, double tp) { return Place(acc, "Buy", sym, "Stop", qty, stop, 0, sl, tp, route); }
        public string c_buyStopLimit(string acc, string sym, int qty, double stop, double limit, string route, string expiry) { return Place(acc, "Buy", sym, "StopLimit", qty, stop, limit, 0, 0, route); }
        public string c_buyThreshold(string acc, string sym, int qty, double lower, double upper, string route, string expiry) { return Place(acc, "Buy", sym, "Threshold", qty, lower, upper, 0, 0, route); }
        public string c_sell(string acc, string sym) { return Place(acc, "Sell", sym, "Market", defaultQuantity, 0, 0, 0, 0, defaultRoute); }
        public string c_sellMarket(string acc, string sym, int qty, string route, string expiry, double sl, double tp) { return Place(acc, "Sell", sym, "Market", qty, 0, 0, sl, tp, route); }
        public string c_sellLimit(string acc, string sym, int qty, double limit, string route, string expiry, double sl, double tp) { return Place(acc, "Sell", sym, "Limit", qty, 0, limit, sl, tp, route); }
        public string c_sellStop(string acc, string sym, int qty, double stop, string route, string expiry, double sl, double tp) { return Place(acc, "Sell", sym, "Stop", qty, stop, 0, sl, tp, route); }
        public string c_sellStopLimit(string acc, string sym, int qty, double stop, double limit, string route, string expiry) { return Place(acc, "Sell", sym, "StopLimit", qty, stop, limit, 0, 0, route); }
        public string c_sellThreshold(string acc, string sym, int qty, double lower, double upper, string route, string expiry) { return Place(acc, "Sell", sym, "Threshold", qty, lower, upper, 0, 0, route); }
        public string c_sellShort(string acc, string sym) { return Place(acc, "SellShort", sym, "Market", defaultQuantity, 0, 0, 0, 0, defaultRoute); }
        public string c_sellShortMarket(string acc, string sym, int qty, string route, string expiry) { return Place(acc, "SellShort", sym, "Market", qty, 0, 0, 0, 0, route); }
        public string c_sellShortLimit(string acc, string sym, int qty, double limit, string route, string expiry) { return Place(acc, "SellShort", sym, "Limit", qty, 0, limit, 0, 0, route); }
        public string c_sellShortStop(string acc, string sym, int qty, double stop, string route, string expiry) { return Place(acc, "SellShort", sym, "Stop", qty, stop, 0, 0, 0, route); }
        public string c_sellShortStopLimit(string acc, string sym, int qty, double stop, double limit, string route, string expiry) { return Place(acc, "SellShort", sym, "StopLimit", qty, stop, limit, 0, 0, route); }
        public string c_sellShortThreshold(string acc, string sym, int qty, double lower, double upper, string route, string expiry) { return Place(acc, "SellShort", sym, "Threshold", qty, lower, upper, 0, 0, route); }

        Order OrderOf(string id) { Order o; return orders.TryGetValue(id ?? "", out o) ? o : new Order(); }
        public string Order_getSymbol(string id) { return OrderOf(id).Symbol; }
        public int Order_getQty(string id) { return OrderOf(id).Qty; }
        public double Order_getStopPrice(string id) { return OrderOf(id).Stop; }
        public double Order_getLimitPrice(string id) { return OrderOf(id).Limit; }
        public double Order_getPrice(string id) { return OrderOf(id).Price; }
        public int Order_getFilledQty(string id) { return OrderOf(id).FilledQty; }
        public string Order_getType(string id) { return OrderOf(id).Type; }
        public string Order_getSide(string id) { return OrderOf(id).Side; }
        public bool Order_getMarketable(string id) { return OrderOf(id).Type == "Market"; }
        public string Order_getRoute(string id) { return OrderOf(id).Route; }
        public string Order_getStatus(string id) { return OrderOf(id).Status; }
        public string Order_getAccount(string id) { return OrderOf(id).Account; }
        public double Order_getStop_Loss(string id) { return OrderOf(id).SL; }
        public double Order_getTake_Profit(string id) { return OrderOf(id).TP; }
        public string Order_getTradeDate(string id) { return OrderOf(id).Date; }
        public string Order_getTradeTimer(string id) { return OrderOf(id).Time; }
        public void Order_Cancel(string id) { OrderOf(id).Status = "Cancelled"; }

        public string OrderManager_ReplaceOrder(string id, double price1, double price2, int qty, string type)
        {
            Order o = OrderOf(id);
            o.Stop = price1; o.Limit = price2; o.Qty = qty; o.Type = type;
            return o.Id;
        }

        public int OrderManager_GetOrders_InitArray(string acc, string sym, string status)
        {
            orderLists[++lastList] = orders.Values.Where(o => o.Account == acc && o.Symbol == sym && (status == "AllOrder" || o.Status == status)).Select(o => o.Id).ToList();
            return lastList;
        }

        public int OrderManager_GetOrders_GetArrayCount(int handle) { return orderLists[handle].Count; }
        public string OrderManager_GetOrders_GetOrderID(int handle, int index) { return orderLists[handle][index]; }
        public void OrderManager_GetOrders_CleanUp(int handle) { orderLists.Remove(handle); }

        // Positions and accounts
        Position PositionOf(string acc, string sym, bool create = false)
        {
            Position p;
            if (!positions.TryGetValue(acc + "\n" + sym, out p)) { p = new Position(); if (create) positions[acc + "\n" + sym] = p; }
            return p;
        }

        IEnumerable<Position> PositionsOf(string acc) { return positions.Where(e => e.Key.StartsWith(acc + "\n")).Select(e => e.Value); }
        double OpenPL(Position p) { return p.Qty * (Current.Close - p.Average); }
        double AccountPL(string acc) { return PositionsOf(acc).Sum(p => OpenPL(p) + p.ClosedPL); }
        double Equity(string acc) { return balance + AccountPL(acc); }
        double Required(string acc) { return PositionsOf(acc).Sum(p => Math.Abs(p.Qty) * Current.Close); }

        public string Account_getCurrentAccount() { return account; }
        public string Account_getName(string acc) { return acc; }
        public long Account_getPosition(string acc) { return PositionsOf(acc).Sum(p => p.Qty); }
        public double Account_getOpenPL(string acc) { return PositionsOf(acc).Sum(p => OpenPL(p)); }
        public double Account_getClosePL(string acc) { return PositionsOf(acc).Sum(p => p.ClosedPL); }
        public double Account_getPL(string acc) { return AccountPL(acc); }
        public double Account_getValue(string acc) { return Equity(acc); }
        public long Account_getQty(string acc) { return PositionsOf(acc).Sum(p => Math.Abs(p.Qty)); }
        public int Account_getTickets(string acc) { return orders.Values.Count(o => o.Account == acc); }
        public double Account_getAvailableMargin(string acc) { return Equity(acc) - Required(acc); }
        public long Account_getEquity(string acc) { return (long)Equity(acc); }
        public long Account_getBuying_Power(string acc) { return (long)(Equity(acc) - Required(acc)); }
        public long Account_getLeverage_Ratio(string acc) { return 1; }
        public long Account_getRequiredMargin(string acc) { return (long)Required(acc); }
        public long Account_getMaintenanceMargin(string acc) { return (long)Required(acc); }
        public long Account_getLiquidationMargin(string acc) { return (long)Required(acc); }
        public string Account_getMargin_Radio(string acc) { return (Required(acc) / Equity(acc)).ToString(Inv); }
        public long Account_getCommission(string acc) { return 0; }

        public string Asset_getName(string acc, string sym) { return sym; }
        public string Asset_getSymbol(string acc, string sym) { return sym; }
        public int Asset_getPosition(string acc, string sym) { return (int)PositionOf(acc, sym).Qty; }
        public double Asset_getOpenPL(string acc, string sym) { return OpenPL(PositionOf(acc, sym)); }
        public double Asset_getClosePL(string acc, string sym) { return PositionOf(acc, sym).ClosedPL; }
        public double Asset_getPL(string acc, string sym) { return OpenPL(PositionOf(acc, sym)) + PositionOf(acc, sym).ClosedPL; }
        public double Asset_getPrice(string acc, string sym) { return PositionOf(acc, sym).Average; }
        public double Asset_getQuote(string acc, string sym) { return Current.Close; }
        public bool Asset_IsExist(string acc, string sym) { return positions.ContainsKey(acc + "\n" + sym); }
        public string Asset_getSide(string acc, string sym) { long q = PositionOf(acc, sym).Qty; return q > 0 ? "Long" : q < 0 ? "Short" : "Flat"; }

        public string Asset_ClosePosition(string acc, string sym)
        {
            long q = PositionOf(acc, sym).Qty;
            return Place(acc, q > 0 ? "Sell" : "Buy", sym, "Market", (int)Math.Abs(q), 0, 0, 0, 0, defaultRoute);
        }

        // Quotes and market depth
        public object getQuotePart(string part)
        {
            switch (part.ToUpperInvariant())
            {
                case "SYMBOL": return symbol;
                case "BIDSIZE": case "ASKSIZE": return Current.Volume;
                case "BIDMMID": case "ASKMMID": return defaultRoute;
                case "SPREAD": return 0.0;
                case "QUOTETICK": return double.Parse(Current.Time, Inv);
                default: return Current.Close;
            }
        }

        public double getQuote(string type, string sym) { return Convert.ToDouble(getQuotePart(type), Inv); }
        public int getBidSize(string sym) { return Current.Volume; }
        public int getAskSize(string sym) { return Current.Volume; }
        public int getQuoteAllInfo(string sym) { return string.IsNullOrEmpty(sym) || sym == symbol ? 0 : 1; }
        public int getTick(int type) { return (int)Current.Close; }
        public double c_getPoint(string sym) { return Math.Pow(10, -decimals); }
        public void subscribeMarketDepth(string sym) { depthSymbols.Add(sym); }
        public void unsubscribeMarketDepth(string sym) { depthSymbols.Remove(sym); }

        public int GetMarketDepth(string sym, string quoteType, ref string data)
        {
            if (!depthSymbols.Contains(sym)) return 0;
            data = JsonConvert.SerializeObject(new[] { "Bid", "Ask" }.Select(side => new { sysmbol = sym, mmid = defaultRoute, side, qty = Current.Volume, price = Current.Close, date = Current.Date, time = Current.Time }));
            return 2;
        }
    }
}
