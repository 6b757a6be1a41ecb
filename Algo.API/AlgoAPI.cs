/*
 * Routes script calls to one host stub kept in a static field, so SetAPIObject must run before any
 * other member, or the first stub access throws NullReferenceException. GetAPIObject hands out a
 * lazily created shared AlgoAPI. Because the stub field is static, every instance reaches the same
 * host object. Most members pass their arguments and the host's return value through unchanged.
 * The bar price reads move the host's current bar to 0 and then put it back, GetPoint fills in the
 * chart symbol for an empty argument, and GetMarketDepth turns the host's JSON text into
 * MarketData objects.
 */
using System;
using System.Collections.Generic;
using HostAPI;
using Newtonsoft.Json;

namespace Algo.API
{
	/// <summary>
	/// host API proxy
	/// </summary>
	public class AlgoAPI
	{
        /// <summary>
        /// Shared by every AlgoAPI instance and null until SetAPIObject runs; the forwarding
        /// members below dereference it without any null check.
        /// </summary>
        private static HostAPIStub hostAPIStub;

        /// <summary>
        /// Cached instance returned by GetAPIObject; it stays null until the first call to that
        /// method.
        /// </summary>
        private static AlgoAPI api;

        /// <summary>
        /// The constructor is public, so other instances can exist beside the cached one; they all
        /// forward to the same static stub.
        /// </summary>
        public AlgoAPI()
        {
        }

        /// <summary>
        /// Creates the cached instance when the field is null, then returns it. No lock is taken,
        /// but since AlgoAPI keeps its stub in a static field, any instance created here forwards
        /// to the same host object.
        /// </summary>
        public static AlgoAPI GetAPIObject()
        {
            // API object
            if (api == null)
            {
                api = new AlgoAPI();
            }

            return api;
        }

        /// <summary>
        /// Installs the stub used by all members; calling it again switches every existing AlgoAPI
        /// instance to the new stub at once, because the field is static.
        /// </summary>
        public static void SetAPIObject(HostAPIStub obj)
        {
            hostAPIStub = obj;
        }

        /// <summary>
        /// Reads and writes go straight to the stub's FUNCNUM, so the value lives in the host
        /// object rather than in this class.
        /// </summary>
        public int Funcnum { get => hostAPIStub.FUNCNUM; set => hostAPIStub.FUNCNUM = value; }

        /// <summary>
        /// Same pass-through as Funcnum, against the stub's RESULT.
        /// </summary>
        public double Result { get => hostAPIStub.RESULT; set => hostAPIStub.RESULT = value; }

        /// <summary>
        /// Saves the host's current bar, sets it to 0 for the C_OPEN read of barIndex, then
        /// restores the saved bar so the caller sees no change. For example, with the current bar
        /// at 57, Open(3) reads with the bar at 0 and leaves it at 57 again. If C_OPEN throws, the
        /// restore step does not run.
        /// </summary>
        public double Open(int barIndex)
        {
            // GetAPIObject() and the direct hostAPIStub call reach the same static stub, so mixing
            // the two here changes nothing.
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.C_OPEN(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);

            return result;
        }

