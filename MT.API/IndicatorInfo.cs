/*
 * Plain data holder pairing a count, digits value and name, each a get/set property with no
 * checks, with a list of IndicatorLine entries.
 */
using System;
using System.Collections.Generic;

namespace MT.API
{
    public class IndicatorInfo
    {
        private int count;

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        private int digits;

        public int Digits
        {
            get { return digits; }
            set { digits = value; }
        }

        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Public field starting as an empty list, so callers can add lines at once, though any
        /// caller can replace it, even with null.
        /// </summary>
        public List<IndicatorLine> Lines = new List<IndicatorLine>();
    }
}
