/*
 * Script base that moves parameter values from the host into the script's own members and turns
 * its indicator lines into host output. BeforeInit reads back every Parameter-marked property and
 * field through SetInputParamValue, converting each stored value to the member's type, and then
 * applies the compiler options. GetStudyInfos describes the lines, and GetResult copies their
 * buffer values out.
 */
using System;

using Algo.API;
  


namespace MT.API
{
    public class MTUserScript : MTScriptBase
    {
        /// <summary>
        /// With no options set nothing changes; otherwise the chart window flag and the indicator
        /// line count come straight from the options.
        /// </summary>
        private void HandleMT4CompilerOption()
        {
            if (CompilerOption == null)
                return;
            this.SetIndicatorChartWindow(CompilerOption.IndicatorChartWindow);
            this.Indicator.Count = CompilerOption.IndicatorBuffers;
        }


        /// <summary>
        /// Reads back the host's value of each input before the compiler options are applied.
        /// </summary>
        public override void BeforeInit()
        {
            base.BeforeInit();
            // Uses the same binding flags as LoadInputParam, so the members read back are the ones
            // registered there.
            var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties(flags))
            {
                if (GetParamType(pi.GetCustomAttributes(true)) == ParamType.Input)
                {
                    SetInputParamValue(pi);
                }
            }
            foreach (System.Reflection.FieldInfo fi in this.GetType().GetFields(flags))
            {
                if (GetParamType(fi.GetCustomAttributes(true)) == ParamType.Input)
                {
                    SetInputParamValue(fi);
                }
            }
            HandleMT4CompilerOption();
        }

        protected internal override string GetStudyInfos()
        {
            // Builds one {'title','color',type} entry per line, joined by commas. With title X and
            // two lines of types 0 and 1, the result is {'X','255,0,0',0},{'X','255,0,0',1}. Every
            // entry carries the same color text.
            string s = string.Empty;

            // The title is taken from the indicator's name before the entries are built, so every
            // entry shares it.
            SetTitle(Indicator.Name);
            for (int i = 0; i < Indicator.Count; i++)
            {

                IndicatorLine line = Indicator.Lines[i];

                string color = string.Format("{0},{1},{2}", 255, 0, 0);

                s += string.Format("{{'{0}','{1}',{2}}},", title, color, (int)line.Type);
            }
            if (s != string.Empty)
            {
                // Drops the trailing comma; with no lines the string stays empty.
                s = s.Substring(0, s.Length - 1);
            }

            return s;

        }

        /// <summary>
        /// Bar indexes are one-based: bar 1 is the first stored value. Returns null for barIndex
        /// below 1 or when there are no lines. One line gives a double[length]. Several lines give
        /// double[length, lineCount], with rows for bars and columns for lines.
        /// </summary>
        protected internal override object GetResult(int barIndex, int length)
        {
            if (barIndex < 1)
            {
                return null;
            }

            if (Indicator.Count == 0)
            {
                return null;
            }
            else if (Indicator.Count == 1)
            {
                double[] buffer = new double[length];
                for (int i = 0; i < length; i++)
                {
                    // Example: barIndex 3 and length 2 copy raw positions 2 and 3 of the buffer.
                    buffer[i] = Indicator.Lines[0].Buffer.GetValue(barIndex - 1 + i);
                }

                return buffer;
            }
            else if (Indicator.Count > 1)
            {
                double[,] buffer = new double[length, Indicator.Count];
                for (int i = 0; i < length; i++)
                {
                    for (int j = 0; j < Indicator.Count; j++)
                    {
                        // Row i holds bar barIndex + i across all lines, and column j holds line
                        // j.
                        buffer[i, j] = Indicator.Lines[j].Buffer.GetValue(barIndex - 1 + i);
                    }
                }
                return buffer;
            }
            return null;
        }



        /// <summary>
        /// Mirrors the type cases of AddInputParam: the value the host holds under the member's
        /// name is converted to the member's type and assigned. Any other type leaves the member
        /// unchanged.
        /// </summary>
        private void SetInputParamValue(System.Reflection.PropertyInfo property)
        {



            object value = ParameterInfo.GetValueByParamID(property.Name);


        

            if (property.PropertyType == typeof(int))
            {
                property.SetValue(this, Convert.ToInt32(value), null);
            }
            else if (property.PropertyType == typeof(double))
            {
                property.SetValue(this, Convert.ToDouble(value), null);
            }
            else if (property.PropertyType == typeof(string))
            {
                property.SetValue(this, value.ToString(), null);
            }
            else if (property.PropertyType.BaseType == typeof(Enum))
            {
                // Enum.Parse accepts a number written as text as well as a name, so an int stored
                // for an enum parses back to the member.
                property.SetValue(this, Enum.Parse(property.PropertyType, value.ToString()), null);
            }
            else if (typeof(IDataSeries).IsAssignableFrom(property.PropertyType))
            {

                // The stored integer is mapped to a MarketType name, and that name is used to find
                // a static MarketSeries property. A name with no matching property makes
                // seriesProperty null.
                string seriesName = Enum.GetName(typeof(MarketType), Convert.ToInt32(value));

                var seriesProperty = typeof(Algo.API.Indicators.MarketSeries).GetProperty(seriesName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                object series = seriesProperty.GetValue(null, null);
                // A null static property value leaves the member as it was.
                if (series == null)
                    return;
                property.SetValue(this, series, null);



            }
        }

        /// <summary>
        /// Field counterpart of the property overload, with the same conversions.
        /// </summary>
        private void SetInputParamValue(System.Reflection.FieldInfo field)
        {


            object value = ParameterInfo.GetValueByParamID(field.Name);

            if (field.FieldType == typeof(int))
            {
                field.SetValue(this, Convert.ToInt32(value));
            }
            else if (field.FieldType == typeof(double))
            {
                field.SetValue(this, Convert.ToDouble(value));
            }
            else if (field.FieldType == typeof(string))
            {
                field.SetValue(this, value.ToString());
            }
            else if (field.FieldType.BaseType == typeof(Enum))
            {
                field.SetValue(this, Enum.Parse(field.FieldType, value.ToString()));
            }
            else if (typeof(IDataSeries).IsAssignableFrom(field.FieldType))
            {
                // Same MarketType-name lookup as in the property overload.
                string seriesName = Enum.GetName(typeof(MarketType), Convert.ToInt32(value));

                var seriesProperty = typeof(Algo.API.Indicators.MarketSeries).GetProperty(seriesName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                object series = seriesProperty.GetValue(null, null);
                if (series == null)
                    return;
                field.SetValue(this, series);
            }
        }
    }
}
