/*
 * Describes one plotted line: a name, an RGB colour and a drawing style. These default to "LINE",
 * RGBColor's default and LineType.Line, and every property has a plain getter and setter.
 */
using System;

namespace Algo.API.Indicators
{
    [Serializable]
    public class LineInfo
    {
        private string name = "LINE";
        private RGBColor color = new RGBColor();
        private LineType type = LineType.Line;

        public LineInfo()
        {
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public RGBColor Color
        {
            set { color = value; }
            get { return color; }
        }

        public LineType LineType
        {
            set { type = value; }
            get { return type; }
        }
    }
}
