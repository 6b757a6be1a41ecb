/*
 * Turns attributed properties into data a host reads back. BeforeInit, which preMain runs before
 * OnInit, gives each Output property of an IDataSeries type a series, creating a DataSeries when
 * the property is null, then adds it to DataSource and records a LineInfo for it. It also assigns
 * each Parameter property its value from the API or its attribute default. GetResultDim, GetResult
 * and GetResultValue then serve the DataSource series by one-based bar index, and GetStudyInfos
 * packs the title and line settings into one string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Algo.API.Indicators;

namespace Algo.API
{

    public class UserScript : ScriptBase
    {
        /// <summary>
        /// Series appear in the order reflection listed their properties, and that order is the
        /// dimension index in GetResultValue and the column in GetResult; GetProperties does not
        /// promise a particular order.
        /// </summary>
        private List<IDataSeries> DataSource = new List<IDataSeries>();
        /// <summary>
        /// One entry per Output attribute on a registered series, filled by SetColor in the same
        /// pass.
        /// </summary>
        private List<LineInfo> Lines = new List<LineInfo>();

        public UserScript():base()
        {

        }

        public override void BeforeInit()
        {
            PropertyInfo[] properties = GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            for (int i = 0; i < properties.Length; i++)
            {
                object[] objs = properties[i].GetCustomAttributes(true);
                if (typeof(IDataSeries).IsAssignableFrom(properties[i].PropertyType))
                {
                    IDataSeries ds = properties[i].GetValue(this, null) as IDataSeries;
                    // An Output property of another type gets no series and no line here, although
                    // LoadInputParam still registers it as a color parameter.
                    if (GetParamType(objs) == ParamType.OutPut)
                    {
                        if(ds == null)
                        {
                            ds = new DataSeries();
                            properties[i].SetValue(this, ds, null);
                        }
                        DataSource.Add(ds);
                        SetColor(properties[i], objs);
                    }
                }
                // Checked separately, so a series property marked as a Parameter gets a
                // MarketSeries from SetInputParamValue.
                if (GetParamType(objs) == ParamType.Input)
                {
                    SetInputParamValue(properties[i], objs);
                }
            }
        }

        protected internal override int GetResultDim()
        {
            return DataSource.Count;
        }

        protected internal override string GetStudyInfos()
        {
            // Example: title MA and one line named Fast with color 255,0,0 and LineType value 0
            // give MA*#{'Fast','255,0,0',0}. Each line adds a braced group ending in a comma, so
            // with at least one line the character cut below is the comma after the last group.
            string str = title + "*#";
            foreach(var item in Lines)
            {
                string colorStr = string.Format("{0},{1},{2}",item.Color.R,item.Color.G ,item.Color.B);
                str += string.Format("{{'{0}','{1}',{2}}},", item.Name, colorStr, (int)item.LineType);
            }
            if (str != string.Empty)
            {
                str = str.Substring(0,str.Length - 1);
            }
            return str;
        }

        /// <summary>
        /// Bar indexes are one-based, as in GetResultValue; bar 0 gives null. One series gives
        /// double[length]; more give double[length, seriesCount], read from barIndex onward.
        /// </summary>
        protected internal override object GetResult(int barIndex, int length)
        {
            if (barIndex< 1)
            {
                return null;
            }
            if (DataSource.Count == 0)
            {
                return null;
            }
            else if (DataSource.Count == 1)
            {
                // Example: barIndex 3 and length 2 read positions 2 and 3 of the series; with two
                // or more series, row i holds bar barIndex + i and column j holds series j.
                double[] data = new double[length];
                for (int i = 0; i < length; i++)
                {
                    data[i] = DataSource[0][barIndex - 1 + i];
                }
                return data;
            }
            else if (DataSource.Count > 1)
            {
                double[,] data = new double[length,DataSource.Count];
                for (int i = 0; i < length; i++)
                {
                    for (int j = 0; j < DataSource.Count; j++)
                    {
                        data[i,j] = DataSource[j][barIndex - 1 + i];
                    }
                }
                return data;
            }
            return null;
        }

        protected internal override double GetResultValue(int dimIndex, int barIndex)
        {
            // Bar 0 gives 0; otherwise bar n reads position n - 1 of the series chosen by
            // dimIndex.
            if(barIndex == 0)
                return 0;
            return DataSource[dimIndex][barIndex-1];
        }

        private void SetColor(MemberInfo property, object[] objs)
        {
            string id = property.Name;
            // -1 marks that the API holds no value for this ID, and a stored value wins over the
            // Output attribute's color. The value is read as 0xRRGGBB: 0xFF8000 gives red 255,
            // green 128 and blue 0.
            long valInList = -1;
            if (ParameterInfo.IsExistParamID(id))
            {
                valInList = Convert.ToInt64(ParameterInfo.GetValueByParamID(id));
            }
            foreach (object temp in objs)
            {
                if(temp is Output)
                {
                    var output = temp as Output;
                    LineInfo info = new LineInfo();
                    info.Name = output.Name;
                    if(valInList == -1)
                    {
                        valInList = (int)output.Color;
                    }
                    long red = (valInList >> 16) & 0xff;
                    long green = (valInList >> 8) & 0xff;
                    long blue = (valInList) & 0xff;
                    info.Color = new RGBColor(red, green, blue);
                    info.LineType = output.LineType;
                    Lines.Add(info);
                }
            }
        }
        private void SetInputParamValue(PropertyInfo property, object[] objs)
        {
            string id = property.Name;
            object val = null;
            // The API's stored value wins; otherwise the first Parameter attribute's DefaultValue
            // is used, and the value is then converted to the property's type. For bool only the
            // text 0 gives false, so 0 and "0" are false and 1 is true.
            if (ParameterInfo.IsExistParamID(id))
            {
                val = ParameterInfo.GetValueByParamID(id);
            }
            else
            {
                foreach (object temp in objs)
                {
                    if (temp is Parameter)
                    {
                        val = (temp as Parameter).DefaultValue;
                        break;
                    }
                }
            }
            if (property.PropertyType == typeof(int))
            {
                property.SetValue(this, Convert.ToInt32(val), null);
            }
            else if (property.PropertyType == typeof(double))
            {
                property.SetValue(this, Convert.ToDouble(val), null);

            }
            else if (property.PropertyType == typeof(string))
            {
                property.SetValue(this, val.ToString(), null);

            }
            else if (property.PropertyType == typeof(bool))
            {
                bool boolVal = val.ToString() == "0" ? false : true;
                property.SetValue(this, boolVal, null);

            }
            else if (property.PropertyType.BaseType == typeof(Enum))
            {
                property.SetValue(this, Enum.Parse(property.PropertyType, val.ToString()), null);
            }
            else if (typeof(IDataSeries).IsAssignableFrom(property.PropertyType))
            {
                // The stored int is turned into its MarketType member name, and the public static
                // MarketSeries property of that name supplies the series; when that property's
                // value is null the script property is left as it was.
                string seriesName = Enum.GetName(typeof(MarketType), Convert.ToInt32(val));
                object series = typeof(MarketSeries).GetProperty(seriesName, BindingFlags.Static | BindingFlags.Public).GetValue(null, null);
                if (series != null)
                {
                    property.SetValue(this, series, null);
                }
                else
                {
                    return;
                }
            }
        }
    }
}
