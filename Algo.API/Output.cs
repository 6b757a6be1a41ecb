/*
 * Marks a field or property as an output and carries its display name, color and line type. Name
 * starts empty, Color starts as Red, and LineType holds its enum's default value until set.
 */
using System;
using Algo.API.Drawing;

namespace Algo.API
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class Output : Attribute
    {
        string name = string.Empty;
        Colors color = Colors.Red;
        LineType lineType;

        public Output()
        {
        }

        /// <summary>
        /// Sets the name through the Name property, while color and line type keep their defaults.
        /// </summary>
        public Output(string name)
        {
            Name = name;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public Colors Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
            }
        }

        public LineType LineType
        {
            get
            {
                return lineType;
            }
            set
            {
                this.lineType = value;
            }
        }
    }
}
