/*
 * Carries the data for one indicator output line as plain get/set properties over private fields,
 * with no checks or side effects. Text starts empty and Buffer starts null, so Buffer has to be
 * assigned before anything reads values from it. MTUserScript.GetResult reads each line's Buffer
 * by raw storage position through GetValue.
 */
using System;

using Algo.API.Drawing;


namespace MT.API
{
    public class IndicatorLine
    {
        private int index;
        private string text = string.Empty;
        private MT4Array<double> buffer;
        private int shift;
        private int type;
        private int style;
        private int width;
        private Colors color;
        private int begin;
        private double emptyValue;

        public int Index { get { return index; } set { index = value; } }
        public MT4Array<double> Buffer { get { return buffer; } set { buffer = value; } }
        public string Text { get { return text; } set { text = value; } }
        public int Shift { get { return shift; } set { shift = value; } }
        public int Type { get { return type; } set { type = value; } }
        public int Style { get { return style; } set { style = value; } }
        public int Width { get { return width; } set { width = value; } }
        public Colors Color { get { return color; } set { color = value; } }
        public int Begin { get { return begin; } set { begin = value; } }
        public double EmptyValue { get { return emptyValue; } set { emptyValue = value; } }
    }
}
