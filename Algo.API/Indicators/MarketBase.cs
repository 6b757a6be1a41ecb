/*
 * A price series that fills itself when read. The getter runs the derived Calculate for missing
 * bars, and Calculate writes back through the setter, which appends when the index equals Count.
 */
using System;
using System.Linq;

namespace Algo.API.Indicators
{
    public abstract class MarketBase : DataSeries
    {
        public abstract void Calculate(int index);

        public override double this[int barIndex]
        {
            get
            {
                // Reading bar Count or the last stored bar recalculates it, so the newest bar
                // picks up updates. Older bars return the stored value.
                if (barIndex == this.Count)
                {
                    Calculate(barIndex);
                }
                else if (barIndex == this.Count - 1)
                {
                    Calculate(barIndex);
                }
                else if (barIndex > this.Count)
                {
                    // Gaps are filled in order from Count, each Calculate appending one value so
                    // the next index equals Count.
                    for (int i = this.Count; i <= barIndex; i++)
                    {
                        Calculate(i);
                    }
                }
                return Result[barIndex];
            }
            set
            {
                if (barIndex == this.Count)
                {
                    Result.Add(value);
                    return;
                }

                // Any other index overwrites in place and needs barIndex below Count.
                Result[barIndex] = value;
            }
        }
    }
}
