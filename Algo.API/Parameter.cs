/*
 * Marks a field or property as a parameter and records its name and its default, maximum and
 * minimum values, all typed as object. Name starts empty and DefaultValue starts null.
 */
using System;

namespace Algo.API
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class Parameter : Attribute
    {
        string name = string.Empty;
        object defaultValue;
        /// <summary>
        /// Both limits start as a boxed double 0. A boxed value can only be unboxed to its exact
        /// type, so an int stored here later cannot be read back with a (double) cast.
        /// </summary>
        object maxValue = (double)0;
        object minValue = (double)0;

        public Parameter()
        {
        }

        public Parameter(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public Object DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                defaultValue = value;
            }
        }

        public Object MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }

        public Object MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }
    }
}
