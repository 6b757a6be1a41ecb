/*
 * Supplies shared Year, Month, Day, Hour, Minute and Second readers that fetch one date part of a
 * bar from the API object. BarDate creates each reader the first time its property is read and
 * hands back that same instance afterwards. Every reader's Calculate saves the API's current bar,
 * switches it to 0, reads the part at the given bar index and then sets the saved bar back, so on
 * normal return the current bar is as before. DateBase.GetValue turns an offset from the current
 * bar into absolute indexes and feeds them to Calculate.
 */
using System;
using System.Collections.Generic;

namespace Algo.API.Date
{
    public class BarDate
    {
        /// <summary>
        /// Null until the matching property is first read; after that every caller of the property
        /// gets this one instance.
        /// </summary>
        private static IDate year;
        private static IDate month;
        private static IDate day;
        private static IDate hour;
        private static IDate minute;
        private static IDate second;
        /// <summary>
        /// 年
        /// </summary>
        public static IDate Year
        {
            get
            {
                if (year == null)
                {
                    year = new Year();
                }
                return year;
            }
        }

        /// <summary>
        /// 月
        /// </summary>
        public static IDate Month
        {
            get
            {
                if (month == null)
                {
                    month = new Month();
                }
                return month;
            }
        }

        /// <summary>
        /// 日
        /// </summary>
        public static IDate Day
        {
            get
            {
                if (day == null)
                {
                    day = new Day();
                }
                return day;
            }
        }

        /// <summary>
        /// 時
        /// </summary>
        public static IDate Hour
        {
            get
            {
                if (hour == null)
                {
                    hour = new Hour();
                }
                return hour;
            }
        }

        /// <summary>
        /// 分
        /// </summary>
        public static IDate Minute
        {
            get
            {
                if (minute == null)
                {
                    minute = new Minute();
                }
                return minute;
            }
        }

        /// <summary>
        /// 秒
        /// </summary>
        public static IDate Second
        {
            get
            {
                if (second == null)
                {
                    second = new Second();
                }
                return second;
            }
        }
    }

    public class Day : DateBase
    {
        public override int Calculate(int barIndex)
        {
            // The bar saved here is written back after the read, so the temporary switch to bar 0
            // around Day(barIndex) does not leak into later API calls.
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int day = AlgoAPI.GetAPIObject().Day(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return day;
        }
    }

    public class Hour : DateBase
    {
        public override int Calculate(int barIndex)
        {
            // Same save, zero, read and restore sequence as Day.Calculate, here reading the hour.
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int hour = AlgoAPI.GetAPIObject().Hour(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return hour;
        }
    }

    /// <summary>
    /// Calculate takes an absolute bar index, while both GetValue forms take an offset from the
    /// API's current bar and resolve it before calling Calculate.
    /// </summary>
    public interface IDate
    {
        int Calculate(int barIndex);
        List<int> GetValue(int relativeIndex, int number);
        int GetValue(int relativeIndex);
    }

    /// <summary>
    /// 所有的容器類別的基底
    /// </summary>
    public abstract class DateBase : IDate
    {
        /// <summary>
        /// Calculate at barIndex
        /// </summary>
        /// <param name="barIndex">barIndex</param>
        /// <returns>result</returns>
        public abstract int Calculate(int barIndex);

        /// <summary>
        /// 取得一連串的Bar值
        /// </summary>
        /// <param name="relativeIndex">相對回傳List的index位置,若為 "-" ,則目前bar為0</param>
        /// <param name="number">取得的個數</param>
        /// <returns>結果</returns>
        public List<int> GetValue(int relativeIndex, int number)
        {
            //回傳值init
            List<int> result = new List<int>();

            //取得目前的Bar位置
            int barIndex = AlgoAPI.GetAPIObject().GetCurrentBar();

            // The start bar is the current bar plus relativeIndex, and after each read it moves by
            // AlgoMath.sign(number), so the absolute value of number is the count of reads.
            // Example: current bar 10, relativeIndex -2 and number 3 give start bar 8; the guard 8
            // >= 2 passes and three values are read.
            barIndex += relativeIndex;
            // The guard uses |number| - 1 whatever the step direction, and when it fails the list
            // is empty, never partial. Start bar 1 with number 3 fails since 1 < 2, while number 0
            // passes any start of -1 or more but reads nothing.
            if (barIndex >= Math.Abs(number) - 1)
            {
                for (int i = 0; i < Math.Abs(number); i++)
                {
                    int value = Calculate(barIndex);
                    result.Add(value);
                    barIndex += AlgoMath.sign(number);
                }
            }

            return result;
        }

        /// <summary>
        /// 取得一個Bar值
        /// </summary>
        /// <param name="relativeIndex">相對回傳List的index位置,若為 "-" ,則目前bar為0</param>
        /// <returns>結果</returns>
        public int GetValue(int relativeIndex)
        {
            // With a count of 1 the guard becomes start bar >= 0, so a current bar plus
            // relativeIndex below 0 gives an empty list and this returns 0, which looks the same
            // as a read value of 0.
            List<int> result = this.GetValue(relativeIndex, 1);
            if (result.Count == 1)
            {
                return result[0];
            }
            return 0;
        }

    }

    public class Minute : DateBase
    {
        public override int Calculate(int barIndex)
        {
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int minute = AlgoAPI.GetAPIObject().Minute(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return minute;
        }
    }


    public class Month : DateBase
    {
        public override int Calculate(int barIndex)
        {
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int month = AlgoAPI.GetAPIObject().Month(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return month;
        }
    }

    public class Second : DateBase
    {
        public override int Calculate(int barIndex)
        {
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int second = AlgoAPI.GetAPIObject().Second(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return second;
        }
    }

    public class Year : DateBase
    {
        public override int Calculate(int barIndex)
        {
            int bar = AlgoAPI.GetAPIObject().GetCurrentBar();
            AlgoAPI.GetAPIObject().SetCurrentBar(0);
            int year = AlgoAPI.GetAPIObject().Year(barIndex);
            AlgoAPI.GetAPIObject().SetCurrentBar(bar);
            return year;
        }
    }
}