        /// <summary>
        /// Same save, zero, read and restore sequence as Open, through the stub's C_CLOSE.
        /// </summary>
        public double Close(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.C_CLOSE(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Same sequence as Open, through C_HIGH.
        /// </summary>
        public double High(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.C_HIGH(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Same sequence as Open, through C_LOW.
        /// </summary>
        public double Low(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.C_LOW(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Same sequence as Open, through the stub's Bid.
        /// </summary>
        public double BarBid(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.Bid(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Same sequence as Open, through the stub's Ask.
        /// </summary>
        public double BarAsk(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.Ask(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Same sequence as Open, through C_AVERAGE.
        /// </summary>
        public double Average(int barIndex)
        {
            int currentBarIndex = GetAPIObject().GetCurrentBar();
            GetAPIObject().SetCurrentBar(0);
            double result = hostAPIStub.C_AVERAGE(barIndex);
            GetAPIObject().SetCurrentBar(currentBarIndex);
            return result;
        }

        /// <summary>
        /// Passes the enum's numeric value and the list to the host, and returns the host's int
        /// result unchanged. Because the method is internal, only this assembly can call it.
        /// </summary>
        internal int GetHistoryData(MarketType type, IList<double> data)
        {
            return hostAPIStub.GetHistoryData((int)type, data);
        }

        /// <summary>
        /// Unlike the price reads above, the date and time parts pass barIndex through without
        /// resetting the current bar, so they read with whatever current bar the host holds at that
        /// moment.
        /// </summary>
        public int Year(int barIndex)
        {
            return hostAPIStub.C_YEAR(barIndex);
        }

        public int Month(int barIndex)
        {
            return hostAPIStub.C_MONTH(barIndex);
        }

        public int Day(int barIndex)
        {
            return hostAPIStub.C_DAY(barIndex);
        }

        public int Hour(int barIndex)
        {
            return hostAPIStub.C_HOUR(barIndex);
        }

        public int Minute(int barIndex)
        {
            return hostAPIStub.C_MINUTE(barIndex);
        }

        public int Second(int barIndex)
        {
            return hostAPIStub.C_SECOND(barIndex);
        }

        /// <summary>
        /// Also read without the current bar reset, like Year through Second.
        /// </summary>
        public int Volume(int barIndex)
        {
            return hostAPIStub.C_VOLUME(barIndex);
        }

        public void Alert(string str)
        {
            hostAPIStub.C_ALERT(str);
        }

        public void DebugClear()
        {
            hostAPIStub.debugClear();
        }

        public void DebugPrint(string debugContent)
        {
            hostAPIStub.c_debugPrint(debugContent);
        }

        public void DebugPrintln(string debugContent)
        {
            hostAPIStub.c_debugPrintln(debugContent);
        }

        /// <summary>
        /// Sets the host's current bar; each price read above calls this twice, first with 0 and
        /// then with the saved value.
        /// </summary>
        public void SetCurrentBar(int barIndex)
        {
            hostAPIStub.SetCurrentBar(barIndex);
        }

        /// <summary>
        /// The value returned here is what the price reads save and later restore.
        /// </summary>
        public int GetCurrentBar()
        {
            return hostAPIStub.GetCurrentBar();
        }

        public int GetBarState()
        {
            return hostAPIStub.getBarState();
        }

        public string GetSymbol()
        {
            return hostAPIStub.getSymbol();
        }

        public string GetCurSymbol()
        {
            return hostAPIStub.getCurSymbol();
        }

        public int GetOldestBarIndex()
        {
            return hostAPIStub.getOldestBarIndex();
        }

        /// <summary>
        /// Forwards to getCurrentBarIndex, a different host call from the GetCurrentBar above.
        /// </summary>
        public int GetCurrentBarIndex()
        {
            return hostAPIStub.getCurrentBarIndex();
        }

        public void SetPriceStudy(bool bPriceStudy)
        {
            hostAPIStub.setPriceStudy(bPriceStudy);
        }

        public void SetCursorLabelName(string label, int offset)
        {
            hostAPIStub.setCursorLabelName(label, offset);
        }

        /// <summary>
        /// Colors are passed as uint here and in the other bar color setters, while the drawing
        /// calls further down take int; no conversion happens in either place.
        /// </summary>
        public void SetDefaultBarFgColor(uint color, int series)
        {
            hostAPIStub.setDefaultBarFgColor(color, series);
        }

        /// <summary>
        /// yMin and yMax are forwarded with the color and series, unchanged.
        /// </summary>
        public void SetDefaultBarBgColor(uint color, int series, double yMin, double yMax)
        {
            hostAPIStub.setDefaultBarBgColor(color, series, yMin, yMax);
        }

        public void SetShowTitleParameters(bool bShow)
        {
            hostAPIStub.setShowTitleParameters(bShow);
        }

        public void SetStudyTitle(string title)
        {
            hostAPIStub.setStudyTitle(title);
        }

        /// <summary>
        /// All five values go to addBand unchanged.
        /// </summary>
        public void AddBand(double value, int style, int thickness, uint color, int tagID)
        {
            hostAPIStub.addBand(value, style, thickness, color, tagID);
        }

        public void SetStudyMin(double value)
        {
            hostAPIStub.setStudyMin(value);
        }

        public void SetStudyMax(double value)
        {
            hostAPIStub.setStudyMax(value);
        }

        public void SetPlotType(int plotType, int series)
        {
            hostAPIStub.setPlotType(plotType, series);
        }

        public void SetBarThickness(int thickness, int series)
        {
            hostAPIStub.setBarThickness(thickness, series);
        }

        public void SetBarFgColor(uint color, int series)
        {
            hostAPIStub.setBarFgColor(color, series);
        }

        public void SetBarBgColor(uint color, int series, double yMin, double yMax)
        {
            hostAPIStub.setBarBgColor(color, series, yMin, yMax);
        }

        /// <summary>
        /// Registers a parameter with the host and returns the host's int result. The same
        /// paramString is the key that the FunctionParameter setters and getters below take.
        /// </summary>
        public int NewFunctionParameter(string paramString, int paramType)
        {
            return hostAPIStub.NewFunctionParameter(paramString, paramType);
        }

        public void FunctionParameterSetName(string paramString, string name)
        {
            hostAPIStub.FunctionParameter_SetName(paramString, name);
        }

        public void FunctionParameterSetLowerLimit(string paramString, double lowerLimit)
        {
            hostAPIStub.FunctionParameter_SetLowerLimit(paramString, lowerLimit);
        }

        public void FunctionParameterSetUpperLimit(string paramString, double upperLimit)
        {
            hostAPIStub.FunctionParameter_SetUpperLimit(paramString, upperLimit);
        }

        /// <summary>
        /// obj is forwarded as object, so its runtime type reaches the host unchanged.
        /// </summary>
        public void FunctionParameterAddOption(string paramString, string text, object obj)
        {
            hostAPIStub.FunctionParameter_AddOption(paramString, text, obj);
        }

        public void FunctionParameterSetDefault(string paramString, object obj)
        {
            hostAPIStub.FunctionParameter_SetDefault(paramString, obj);
        }

        /// <summary>
        /// Returns object, so the caller must cast or unbox the result to the type the parameter
        /// actually holds.
        /// </summary>
        public object FunctionParameter_GetValue(string paramString)
        {
            return hostAPIStub.FunctionParameter_GetValue(paramString);
        }

        public bool FunctionParameter_IsExistParam(string paramString)
        {
            return hostAPIStub.FunctionParameter_IsExistParam(paramString);
        }

        public string GetScriptFromFile(string fileName)
        {
            return hostAPIStub.GetScriptFromFile(fileName);
        }

        /// <summary>
        /// Forwards all sixteen arguments to c_sendOrder in the same order and returns the host's
        /// string reply.
        /// </summary>
        public string SendOrder(string account,
            string Side, string Symbol, int Qty, double Price, double Price2, string OrderType,
            string TIF, double SL, double TP, string Route, string MMID, string FillType,
            double SlipOrTrailPoint, double SLTrailingPoint, double TPSlipPoint)
        {
            return hostAPIStub.c_sendOrder(account, Side, Symbol, Qty, Price, Price2, OrderType,
                TIF, SL, TP, Route, MMID, FillType, SlipOrTrailPoint, SLTrailingPoint, TPSlipPoint);
        }

        /// <summary>
        /// Only account and symbol are passed; no quantity, price or expiry goes to the host from
        /// here.
        /// </summary>
        public string Buy(string account, string symbol)
        {
            return hostAPIStub.c_buy(account, symbol);
        }

        /// <summary>
        /// When omitted, StopLoss and TakeProfit default to 0, and that 0 is what the host
        /// receives.
        /// </summary>
        public string BuyMarket(string account, string symbol,
            int quantity, string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_buyMarket(account, symbol, quantity, route, expiry, StopLoss, TakeProfit);
        }

        public string BuyLimit(string account, string symbol,
            int quantity, double limit, string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_buyLimit(account, symbol, quantity, limit, route, expiry, StopLoss, TakeProfit);
        }

        public string BuyStop(string account, string symbol, int quantity, double stop,
            string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_buyStop(account, symbol, quantity, stop, route, expiry, StopLoss, TakeProfit);
        }

        /// <summary>
        /// The stop-limit and threshold orders take no StopLoss or TakeProfit arguments.
        /// </summary>
        public string BuyStopLimit(string account, string symbol, int quantity, double stop,
            double limit, string route, string expiry)
        {
            return hostAPIStub.c_buyStopLimit(account, symbol, quantity, stop, limit, route, expiry);
        }

        public string BuyThreshold(string account, string symbol, int quantity,
            double lowerlimit, double upperlimit, string route, string expiry)
        {
            return hostAPIStub.c_buyThreshold(account, symbol, quantity, lowerlimit, upperlimit, route, expiry);
        }

        public string Sell(string account, string symbol)
        {
            return hostAPIStub.c_sell(account, symbol);
        }

        public string SellMarket(string account, string symbol,
            int quantity, string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_sellMarket(account, symbol, quantity, route, expiry, StopLoss, TakeProfit);
        }

        public string SellLimit(string account, string symbol,
            int quantity, double limit, string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_sellLimit(account, symbol, quantity, limit, route, expiry, StopLoss, TakeProfit);
        }

        public string SellStop(string account, string symbol, int quantity, double stop,
            string route, string expiry, double StopLoss = 0, double TakeProfit = 0)
        {
            return hostAPIStub.c_sellStop(account, symbol, quantity, stop, route, expiry, StopLoss, TakeProfit);
        }

        public string SellStopLimit(string account, string symbol, int quantity, double stop,
            double limit, string route, string expiry)
        {
            return hostAPIStub.c_sellStopLimit(account, symbol, quantity, stop, limit, route, expiry);
        }

        public string SellThreshold(string account, string symbol, int quantity, double lowerlimit,
            double upperlimit, string route, string expiry)
        {
            return hostAPIStub.c_sellThreshold(account, symbol, quantity, lowerlimit, upperlimit, route, expiry);
        }

        /// <summary>
        /// None of the short-sell variants takes StopLoss or TakeProfit, unlike SellMarket,
        /// SellLimit and SellStop.
        /// </summary>
        public string SellShort(string account, string symbol)
        {
            return hostAPIStub.c_sellShort(account, symbol);
        }

        public string SellShortMarket(string account, string symbol,
            int quantity, string route, string expiry)
        {
            return hostAPIStub.c_sellShortMarket(account, symbol, quantity, route, expiry);
        }

        public string SellShortLimit(string account, string symbol,
            int quantity, double limit, string route, string expiry)
        {
            return hostAPIStub.c_sellShortLimit(account, symbol, quantity, limit, route, expiry);
        }

        public string SellShortStop(string account, string symbol, int quantity,
            double stop, string route, string expiry)
        {
            return hostAPIStub.c_sellShortStop(account, symbol, quantity, stop, route, expiry);
        }

        public string SellShortStopLimit(string account, string symbol, int quantity,
            double stop, double limit, string route, string expiry)
        {
            return hostAPIStub.c_sellShortStopLimit(account, symbol, quantity, stop, limit, route, expiry);
        }

        public string SellShortThreshold(string account, string symbol, int quantity,
            double lowerlimit, double upperlimit, string route, string expiry)
        {
            return hostAPIStub.c_sellShortThreshold(account, symbol, quantity, lowerlimit, upperlimit, route, expiry);
        }

        /// <summary>
        /// Each of these setters has a getter below that reads the matching value back from the
        /// host.
        /// </summary>
        public void SetDirectOrder(bool bDirectOrder)
        {
            hostAPIStub.setDirectOrder(bDirectOrder);
        }

        public void SetDefaultExpiry(string sExpiry)
        {
            hostAPIStub.setDefaultExpiry(sExpiry);
        }

        public void SetDefaultQuantity(int iQuantity)
        {
            hostAPIStub.setDefaultQuantity(iQuantity);
        }

        public bool GetDirectOrder()
        {
            return hostAPIStub.getDirectOrder();
        }

        public string GetDefaultExpiry()
        {
            return hostAPIStub.getDefaultExpiry();
        }

        public int GetDefaultQuantity()
        {
            return hostAPIStub.getDefaultQuantity();
        }

        /// <summary>
        /// Forwarded as is; nothing in this class reads this flag back.
        /// </summary>
        public void SetTradeVirtual(bool bTradeVirtual)
        {
            hostAPIStub.setTradeVirtual(bTradeVirtual);
        }

        /// <summary>
        /// The account calls take the account ID string that Account reads once through
        /// Account_GetCurrentAccount.
        /// </summary>
        public string Account_GetName(string accountID)
        {
            return hostAPIStub.Account_getName(accountID);
        }

        public long Account_GetPosition(string accountID)
        {
            return hostAPIStub.Account_getPosition(accountID);
        }

        public double Account_GetOpenPL(string accountID)
        {
            return hostAPIStub.Account_getOpenPL(accountID);
        }

        public double Account_GetClosePL(string accountID)
        {
            return hostAPIStub.Account_getClosePL(accountID);
        }

        public double Account_GetPL(string accountID)
        {
            return hostAPIStub.Account_getPL(accountID);
        }

        public double Account_GetValue(string accountID)
        {
            return hostAPIStub.Account_getValue(accountID);
        }

        public long Account_GetQty(string accountID)
        {
            return hostAPIStub.Account_getQty(accountID);
        }

        public int Account_GetTickets(string accountID)
        {
            return hostAPIStub.Account_getTickets(accountID);
        }

        public double Account_GetAvailableMargin(string accountID)
        {
            return hostAPIStub.Account_getAvailableMargin(accountID);
        }

        /// <summary>
        /// Equity and the calls that follow return long, while the PL and value calls above return
        /// double; each type is passed through as the host gives it.
        /// </summary>
        public long Account_getEquity(string accountID)
        {
            return hostAPIStub.Account_getEquity(accountID);
        }

        public long Account_getBuying_Power(string accountID)
        {
            return hostAPIStub.Account_getBuying_Power(accountID);
        }

        public long Account_getLeverage_Ratio(string accountID)
        {
            return hostAPIStub.Account_getLeverage_Ratio(accountID);
        }

        public long Account_getRequiredMargin(string accountID)
        {
            return hostAPIStub.Account_getRequiredMargin(accountID);
        }

        public long Account_getMaintenanceMargin(string accountID)
        {
            return hostAPIStub.Account_getMaintenanceMargin(accountID);
        }

        public long Account_getLiquidationMargin(string accountID)
        {
            return hostAPIStub.Account_getLiquidationMargin(accountID);
        }

        /// <summary>
        /// Returns a string rather than a number, passed through unchanged.
        /// </summary>
        public string Account_getMargin_Radio(string accountID)
        {
            return hostAPIStub.Account_getMargin_Radio(accountID);
        }

        public long Account_getCommission(string accountID)
        {
            return hostAPIStub.Account_getCommission(accountID);
        }

        /// <summary>
        /// The asset calls are keyed on both account ID and symbol name; Asset passes its stored
        /// pair on every call.
        /// </summary>
        public string Asset_GetName(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getName(accountID, symbolName);
        }

        public string Asset_GetSymbol(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getSymbol(accountID, symbolName);
        }

        /// <summary>
        /// Returns int, while Account_GetPosition returns long.
        /// </summary>
        public int Asset_GetPosition(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getPosition(accountID, symbolName);
        }

        public double Asset_GetOpenPL(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getOpenPL(accountID, symbolName);
        }

        public double Asset_GetClosePL(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getClosePL(accountID, symbolName);
        }

        public double Asset_GetPL(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getPL(accountID, symbolName);
        }

        public double Asset_GetPrice(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getPrice(accountID, symbolName);
        }

        public double Asset_GetQuote(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getQuote(accountID, symbolName);
        }

        public bool Asset_IsExist(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_IsExist(accountID, symbolName);
        }

        /// <summary>
        /// Returns the host's string reply to the close request.
        /// </summary>
        public string Asset_ClosePosition(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_ClosePosition(accountID, symbolName);
        }

        public string Asset_GetSide(string accountID, string symbolName)
        {
            return hostAPIStub.Asset_getSide(accountID, symbolName);
        }

        /// <summary>
        /// The order calls are keyed only by the order ID string.
        /// </summary>
        public string Order_GetSymbol(string orderID)
        {
            return hostAPIStub.Order_getSymbol(orderID);
        }

        public int Order_GetQty(string orderID)
        {
            return hostAPIStub.Order_getQty(orderID);
        }

        public double Order_GetStopPrice(string orderID)
        {
            return hostAPIStub.Order_getStopPrice(orderID);
        }

        public double Order_GetLimitPrice(string orderID)
        {
            return hostAPIStub.Order_getLimitPrice(orderID);
        }

        /// <summary>
        /// Forwards to the host's Order_getPrice.
        /// </summary>
        public double GetFilledPrice(string orderID)
        {
            return hostAPIStub.Order_getPrice(orderID);
        }

        public int Order_GetFilledQty(string orderID)
        {
            return hostAPIStub.Order_getFilledQty(orderID);
        }

        public string Order_GetType(string orderID)
        {
            return hostAPIStub.Order_getType(orderID);
        }

        public string Order_GetSide(string orderID)
        {
            return hostAPIStub.Order_getSide(orderID);
        }

        public bool Order_GetMarketable(string orderID)
        {
            return hostAPIStub.Order_getMarketable(orderID);
        }

        public string Order_GetRoute(string orderID)
        {
            return hostAPIStub.Order_getRoute(orderID);
        }

        /// <summary>
        /// Returns nothing, so no result of the cancel is visible through this method.
        /// </summary>
        public void Order_Cancel(string orderID)
        {
            hostAPIStub.Order_Cancel(orderID);
        }

        public string Order_GetStatus(string orderID)
        {
            return hostAPIStub.Order_getStatus(orderID);
        }

        public string Order_GetAccount(string orderID)
        {
            return hostAPIStub.Order_getAccount(orderID);
        }

        public double Order_GetStop_Loss(string orderID)
        {
            return hostAPIStub.Order_getStop_Loss(orderID);
        }

        public double Order_GetTake_Profit(string orderID)
        {
            return hostAPIStub.Order_getTake_Profit(orderID);
        }

        public string Order_GetTradeDate(string orderID)
        {
            return hostAPIStub.Order_getTradeDate(orderID);
        }

        /// <summary>
        /// Forwards to the host's Order_getTradeTimer.
        /// </summary>
        public string Order_GetTradeTime(string orderID)
        {
            return hostAPIStub.Order_getTradeTimer(orderID);
        }

        /// <summary>
        /// Order_Replace and OrderManager_ReplaceOrder forward to the same host call with the same
        /// arguments, so they behave identically.
        /// </summary>
        public string Order_Replace(string orderID, double newPrice1, double newPrice2, int newQuantity, string newOrderType)
        {
            return hostAPIStub.OrderManager_ReplaceOrder(orderID, newPrice1, newPrice2, newQuantity, newOrderType);
        }

        public string OrderManager_ReplaceOrder(string orderID, double newPrice1, double newPrice2, int newQuantity, string newOrderType)
        {
            return hostAPIStub.OrderManager_ReplaceOrder(orderID, newPrice1, newPrice2, newQuantity, newOrderType);
        }

        /// <summary>
        /// The three calls below each take an int pArray; nothing in this class stores or checks
        /// the int returned here.
        /// </summary>
        public int OrderManager_GetOrders_InitArray(string AccountName, string symbol, string orderType)
        {
            return hostAPIStub.OrderManager_GetOrders_InitArray(AccountName, symbol, orderType);
        }

        public int OrderManager_GetOrders_GetArrayCount(int pArray)
        {
            return hostAPIStub.OrderManager_GetOrders_GetArrayCount(pArray);
        }

        public string OrderManager_GetOrders_GetOrderID(int pArray, int nIndex)
        {
            return hostAPIStub.OrderManager_GetOrders_GetOrderID(pArray, nIndex);
        }

        /// <summary>
        /// Nothing in this class calls this automatically, so cleanup is up to the caller.
        /// </summary>
        public void OrderManager_GetOrders_CleanUp(int pArray)
        {
            hostAPIStub.OrderManager_GetOrders_CleanUp(pArray);
        }

        /// <summary>
        /// Account's constructor calls this once to fix the ID for its single shared instance.
        /// </summary>
        public string Account_GetCurrentAccount()
        {
            return hostAPIStub.Account_getCurrentAccount();
        }

        /// <summary>
        /// symbol defaults to the empty string and is passed as is; unlike GetPoint, the chart
        /// symbol is not substituted.
        /// </summary>
        public double GetQuote(string sQuoteType, string symbol = "")
        {
            return hostAPIStub.getQuote(sQuoteType, symbol);
        }

        /// <summary>
        /// A null or empty symbol is replaced by GetSymbol() before the host call, so GetPoint()
        /// and GetPoint(GetSymbol()) ask the host for the same symbol.
        /// </summary>
        public double GetPoint(string symbol = "")
        {
            if (String.IsNullOrEmpty(symbol))
                symbol = GetSymbol();
            return hostAPIStub.c_getPoint(symbol);
        }

        /// <summary>
        /// Passes the empty string to the overload below, not the chart symbol.
        /// </summary>
        public int GetBidSize()
        {
            return GetBidSize("");
        }

        public int GetBidSize(string symbol)
        {
            return hostAPIStub.getBidSize(symbol);
        }

        public int GetQuoteAllInfo()
        {
            return GetQuoteAllInfo("");
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, because C# prefers a
        /// candidate that needs no optional default filled in; both paths end in the same host call
        /// with the empty string.
        /// </summary>
        public int GetQuoteAllInfo(string symbol = "")
        {
            return hostAPIStub.getQuoteAllInfo(symbol);
        }

        /// <summary>
        /// The host's value is turned into text with ToString, so a null from the host would throw
        /// NullReferenceException here.
        /// </summary>
        public string GetQuotePart(string part)
        {
            return hostAPIStub.getQuotePart(part).ToString();
        }

        public int GetTick(int iTicktype)
        {
            return hostAPIStub.getTick(iTicktype);
        }

        /// <summary>
        /// The color is an int here, while the bar color setters above take uint.
        /// </summary>
        public void DrawBuyTag(int period, double yValue, int panel, int color)
        {
            hostAPIStub.c_DrawBuyTag(period, yValue, panel, color);
        }

        public void DrawSellTag(int period, double yValue, int panel, int color)
        {
            hostAPIStub.c_DrawSellTag(period, yValue, panel, color);
        }

        public void DrawPositionLine(double yValue, int panel, int color)
        {
            hostAPIStub.c_DrawPositionLine(yValue, panel, color);
        }

        public void DeletePositionLineByKey(int panel)
        {
            hostAPIStub.c_DeletePositionLineByKey(panel);
        }

        /// <summary>
        /// Returns the host's int color built from the three components, the same int type that
        /// DrawBuyTag, DrawSellTag and DrawPositionLine take.
        /// </summary>
        public int GetRGB(int rValue, int gValue, int bValue)
        {
            return hostAPIStub.c_getRGB(rValue, gValue, bValue);
        }

        /// <summary>
        /// Wait and Sleep forward to separate host calls, each with its int argument unchanged.
        /// </summary>
        public void Wait(int time)
        {
            hostAPIStub.Wait(time);
        }

        public bool IsHistoryBar()
        {
            return hostAPIStub.isHistoryBar();
        }

        public void InterTrace(string message)
        {
            hostAPIStub.InterTrace(message);
        }

        public int GetBarCount()
        {
            return hostAPIStub.getBarCount();
        }

        public void SetBarState(int barState)
        {
            hostAPIStub.setBarState(barState);
        }

        public void Sleep(int sec)
        {
            hostAPIStub.sleep(sec);
        }

        /// <summary>
        /// All seven strings are passed to the host unchanged; nothing is checked or kept here.
        /// </summary>
        public void SendMail(string sendFrom, string sendTo, string subject,
            string content, string SMTP, string user, string password)
        {
            hostAPIStub.c_sendMail(sendFrom, sendTo, subject, content, SMTP, user, password);
        }

        /// <summary>
        /// Like GetBidSize(), this sends the empty string rather than the chart symbol.
        /// </summary>
        public int GetAskSize()
        {
            return GetAskSize("");
        }

        public int GetAskSize(string symbol)
        {
            return hostAPIStub.getAskSize(symbol);
        }

        public void EnableTrading()
        {
            hostAPIStub.EnableTrading();
        }

        public string GetDefaultRoute()
        {
            return hostAPIStub.getDefaultRoute();
        }

        public void SetChartComment(string strComment, bool badd)
        {
            hostAPIStub.SetChartComment(strComment, badd);
        }

        /// <summary>
        /// sData starts empty and the host fills it through ref with JSON text, while iDepthRow
        /// receives the host's row count.
        /// </summary>
        public int GetMarketDepth(string symbol, string sQuoteType, ref List<MarketData> listDatas)
        {
            string sData = "";
            int iDepthRow = hostAPIStub.GetMarketDepth(symbol, sQuoteType, ref sData);
            // A zero count leaves listDatas null rather than empty, so callers must test for null
            // before they iterate.
            if (iDepthRow == 0)
            {
                listDatas = null;
                return 0;
            }
            else
            {
                listDatas = new List<MarketData>();
                // Newtonsoft.Json maps each JSON object onto a MarketData by property name. Any
                // nonzero count, negative included, reaches this branch. The method returns the
                // host's count, not listDatas.Count, so the two differ if the JSON holds a
                // different number of entries.
                listDatas = JsonConvert.DeserializeObject<List<MarketData>>(sData);
                return iDepthRow;
            }
        }

        /// <summary>
        /// Nothing in this class records which symbols are subscribed.
        /// </summary>
        public void subscribeMarketDepth(string symbol)
        {
            hostAPIStub.subscribeMarketDepth(symbol);
        }

        public void unsubscribeMarketDepth(string symbol)
        {
            hostAPIStub.unsubscribeMarketDepth(symbol);
        }
    }
}
