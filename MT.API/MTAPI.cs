/*
 * Lets MT4-style script code run on the Algo host by exposing MT4 names as members of one base
 * class: constants become public fields, and functions forward to Account, Quote, AlgoAPI,
 * MarketSeries, IndicatorAccessor, OrderRequest, OrderManager, OrderInfo or System.Math. Each read
 * of a price-array property refreshes it from MarketSeries. Moving-average and MACD studies are
 * created on the first request and then reused from a list keyed by their parameters. Indicator
 * buffer settings collect in Indicator.Lines, one entry per index. SetIndexBuffer, SetIndexStyle
 * and SetIndexShift can create an entry, while SetIndexDrawBegin and SetIndexEmptyValue only
 * change one that already exists. The order functions share one selected order: OrderSelect sets
 * it, OrderSend clears it on a history bar, and getters such as OrderSymbol, OrderLots and
 * OrderType read it, returning zero or empty when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Algo;
using Algo.API;
using Algo.API.Order;
using Algo.API.Indicators;

namespace MT.API
{
	/// <summary>
	/// Derives from MTBase, which supplies MarketSeries and MTPriceSeries used below. Apart from
	/// the OP_ values, the MT constants are ordinary mutable instance fields. Every comparison in
	/// this class reads the field's current value, so assigning to one (for example MODE_BID)
	/// changes how the methods that test it behave.
	/// </summary>
	public class MTAPI : MTBase
	{
		//System Stuff
		Account currentAccount = Account.GetCurrentAccount();

		//Symbol support
		public int SYMBOL_THUMBSUP = 67;
        public int SYMBOL_THUMBSDOWN = 68;
		public int SYMBOL_ARROWUP = 241;
        public int SYMBOL_ARROWDOWN = 242;
		public int SYMBOL_STOPSIGN = 251;
        public int SYMBOL_CHECKSIGN = 252;
		public int SYMBOL_LEFTPRICE = 5;
        public int SYMBOL_RIGHTPRICE = 6;

		//Error support
		public int INIT_SUCCEEDED = 0;
		public int INIT_FAILED = 1;

		//Custom Indicator Support
		public int DRAW_LINE = 0;
		public int DRAW_SECTION = 1;
		public int DRAW_HISTOGRAM = 2;
		public int DRAW_ARROW = 3;
		public int DRAW_ZIGZAG = 4;
		public int DRAW_NONE = 12;
		public int STYLE_SOLID = 0;
        public int STYLE_DASH = 1;
        public int STYLE_DOT = 2;
        public int STYLE_DASHDOT = 3;
        public int STYLE_DASHDOTDOT = 4;

		/// <summary>
		/// Mode numbers are reused across groups: MODE_TENKANSEN, MODE_SIGNAL, MODE_PLUSDI,
		/// MODE_UPPER and MODE_LOW are all 1. A mode value only has meaning together with the
		/// function it is passed to.
		/// </summary>
		public int MODE_MAIN = 0;
		public int MODE_TENKANSEN = 1;
		public int MODE_KIJUNSEN = 2;
		public int MODE_SENKOUSPANA = 3;
		public int MODE_SENKOUSPANB = 4;
		public int MODE_CHINKOUSPAN = 5;
		public int MODE_SIGNAL = 1;
		public int MODE_PLUSDI = 1;
		public int MODE_MINUSDI = 2;
		public int MODE_UPPER = 1;
		public int MODE_LOWER = 2;
		public int MODE_LOW = 1;
		public int MODE_HIGH = 2;
		public int MODE_TIME = 5;
        /// <summary>
        /// MarketInfo reacts only to MODE_BID and MODE_ASK. Every other MODE_ value passed to it
        /// yields 0.0.
        /// </summary>
        public int MODE_BID = 9;
        public int MODE_ASK = 10;
        public int MODE_POINT = 11;
        public int MODE_DIGITS = 12;
        public int MODE_SPREAD = 13;
        public int MODE_STOPLEVEL = 14;
        public int MODE_LOTSIZE = 15;
        public int MODE_TICKVALUE = 16;
        public int MODE_TICKSIZE = 17;

        public int MODE_SWAPLONG = 18;
        public int MODE_SWAPSHORT = 19;
        public int MODE_STARTING = 20;
        public int MODE_EXPIRATION = 21;
        public int MODE_TRADEALLOWED = 22;
        public int MODE_MINLOT = 23;
        public int MODE_LOTSTEP = 24;
        public int MODE_MAXLOT = 25;
        public int MODE_SWAPTYPE = 26;
        public int MODE_PROFITCALCMODE = 27;
        public int MODE_MARGINCALCMODE = 28;
        public int MODE_MARGININIT = 29;
        public int MODE_MARGINMAINTENANCE = 30;
        public int MODE_MARGINHEDGED = 31;
        public int MODE_MARGINREQUIRED = 32;
        public int MODE_FREEZELEVEL = 33;

        //MessageBox Return Constants
        public int IDOK = 1;
        public int IDCANCEL = 2;
        public int IDABORT = 3;
        public int IDRETRY = 4;
        public int IDIGNORE = 5;
        public int IDYES = 6;
        public int IDNO = 7;
        public int IDTRYAGAIN = 10;
        public int IDCONTINUE = 11;

        //MessageBox Constants
        public int MB_OK = 0;
        public int MB_OKCANCEL = 1;
        public int MB_ABORTRETRYIGNORE = 2;
        public int MB_YESNOCANCEL = 3;
        public int MB_YESNO = 4;
        public int MB_RETRYCANCEL = 5;
        public int MB_CANCELTRYCONTINUE = 6;
        public int MB_ICONSTOP = 0;
        public int MB_ICONERROR = 0;
        public int MB_ICONHAND = 16;
        public int MB_ICONEXCLAMATION = 0;
        public int MB_ICONWARNING = 48;
        public int MB_ICONQUESTION = 32;
        public int MB_ICONASTERISK = 64;
        public int MB_ICONINFORMATION = 0;
        public int MB_DEFBUTTON1 = 0;
        /// <summary>
        /// The MB_ values sit in separate numeric ranges and are meant to be added together:
        /// buttons 0 to 6, icons 16 to 64, default buttons in steps of 256. For example, MB_YESNO +
        /// MB_ICONQUESTION + MB_DEFBUTTON2 = 4 + 32 + 256 = 292.
        /// </summary>
        public int MB_DEFBUTTON2 = 256;
        public int MB_DEFBUTTON3 = 512;
        public int MB_DEFBUTTON4 = 768;

        //MA Constants
        public int MODE_SMA = 0;
        public int MODE_EMA = 1;
        public int MODE_SMMA = 2;
        public int MODE_LWMA = 3;
        public int OBJPROP_TIME1 = 0;
        public int OBJPROP_PRICE1 = 1;
        public int OBJPROP_TIME2 = 2;
        public int OBJPROP_PRICE2 = 3;
        public int OBJPROP_TIME3 = 4;
        public int OBJPROP_PRICE3 = 5;
        public int OBJPROP_COLOR = 6;
        public int OBJPROP_STYLE = 7;
        public int OBJPROP_WIDTH = 8;
        public int OBJPROP_BACK = 9;
        public int OBJPROP_RAY = 10;
        public int OBJPROP_ELLIPSE = 11;
        public int OBJPROP_SCALE = 12;
        public int OBJPROP_ANGLE = 13;
        public int OBJPROP_ARROWCODE = 14;
        public int OBJPROP_TIMEFRAMES = 15;
        public int OBJPROP_DEVIATION = 16;
        public int OBJPROP_FONTSIZE = 100;
        public int OBJPROP_CORNER = 101;
        public int OBJPROP_XDISTANCE = 102;
        public int OBJPROP_YDISTANCE = 103;
        public int OBJPROP_FIBOLEVELS = 200;
        public int OBJPROP_LEVELCOLOR = 201;
        public int OBJPROP_LEVELSTYLE = 202;
        public int OBJPROP_LEVELWIDTH = 203;

        //Object Constants
        public int OBJ_HLINE = 1;
        public int OBJ_VLINE = 0;
        public int OBJ_TREND = 2;
        public int OBJ_TRENDBYANGLE = 3;
        public int OBJ_REGRESSION = 4;
        public int OBJ_CHANNEL = 5;
        public int OBJ_STDDEVCHANNEL = 6;
        public int OBJ_GANNLINE = 7;
        public int OBJ_GANNFAN = 8;
        public int OBJ_GANNGRID = 9;
        public int OBJ_FIBO = 10;
        public int OBJ_FIBOTIMES = 11;
        public int OBJ_FIBOFAN = 12;
        public int OBJ_FIBOARC = 13;
        public int OBJ_EXPANSION = 14;
        public int OBJ_FIBOCHANNEL = 15;
        public int OBJ_RECTANGLE = 16;
        public int OBJ_TRIANGLE = 17;
        public int OBJ_ELLIPSE = 18;
        public int OBJ_PITCHFORK = 19;
        public int OBJ_CYCLES = 20;
        public int OBJ_TEXT = 21;
        public int OBJ_ARROW = 22;
        public int OBJ_LABEL = 23;
        /// <summary>
        /// Each OBJ_PERIOD_ flag is a single bit, one per timeframe, so flags combine with bitwise
        /// OR. M1 | H1 is 0x0011, and OBJ_ALL_PERIODS, 0x01FF, has all nine bits set.
        /// </summary>
        public int OBJ_PERIOD_M1 = 0x0001;
        public int OBJ_PERIOD_M5 = 0x0002;
        public int OBJ_PERIOD_M15 = 0x0004;
        public int OBJ_PERIOD_M30 = 0x0008;
        public int OBJ_PERIOD_H1 = 0x0010;
        public int OBJ_PERIOD_H4 = 0x0020;
        public int OBJ_PERIOD_D1 = 0x0040;
        public int OBJ_PERIOD_W1 = 0x0080;
        public int OBJ_PERIOD_MN1 = 0x0100;
        public int OBJ_ALL_PERIODS = 0x01FF;

        //Pricing
        public int EMPTY = -1;
        /// <summary>
        /// NULL here is an int field equal to 0, separate from the C# null keyword. Passing NULL as
        /// a symbol therefore selects the int-symbol overload of iMA.
        /// </summary>
        public int NULL = 0;
        /// <summary>
        /// These PRICE_ values choose the input series in GetMarketDataSeries. A value outside 0 to
        /// 6 makes that method return null.
        /// </summary>
        public int PRICE_CLOSE = 0;
        public int PRICE_OPEN = 1;
        public int PRICE_HIGH = 2;
        public int PRICE_LOW = 3;
        public int PRICE_MEDIAN = 4;
        public int PRICE_TYPICAL = 5;
        public int PRICE_WEIGHTED = 6;

        //Market
        public int MODE_OPEN = 0;
        public int MODE_CLOSE = 3;
        public int MODE_VOLUME = 4;

        /// <summary>
        /// OrderSelect compares its select argument with SELECT_BY_TICKET and SELECT_BY_POS, and
        /// its pool argument with MODE_TRADES and MODE_HISTORY.
        /// </summary>
        public int SELECT_BY_TICKET = 1;
        public int SELECT_BY_POS = 0;
        public int MODE_TRADES = 0;
        public int MODE_HISTORY = 1;

        /// <summary>
        /// Unlike the other constants, the OP_ values are const. OrderSend dispatches on them as
        /// cmd, and OrderType maps host order types back onto them.
        /// </summary>
        public const int OP_BUY = 0;
        public const int OP_SELL = 1;
        public const int OP_BUYLIMIT = 2;
        public const int OP_SELLLIMIT = 3;
        public const int OP_BUYSTOP = 4;
        public const int OP_SELLSTOP = 5;

        /// <summary>
        /// EMPTY_VALUE is an int holding 2147483647. When it is stored into a double buffer it
        /// converts to exactly that number.
        /// </summary>
        public int EMPTY_VALUE = Int32.MaxValue;
        public int WHOLE_ARRAY = 0;
        public System.Drawing.Color CLR_NONE = System.Drawing.Color.Empty;
        public int MODE_ASCEND = 0;
        public int MODE_DESCEND = 1;

        //Timeframe
        public int PERIOD_M1=1;
        /// <summary>
        /// Each PERIOD_ value is the bar length in minutes: H4 = 4 × 60 = 240, D1 = 24 × 60 = 1440,
        /// W1 = 7 × 1440 = 10080, MN1 = 30 × 1440 = 43200.
        /// </summary>
        public int PERIOD_M5=5;
        public int PERIOD_M15=15;
        public int PERIOD_M30=30;
        public int PERIOD_H1=60;
        public int PERIOD_H4=240;
        public int PERIOD_D1=1440;
        public int PERIOD_W1=10080;
        public int PERIOD_MN1=43200;
        
        //Deinit
        public int REASON_REMOVE = 1;
        public int REASON_RECOMPILE = 2;
        public int REASON_CHARTCHANGE = 3;
        public int REASON_CHARTCLOSE = 4;
        public int REASON_PARAMETERS = 5;
        public int REASON_ACCOUNT = 6;

		public MT4CompilerOption CompilerOption;
		/// <summary>
		/// Collects the settings passed to IndicatorDigits, IndicatorShortName and the SetIndex
		/// methods. Those methods look up a line by Index before adding one, so Lines holds at most
		/// one entry per index.
		/// </summary>
		public IndicatorInfo Indicator = new IndicatorInfo();
        /// <summary>
        /// Cache of studies built by GetMa, GetMaOnArray and GetMacd. A lookup scans the whole list
        /// and matches only on exact type plus every key parameter. Nothing is ever removed, so
        /// each distinct parameter set adds one study for the life of this object.
        /// </summary>
        private List<IndicatorBase> indicatorLst = new List<IndicatorBase>();
        /// <summary>
        /// Returned unchanged by OrderOpenTime and OrderExpiration.
        /// </summary>
        private DateTime MT_MinDateTime = new DateTime(1970, 1, 1, 0, 0, 0);
        private System.Drawing.Color DefaultColor = System.Drawing.Color.Empty;
        /// <summary>
        /// Host quantity per lot. OrderSend multiplies lots by it, so 0.1 lot becomes 10000 units.
        /// OrderLots divides by it, turning 10000 back into 0.1.
        /// </summary>
        private int LotsUnit = 100000;

        /// <summary>
        /// Backing arrays for the High, Low, Close and Open properties. Each one is created on its
        /// first read and extended on every later read.
        /// </summary>
        private MT4Array<double> high;
        private MT4Array<double> low;
        private MT4Array<double> close;
        private MT4Array<double> open;

        /// <summary>
        /// The currently selected order, shared by all Order getters. OrderSelect sets it,
        /// SELECT_BY_POS and a history-bar OrderSend reset it to null, and every getter returns a
        /// default while it is null. A successful OrderSend does not change it.
        /// </summary>
        private OrderInfo order;

        /// <summary>
        /// The balance is taken from the account's available margin via GetAvailableMargin.
        /// </summary>
        public double AccountBalance()
        {
            return currentAccount.GetAvailableMargin();
        }

        public double AccountCredit()
        {
            return 0d;
        }

        public string AccountCompany()
        {
            return string.Empty;
        }

        public string AccountCurrency()
        {
            return string.Empty;
        }

        public double AccountEquity()
        {
            return 0d;
        }

        public double AccountFreeMargin()
        {
            return 0d;
        }

        public double AccountFreeMarginCheck(string symbol, int cmd, double volume)
        {
            return 0d;
        }

        public double AccountFreeMarginMode()
        {
            return 0d;
        }

        public int AccountLeverage()
        {
            return 0;
        }

        public double AccountMargin()
        {
            return 0d;
        }

        public string AccountName()
        {
            return currentAccount.AccountName;
        }

        public int AccountNumber()
        {
            return 0;
        }

        /// <summary>
        /// Profit is the account's P/L as reported by GetPL.
        /// </summary>
        public double AccountProfit()
        {
            return currentAccount.GetPL();
        }

        public string AccountServer()
        {
            return string.Empty;
        }

        public int AccountStopoutLevel()
        {
            return 0;
        }

        public int AccountStopoutMode()
        {
            return 0;
        }

        /// <summary>
        /// A fresh quote is fetched on every call, and the symbol argument is not read. Only the
        /// bid and ask types are answered; ret stays 0.0 for every other type.
        /// </summary>
        public double MarketInfo(string symbol, int type)
        {
            double ret = 0.0;
            Quote quote = Quote.GetQuote();

            if (type == MODE_BID)
            {
                ret = quote.Bid;
            }
            else if (type == MODE_ASK)
            {
                ret = quote.Ask;
            }

            return ret;
        }

        /// <summary>
        /// Integer division converts to whole seconds before calling the host: 1500 ms sleeps 1
        /// second, and any value under 1000 passes 0.
        /// </summary>
        public void Sleep(int milliseconds)
        {
            int sec = milliseconds/1000;
            AlgoAPI.GetAPIObject().Sleep(sec);
        }

        public void Alert(params object[] obj)
        {
        }

        public int GetLastError()
        {
            return 0;
        }
        
        public string ErrorDescription(int errorCode)
        {
            return string.Empty;
        }

        public string Symbol()
        {
            return AlgoAPI.GetAPIObject().GetSymbol();
        }

        /// <summary>
        /// Only stores the flag on the array. The result is true in every case.
        /// </summary>
        public bool ArraySetAsSeries(MT4Array<double> array, bool flag)
        {
            array.IsSeries = flag;
            return true;
        }

        /// <summary>
        /// Pads on the left with fill_symbol cast to a char; the default, 32, is a space. For
        /// example, 42 with str_len 5 and fill 48 ('0') gives "00042". A str_len of 0, or one no
        /// longer than the digits, returns the number unchanged and never truncates it.
        /// </summary>
        public string IntegerToString(long number, int str_len = 0, ushort fill_symbol = 32)
        {
            string ret = number.ToString();
            int orgLen = ret.Length;
            if (str_len != 0 && str_len > orgLen)
            {
                ret = new string((char)fill_symbol, str_len - orgLen) + ret;
            }

            return ret;
        }

        /// <summary>
        /// Set by code outside this class. While it is true, IndicatorCounted reports 0 no matter
        /// how many bars exist.
        /// </summary>
        internal bool IsFirstTime
        {
            get;
            set;
        }
        
        public void IndicatorBuffers(int count)
        {
        }

        /// <summary>
        /// The counted-bar figure depends on the host bar state. State 0 gives Bars - 2 and state 1
        /// gives Bars - 1; with Bars = 100 those are 98 and 99. Because Bars is GetBarCount() + 1,
        /// state 1 returns GetBarCount() itself. Any other state gives 0.
        /// </summary>
        public int IndicatorCounted()
        {
            AlgoAPI.GetAPIObject().GetCurrentBar();
            int state = AlgoAPI.GetAPIObject().GetBarState();
            
            if(IsFirstTime)
            {
                return 0;
            }

            if(Bars>0)
            {
                if(state == 0)
                {
                    return Bars - 2;
                }
                else if(state == 1)
                {
                    return Bars - 1;
                }
            }
            
            return 0;
        }

        public void IndicatorDigits(int digits)
        {
            Indicator.Digits = digits;
        }

        public void IndicatorShortName(string name)
        {
            Indicator.Name = name;
        }

        public void SetIndexArrow(int index, int code)
        {
        }

        /// <summary>
        /// Always marks the array as a series, overriding any earlier ArraySetAsSeries(false). It
        /// replaces the buffer of the line with this index, or appends a new line when none exists,
        /// and returns true either way.
        /// </summary>
        public bool SetIndexBuffer(int index, MT4Array<double> array)
        {
            array.IsSeries = true;

            foreach(IndicatorLine line in Indicator.Lines)
            {
                if(line.Index == index)
                {
                    line.Buffer = array;
                    return true;
                }
            }

            IndicatorLine newLine = new IndicatorLine();
            newLine.Index = index;
            newLine.Buffer = array;
            Indicator.Lines.Add(newLine);

            return true;
        }

        /// <summary>
        /// Changes only an existing line. If no line with this index has been created yet by
        /// SetIndexBuffer, SetIndexStyle or SetIndexShift, the call has no effect, so it must come
        /// after one of those.
        /// </summary>
        public void SetIndexDrawBegin(int index, int begin)
        {
            foreach (IndicatorLine line in Indicator.Lines)
            {
                if (line.Index == index)
                {
                    line.Begin = begin;
                    break;
                }
            }
        }

        /// <summary>
        /// Like SetIndexDrawBegin, this only changes an existing line and silently does nothing for
        /// an index that has no line yet.
        /// </summary>
        public void SetIndexEmptyValue(int index, double value)
        {
            foreach (IndicatorLine line in Indicator.Lines)
            {
                if (line.Index == index)
                {
                    line.EmptyValue = value;
                    break;
                }
            }
        }

        public void SetIndexLabel(int index, string text)
        {
        }

        /// <summary>
        /// Updates the shift of an existing line, or creates a line that holds only an index and a
        /// shift. A later SetIndexBuffer then fills in that same entry.
        /// </summary>
        public void SetIndexShift(int index, int shift)
        {
            foreach (IndicatorLine line in Indicator.Lines)
            {
                if (line.Index == index)
                {
                    line.Shift = shift;
                    return;
                }
            }

            IndicatorLine newLine = new IndicatorLine();
            newLine.Index = index;
            newLine.Shift = shift;
            Indicator.Lines.Add(newLine);
        }

        public void SetIndexStyle(int index, int type, int style = -1, int width = 1)
        {
            // A histogram request is stored as DRAW_SECTION, so the stored type is never
            // DRAW_HISTOGRAM.
            if (type == DRAW_HISTOGRAM)
            {
                type = DRAW_SECTION;
            }

            // Type, Style and Width are overwritten together. A call that omits style therefore
            // resets a previously set style to -1, and width back to 1.
            foreach(IndicatorLine line in Indicator.Lines)
            {
                if(line.Index == index)
                {
                    line.Type = type;
                    line.Style = style;
                    line.Width = width;
                    return;
                }
            }

            IndicatorLine newLine = new IndicatorLine();
            newLine.Index = index;
            newLine.Type = type;
            newLine.Style = style;
            newLine.Width = width;
            Indicator.Lines.Add(newLine);
        }

        private void SetLevelStyle(int draw_style, int line_width)
        {
            //no implementation here...
        }

        public void SetLevelValue(int level, double value)
        {
            //no implementation here...
        }

        /// <summary>
        /// The flag goes straight to the host's SetPriceStudy.
        /// </summary>
        public void SetIndicatorChartWindow(bool flag)
        {
            AlgoAPI.GetAPIObject().SetPriceStudy(flag);
        }

        public double MathAbs(double value)
        {
            return Math.Abs(value);
        }

        public double MathArccos(double x)
        {
            return Math.Acos(x);
        }

        public double MathArcsin(double x)
        {
            return Math.Asin(x);
        }

        public double MathArctan(double x)
        {
            return Math.Atan(x);
        }

        public double MathCeil(double x)
        {
            return Math.Ceiling(x);
        }

        public double MathCos(double value)
        {
            return Math.Cos(value);
        }

        public double MathExp(double d)
        {
            return Math.Exp(d);
        }

        public double MathFloor(double x)
        {
            return Math.Floor(x);
        }

        /// <summary>
        /// Math.Log is the natural logarithm. An input of 0 gives negative infinity, and a negative
        /// input gives NaN.
        /// </summary>
        public double MathLog(double x)
        {
            return Math.Log(x);
        }

        public double MathMax(double value1, double value2)
        {
            return Math.Max(value1, value2);
        }

        public double MathMin(double value1, double value2)
        {
            return Math.Min(value1, value2);
        }

        /// <summary>
        /// The C# % operator on doubles keeps the sign of the dividend: -7 % 3 is -1. A divisor of
        /// 0 gives NaN rather than throwing.
        /// </summary>
        public double MathMod(double value1, double value2)
        {
            return value1 % value2;
        }

        public double MathPow(double basevalue, double exponent)
        {
            return Math.Pow(basevalue, exponent);
        }

        /// <summary>
        /// Static, so a single generator is shared by every instance of this class, not just by
        /// every call on one instance.
        /// </summary>
        private static readonly Random random = new Random();

        public int MathRand()
        {
            // One Random serves every call. The range 0 to 32766 matches the source rand().
            // MathSrand does nothing, so a seed cannot make the results repeatable.
            return random.Next(32767);
        }

        /// <summary>
        /// Math.Round with no mode rounds halves to the even neighbour, so 2.5 gives 2 and 3.5
        /// gives 4.
        /// </summary>
        public double MathRound(double value)
        {
            return Math.Round(value);
        }

        public double MathSin(double value)
        {
            return Math.Sin(value);
        }

        public double MathSqrt(double x)
        {
            return Math.Sqrt(x);
        }
        
        public void MathSrand(int seed)
        {
            //no implementation here...
        }

        public double MathTan(double x)
        {
            return Math.Tan(x);
        }

        /// <summary>
        /// Ask and Bid come from the host's per-bar values for the current bar. MarketInfo, in
        /// contrast, reads a live Quote.
        /// </summary>
        public double Ask
        {
            get
            {
                int currentBar = AlgoAPI.GetAPIObject().GetCurrentBar();
                return AlgoAPI.GetAPIObject().BarAsk(currentBar);
            }
        }

        public double Bid
        {
            get
            {
                int currentBar = AlgoAPI.GetAPIObject().GetCurrentBar();
                return AlgoAPI.GetAPIObject().BarBid(currentBar);
            }
        }

        /// <summary>
        /// The host bar count plus one; a count of 99 gives 100. It is the upper bound for the
        /// price-array refresh loops and the base for iMA's index.
        /// </summary>
        public int Bars
        {
            get
            {
                return AlgoAPI.GetAPIObject().GetBarCount() + 1;
            }
        }

        public int Digits
        {
            get
            {
                return 0;
            }
        }

        public double Point
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The first read creates the array as a series. Each read then copies MarketSeries.High
        /// for positions from Count - 1 (or 0 when empty) up to Bars - 1. The last held position is
        /// re-read and new bars are appended; earlier positions are not refreshed. For example,
        /// with Count 100 and Bars 101, positions 99 and 100 are written.
        /// </summary>
        public MT4Array<double> High
        {
            get
            {
                if (high == null)
                {
                    high = new MT4Array<double>();
                    high.IsSeries = true;
                }

                for (int i = Math.Max(high.Count - 1, 0); i < Bars; i++)
                {
                    high.SetValue(i, MarketSeries.High[i]);
                }

                return high;
            }
        }

        /// <summary>
        /// Same lazy refresh as High, copying from MarketSeries.Low.
        /// </summary>
        public MT4Array<double> Low
        {
            get
            {
                if (low == null)
                {
                    low = new MT4Array<double>();
                    low.IsSeries = true;
                }

                for (int i = Math.Max(low.Count - 1, 0); i < Bars; i++)
                {
                    low.SetValue(i, MarketSeries.Low[i]);
                }

                return low;
            }
        }

        /// <summary>
        /// Same lazy refresh as High, copying from MarketSeries.Close.
        /// </summary>
        public MT4Array<double> Close
        {
            get
            {
                if (close == null)
                {
                    close = new MT4Array<double>();
                    close.IsSeries = true;
                }

                for (int i = Math.Max(close.Count - 1, 0); i < Bars; i++)
                {
                    close.SetValue(i, MarketSeries.Close[i]);
                }

                return close;
            }
        }

        /// <summary>
        /// Same lazy refresh as High, copying from MarketSeries.Open.
        /// </summary>
        public MT4Array<double> Open
        {
            get
            {
                if (open == null)
                {
                    open = new MT4Array<double>();
                    open.IsSeries = true;
                }

                for (int i = Math.Max(open.Count - 1, 0); i < Bars; i++)
                {
                    open.SetValue(i, MarketSeries.Open[i]);
                }

                return open;
            }
        }
        
        /// <summary>
        /// Close, open, high and low map to MarketSeries. Median, typical and weighted map to
        /// MTPriceSeries. Any other value returns null, and the callers pass that null on to the
        /// indicator factory.
        /// </summary>
        private IDataSeries GetMarketDataSeries(int applied_price)
        {
            if (applied_price == PRICE_CLOSE)
            {
                return MarketSeries.Close;
            }
            else if (applied_price == PRICE_OPEN)
            {
                return MarketSeries.Open;
            }
            else if (applied_price == PRICE_HIGH)
            {
                return MarketSeries.High;
            }
            else if (applied_price == PRICE_LOW)
            {
                return MarketSeries.Low;
            }
            else if (applied_price == PRICE_MEDIAN)
            {
                return MTPriceSeries.Median;
            }
            else if (applied_price == PRICE_TYPICAL)
            {
                return MTPriceSeries.Typical;
            }
            else if (applied_price == PRICE_WEIGHTED)
            {
                return MTPriceSeries.Weighted;
            }
            return null;
        }
        
        /// <summary>
        /// Any value other than MODE_SMA, MODE_EMA and MODE_LWMA yields MAStudyType.Simple.
        /// </summary>
        private MAStudyType GetMaStudyType(int ma_method)
        {
            if (ma_method == MODE_SMA)
            {
                return MAStudyType.Simple;
            }
            else if (ma_method == MODE_EMA)
            {
                return MAStudyType.Exponential;
            }
            else if (ma_method == MODE_LWMA)
            {
                return MAStudyType.Weighted;
            }
            else
            {
                return MAStudyType.Simple;
            }
        }
        
        /// <summary>
        /// The study's input comes only from applied_price and ma_method; symbol and timeframe
        /// serve only as cache keys. Because the type comparison is exact, a subclass of MTMAStudy
        /// in the list never matches. On a miss, the new study is stamped with its key fields
        /// before it is added, so the next identical request finds it.
        /// </summary>
        private Indicators.MTMAStudy GetMa(string symbol, int timeframe, int period, int ma_shift, int ma_method, int applied_price)
        {
            Indicators.MTMAStudy indicator = null;

            IDataSeries data = GetMarketDataSeries(applied_price);

            MAStudyType study_type = GetMaStudyType(ma_method);

            foreach (IndicatorBase item in indicatorLst)
            {
                if (item.GetType() == typeof(Indicators.MTMAStudy))
                {
                    Indicators.MTMAStudy value = (Indicators.MTMAStudy)item;
                    if (value.symbol == symbol && value.timeframe == timeframe
                        && value.period == period && value.ma_shift == ma_shift &&
                        value.ma_method == ma_method && value.applied_price == applied_price)
                    {
                        //already exists
                        return value;
                    }
                }
            }

            indicator = IndicatorAccessor.GetIndicator<Indicators.MTMAStudy>(period, data, study_type);

            indicator.symbol = symbol;
            indicator.timeframe = timeframe;
            indicator.period = period;
            indicator.ma_shift = ma_shift;
            indicator.ma_method = ma_method;
            indicator.applied_price = applied_price;

            indicatorLst.Add(indicator);

            return indicator;
        }
        
        /// <summary>
        /// The cache key compares the array by reference, so an equal array held in a different
        /// object gets its own study. total and ma_shift take part only in the key; the study is
        /// built from the wrapped array, period and type.
        /// </summary>
        private Indicators.MTMAStudy GetMaOnArray(MT4Array<double> array, int total, int period, int ma_shift, int ma_method)
        {
            Indicators.MTMAStudy indicator = null;

            MTDataSeries data = new MTDataSeries();
            data.Data = array;

            MAStudyType study_type = GetMaStudyType(ma_method);

            foreach (IndicatorBase item in indicatorLst)
            {
                if (item.GetType() == typeof(Indicators.MTMAStudy))
                {
                    Indicators.MTMAStudy value = (Indicators.MTMAStudy)item;
                    if (value.array == array && value.total == total &&
                        value.period == period && value.ma_shift == ma_shift &&
                        value.ma_method == ma_method)
                    {
                        //already exists
                        return value;
                    }
                }
            }

            indicator = IndicatorAccessor.GetIndicator<Indicators.MTMAStudy>(period, data, study_type);

            indicator.array = array;
            indicator.total = total;
            indicator.period = period;
            indicator.ma_shift = ma_shift;
            indicator.ma_method = ma_method;

            indicatorLst.Add(indicator);

            return indicator;
        }

        /// <summary>
        /// mode is part of the cache key but is not passed to the factory. MAIN and SIGNAL requests
        /// with otherwise equal parameters therefore create and keep two separate MACD studies.
        /// </summary>
        private Indicators.MTMACDStudy GetMacd(string symbol, int timeframe, int fast_ema_period, int slow_ema_period, int signal_period, int applied_price, int mode)
        {
            Indicators.MTMACDStudy indicator = null;

            IDataSeries data = GetMarketDataSeries(applied_price);

            foreach (IndicatorBase item in indicatorLst)
            {
                if (item.GetType() == typeof(Indicators.MTMACDStudy))
                {
                    Indicators.MTMACDStudy value = (Indicators.MTMACDStudy)item;
                    if (value.symbol == symbol && value.timeframe == timeframe
                        && value.fast_ema_period == fast_ema_period && value.slow_ema_period == slow_ema_period &&
                        value.signal_period == signal_period &&
                        value.applied_price == applied_price && value.mode == mode)
                    {
                        //already exists
                        return value;
                    }
                }
            }

            indicator = IndicatorAccessor.GetIndicator<Indicators.MTMACDStudy>(fast_ema_period, slow_ema_period, signal_period, data);

            indicator.symbol = symbol;
            indicator.timeframe = timeframe;
            indicator.fast_ema_period = fast_ema_period;
            indicator.slow_ema_period = slow_ema_period;
            indicator.signal_period = signal_period;
            indicator.applied_price = applied_price;
            indicator.mode = mode;

            indicatorLst.Add(indicator);

            return indicator;
        }

        public double iMA(string symbol, int timeframe, int period, int ma_shift, int ma_method, int applied_price, int shift)
        {
            // The study is built on the first call with these parameters and comes from
            // indicatorLst on every later call.
            Indicators.MTMAStudy indicator = GetMa(symbol, timeframe, period, ma_shift, ma_method, applied_price);
            // Converts a series shift into a forward index: shift 0 is the last bar, Bars - 1. For
            // example, with Bars = 100 and shift 0 the index is 99, and shift 1 gives 98.
            int index = Bars - 1 - shift;
            return indicator.Result[index];
        }

        /// <summary>
        /// The int symbol value is ignored and replaced by string.Empty. Calls passing NULL or any
        /// other int share one cached study with the string overload called with an empty symbol.
        /// </summary>
        public double iMA(int symbol, int timeframe, int period, int ma_shift, int ma_method, int applied_price, int shift)
        {
            Indicators.MTMAStudy indicator = GetMa(string.Empty, timeframe, period, ma_shift, ma_method, applied_price);
            int index = Bars - 1 - shift;
            return indicator.Result[index];
        }

        /// <summary>
        /// The index is computed from Bars, not from the array's length or from total. The array
        /// must therefore line up with the chart's bar count.
        /// </summary>
        public double iMAOnArray(MT4Array<double> array, int total, int period, int ma_shift, int ma_method, int shift)
        {
            Indicators.MTMAStudy indicator = GetMaOnArray(array, total, period, ma_shift, ma_method);
            int index = Bars - 1 - shift;
            return indicator.Result[index];
        }

        /// <summary>
        /// Ignores both arguments and reports the chart's Bars.
        /// </summary>
        private int iBars(string symbol, int timeframe)
        {
            return Bars;
        }

        /// <summary>
        /// Reads through the Open property, so the array is refreshed before shift is applied.
        /// iClose, iHigh and iLow do the same with their own properties.
        /// </summary>
        private double iOpen(string symbol, int timeframe, int shift)
        {
            return this.Open[shift];
        }

        private double iClose(string symbol, int timeframe, int shift)
        {
            return this.Close[shift];
        }

        private double iHigh(string symbol, int timeframe, int shift)
        {
            return this.High[shift];
        }

        private double iLow(string symbol, int timeframe, int shift)
        {
            return this.Low[shift];
        }

        private double iVolume(string symbol, int timeframe, int shift)
        {
            return 0;
        }

        public bool OrderClose(int ticket, double lots, double price, int slippage, System.Drawing.Color color)
        {
            return false;
        }

        public bool OrderCloseBy(int ticket, int opposite, System.Drawing.Color Color)
        {
            return false;
        }

        /// <summary>
        /// The price depends on the host order type: filled price for Market, limit price for
        /// Limit, stop price for Stop. Threshold and any other type give 0.0, as does having no
        /// selected order.
        /// </summary>
        public double OrderOpenPrice()
        {
            double ret = 0.0;

            if (order == null)
            {
                return 0.0;
            }
            string orderType = order.GetOrderType();
            if (orderType == "Market")
            {
                ret = order.GetFilledPrice();
            }
            else if (orderType == "Limit")
            {
                ret = order.GetLimitPrice();
            }
            else if (orderType == "Stop")
            {
                ret = order.GetStopPrice();
            }
            else if (orderType == "Threshold")
            {
                ret = 0.0;
            }
            
            return ret;
        }

        public DateTime OrderOpenTime()
        {
            return MT_MinDateTime; //no implementation here
        }

        /// <summary>
        /// Gives the filled price of the selected order, the same value OrderOpenPrice returns for
        /// a market order.
        /// </summary>
        public double OrderClosePrice()
        {
            if (order == null)
            {
                return 0.0;
            }
            return order.GetFilledPrice();
        }
        
        public DateTime OrderCloseTime()
        {
            if (order == null)
            {
                return DateTime.MinValue;
            }
            order.GetStatus();
            return DateTime.MinValue;
        }

        public string OrderComment()
        {
            return string.Empty; //no implementation here
        }

        public double OrderCommission()
        {
            return 0.0;
        }

        /// <summary>
        /// Forwards with Color.Red. The colour is not used by the overload that receives it.
        /// </summary>
        public bool OrderDelete(int ticket)
        {
            return OrderDelete(ticket, System.Drawing.Color.Red);
        }

        /// <summary>
        /// Sends a cancel request for the ticket's decimal text. CancelOrder's result is not read,
        /// so true is returned whatever happens.
        /// </summary>
        public bool OrderDelete(int ticket, System.Drawing.Color Color)
        {
            OrderRequest orderRequest = new OrderRequest();
            orderRequest.CancelOrder(ticket.ToString());

            return true;
        }

        /// <summary>
        /// The cast to double comes before the division, so a quantity of 2500 gives 0.025 instead
        /// of being cut to 0.
        /// </summary>
        public double OrderLots()
        {
            if (order == null)
            {
                return 0.0;
            }

            return (double)order.GetQty() / this.LotsUnit;
        }
        
        public DateTime OrderExpiration()
        {
            return MT_MinDateTime; //no implementation here
        }

        public int OrderMagicNumber()
        {
            return 0;
        }

        public bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration)
        {
            return OrderModify(ticket, price, stoploss, takeprofit, expiration, DefaultColor);
        }

        /// <summary>
        /// Looks up the order by the ticket's text. The new price goes into the stop slot for Stop
        /// orders and the limit slot for Limit orders; other types pass 0.0 for both. Quantity and
        /// type are kept. stoploss, takeprofit, expiration and arrow_color are not passed to the
        /// host. Success means ReplaceOrder returned a non-empty string. The selected order is not
        /// changed.
        /// </summary>
        public bool OrderModify(int ticket, double price, double stoploss, double takeprofit, DateTime expiration, System.Drawing.Color arrow_color)
        {
            OrderRequest orderRequest = new OrderRequest();
            OrderInfo orderInfo = new OrderInfo(ticket.ToString());
            double newStopPrice = 0.0;
            double newLimitPrice = 0.0;

            if (orderInfo.GetOrderType() == "Stop")
            {
                newStopPrice = price;
            }
            else if (orderInfo.GetOrderType() == "Limit")
            {
                newLimitPrice = price;
            }
            
            if (!string.IsNullOrEmpty(orderRequest.ReplaceOrder(orderInfo, newStopPrice, newLimitPrice, orderInfo.GetQty(), orderInfo.GetOrderType())))
            {
                return true;
            }

            return false;
        }

        public void OrderPrint()
        {
            if (order == null)
            {
                return;
            }
            string lotInfo = string.Format("{0},{1},{2}", order.OrderID, (order.GetQty() / this.LotsUnit).ToString(), order.GetFilledPrice());
            //no UI implementation here
        }

        public double OrderProfit()
        {
            return 0;
        }

        /// <summary>
        /// Without a pool argument, position lookups use open trades.
        /// </summary>
        public bool OrderSelect(int index, int select)
        {
            return OrderSelect(index, select, MODE_TRADES);
        }

        /// <summary>
        /// By ticket, the order is stored even when its symbol comes back empty and false is
        /// returned. By position, the selection is cleared first, so a miss leaves nothing
        /// selected. Only the upper bound is compared, so a negative index reaches the List
        /// indexer, which throws ArgumentOutOfRangeException. An unrecognised select value returns
        /// false and leaves the previous selection in place.
        /// </summary>
        public bool OrderSelect(int index, int select, int pool)
        {
            bool ret = false;
            if (select == SELECT_BY_TICKET)
            {
                order = new OrderInfo(index.ToString());
                if (string.IsNullOrEmpty(order.GetSymbol()))
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            else if (select == SELECT_BY_POS)
            {
                OrderManager orderList = new OrderManager();
                order = null;
                if (pool == MODE_TRADES)
                {
                    // Positions are indexed in the open orders, which OrdersTotal counts.
                    List<OrderInfo> orders = orderList.GetOpenOrders("","");
                    if (index < orders.Count)
                    {
                        order = orders[index];
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else if (pool == MODE_HISTORY)
                {
                    List<OrderInfo> orders = orderList.GetFilledOrders("","");
                    if (index < orders.Count)
                    {
                        order = orders[index];
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Counts the same filled-order list that OrderSelect uses for MODE_HISTORY, so positions 0
        /// to this count - 1 are valid there.
        /// </summary>
        public int OrdersHistoryTotal()
        {
            OrderManager orderList = new OrderManager();
            List<OrderInfo> orders = orderList.GetFilledOrders("","");
            return orders.Count;
        }

        public double OrderStopLoss()
        {
            return 0;
        }

        /// <summary>
        /// Counts the same open-order list that OrderSelect uses for MODE_TRADES.
        /// </summary>
        public int OrdersTotal()
        {
            OrderManager orderList = new OrderManager();
            List<OrderInfo> orders = orderList.GetOpenOrders("","");
            return orders.Count;
        }

        public double OrderSwap()
        {
            return 0;
        }

        public string OrderSymbol()
        {
            if (order == null)
            {
                return string.Empty;
            }
            return order.GetSymbol();
        }

        public double OrderTakeProfit()
        {
            return 0.0;
        }

        public int OrderTicket()
        {
            if (order == null)
            {
                return 0;
            }
            // Converts OrderID back to an int. This round-trips with OrderSelect by ticket, which
            // builds OrderInfo from the ticket's decimal text.
            return Convert.ToInt32(order.OrderID);
        }

        /// <summary>
        /// Maps side and type back to the OP_ constants. Because OP_BUY is 0, a result of 0 is also
        /// given when no order is selected, for Threshold orders, and for any other side or type.
        /// </summary>
        public int OrderType()
        {
            int ret = 0;
            if (order == null)
            {
                return 0;
            }
            string orderType = order.GetOrderType();
            string sideType = order.GetSide();
            if(sideType == "Buy")
            {
                if (orderType == "Market")
                {
                    ret = OP_BUY;
                }
                else if (orderType == "Limit")
                {
                    ret = OP_BUYLIMIT;
                }
                else if (orderType == "Stop")
                {
                    ret = OP_BUYSTOP;
                }
                else if (orderType == "Threshold")
                {
                    ret = 0;
                }
            }
             else if(sideType == "Sell")
            {
                if (orderType == "Market")
                {
                    ret = OP_SELL;
                }
                else if (orderType == "Limit")
                {
                    ret = OP_SELLLIMIT;
                }
                else if (orderType == "Stop")
                {
                    ret = OP_SELLSTOP;
                }
                else if (orderType == "Threshold")
                {
                    ret = 0;
                }
            }
           

            return ret;
        }

        /// <summary>
        /// Forwards with a far-future expiration and DefaultColor.
        /// </summary>
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, double takeprofit, string comment = "", int magic = 0)
        {
            return OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, magic, new DateTime(9999, 12, 30), DefaultColor);
        }

        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, double takeprofit, string comment, int magic, DateTime expiration)
        {
            return OrderSend(symbol, cmd, volume, price, slippage, stoploss, takeprofit, comment, magic, new DateTime(9999, 12, 30), DefaultColor);
        }

        /// <summary>
        /// Returns -1 without sending anything while the host is on a history bar. Otherwise volume
        /// is rounded to host units: 0.1 gives 10000, and 0.123456 gives 12345.6, rounded to 12346.
        /// price is used only for limit and stop orders. stoploss, takeprofit, slippage, comment,
        /// magic, expiration and arrow_color are not forwarded; the host receives 0.0 and empty
        /// strings in those positions.
        /// </summary>
        public int OrderSend(string symbol, int cmd, double volume, double price, int slippage, double stoploss, double takeprofit, string comment, int magic, DateTime expiration, System.Drawing.Color arrow_color)
        {
            if (AlgoAPI.GetAPIObject().IsHistoryBar())
            {
                order = null;
                return -1;
            }

            OrderRequest orderRequest = new OrderRequest();
            string ret = string.Empty;

            // A non-empty symbol shorter than six characters makes Substring throw
            // ArgumentOutOfRangeException before any order is sent.
            if (symbol != string.Empty)
            {
                // Reformats a six-letter pair into the host's slash style: characters 0 to 2 and 3
                // to 5. The rewritten symbol is never passed to the order calls.
                symbol = symbol.Substring(0, 3) + "/" + symbol.Substring(3, 3);
            }

            if (cmd == OP_BUY)
            {
                ret = orderRequest.BuyMarket((int)Math.Round(volume*LotsUnit), string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }
            else if(cmd == OP_SELL)
            {
                ret = orderRequest.SellMarket((int)Math.Round(volume*LotsUnit), string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }
            else if(cmd == OP_BUYLIMIT)
            {
                ret = orderRequest.BuyLimit((int)Math.Round(volume*LotsUnit), price, string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }
            else if (cmd == OP_SELLLIMIT)
            {
                ret = orderRequest.SellLimit((int)Math.Round(volume*LotsUnit), price, string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }
            else if (cmd == OP_BUYSTOP)
            {
                ret = orderRequest.BuyStop((int)Math.Round(volume*LotsUnit), price, string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }
            else if (cmd == OP_SELLSTOP)
            {
                ret = orderRequest.SellStop((int)Math.Round(volume*LotsUnit), price, string.Empty, 0.0, 0.0, string.Empty, string.Empty);
            }

            // An unrecognised cmd leaves ret empty. That case, and any non-numeric order id, both
            // return -1.
            int orderID;
            if (!string.IsNullOrEmpty(ret) && int.TryParse(ret,out orderID))
            {
                return orderID;
            }
            else
            {
                return -1;
            }

        }
        
        /// <summary>
        /// Returns true without doing anything. Ask, Bid and MarketInfo already read the host on
        /// each access.
        /// </summary>
        public bool RefreshRates()
        {
            return true;
        }
	}
}
