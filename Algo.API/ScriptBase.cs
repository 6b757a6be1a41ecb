/*
 * Base class for user scripts that connects attributed properties and bar processing to the API
 * object. preMain runs BeforeInit, OnInit and AfterInit in that order. LoadInputParam scans the
 * class's properties by reflection and registers, under each property name, inputs marked with a
 * Parameter attribute and Outputs the API does not know yet, the latter as color parameters.
 * TickComes runs OnCalculate over each bar from the last processed one up to the current bar, then
 * calls OnTick for bars that are not history. The result methods return empty values here for
 * subclasses such as UserScript to override.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Algo.API
{
    public class ScriptBase : AlgoBase
    {
        /// <summary>
        /// Set by SetTitle; UserScript.GetStudyInfos puts it at the front of the study info string.
        /// </summary>
        protected string title = string.Empty;
        /// <summary>
        /// Next bar that OnCalculate has not yet run for; it starts at 0, so the first TickComes
        /// calculates from bar 0.
        /// </summary>
        private int LastBarIndex;

        protected internal bool HasMain()
        {
            return true;
        }

        protected internal bool HasPreMain()
        {
            return true;
        }

        protected internal bool HasPreMain2()
        {
            return true;
        }

        protected internal string ReplaceMainFunction(string scriptCode)
        {
            return scriptCode;
        }

        protected internal void SetGlobalController()
        {
            return;
        }

        /// <summary>
        /// The order matters to UserScript, whose BeforeInit creates output series and sets input
        /// property values before OnInit can use them.
        /// </summary>
        protected internal virtual void preMain()
        {
            BeforeInit();
            OnInit();
            AfterInit();
        }

        protected internal virtual string GetStudyInfos()
        {
            return string.Empty;
        }

        /// <summary>
        /// Properties of every visibility, static or instance, are scanned. The property name is
        /// the parameter ID, and names the API already knows are skipped in both branches, so a
        /// second call adds nothing already registered.
        /// </summary>
        protected internal virtual void LoadInputParam()
        {
            List<MemberInfo> lstNotInParamArea = new List<MemberInfo>();
            PropertyInfo[] properties = GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            for (int i = 0; i < properties.Length; i++)
            {
                object[] objs = properties[i].GetCustomAttributes(true);

                if (GetParamType(objs) == ParamType.Input)
                {
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(properties[i].Name) )
                    {
                       AddInputParam(properties[i], objs);
                    }
                }
                else if (GetParamType(objs) == ParamType.OutPut)
                {
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(properties[i].Name))
                    {
                       lstNotInParamArea.Add(properties[i]);
                    }
                }
            }
                // Outputs are registered only after the whole scan, all together, as color
                // parameters.
                AddColorParam(lstNotInParamArea);
        }

        private void NewTickComes(object obj)
        {
            TickComes();
        }


        protected internal virtual object GetResult(int barIndex, int length)
        {
            return null;
        }

        protected internal virtual int GetResultDim()
        {
            return 0;
        }

        protected internal virtual double GetResultValue(int dimIndex, int barIndex)
        {
            return 0;
        }

        public virtual void OnCalculate(int barIndex)
        {

        }

        public virtual void OnTick(int barIndex)
        {

        }
        protected virtual void OnBar()
        {

        }

        protected virtual void OnError()
        {

        }

        protected virtual void OnStop()
        {

        }

        public virtual void BeforeInit()
        {

        }

        public virtual void OnInit()
        {

        }

        public virtual void AfterInit()
        {

        }

        public void SetTitle(string titleStr)
        {
            title = titleStr;
        }

        protected internal void TickComes()
        {
            // OnCalculate overrides run between these reads and the writes after the loop, which
            // put the bar state and current bar back so OnTick and later calls see the values from
            // before the loop.
            int currentBarIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            int state = AlgoAPI.GetAPIObject().GetBarState();
            // When the current bar is one below LastBarIndex, the last bar is calculated again.
            // Example: LastBarIndex 5 and current bar 4 give OnCalculate(4) once and end at 5;
            // LastBarIndex 3 and current bar 7 give OnCalculate for 3 through 7 and end at 8. If
            // the current bar is further back still, the loop runs zero times.
            if (LastBarIndex == currentBarIndex+1)
            {
                LastBarIndex--;
            }
            for (; LastBarIndex <= currentBarIndex; LastBarIndex++)
            {
                OnCalculate(LastBarIndex);
            }
            AlgoAPI.GetAPIObject().SetBarState(state);
            AlgoAPI.GetAPIObject().SetCurrentBar(currentBarIndex);
            // History bars get OnCalculate only; OnTick runs only for live bars.
            if(!AlgoAPI.GetAPIObject().IsHistoryBar())
            {
                OnTick(currentBarIndex);
            }
        }

        private object GetResult(object obj, int barIndex, int length)
        {
            return GetResult(barIndex, length);
        }

        protected AlgoAPI API
        {
            get
            {
                return AlgoAPI.GetAPIObject();
            }
        }

        protected void Print(string s)
        {
            API.DebugPrintln(s);
        }

        protected void Sleep(int sec)
        {
            API.Sleep(sec);
        }

        /// <summary>
        /// The first attribute that is an Output or a Parameter decides, with Output tested first
        /// for each attribute; NoParam comes back when neither appears.
        /// </summary>
        protected ParamType GetParamType(object[] objs)
        {
            foreach (object temp in objs)
            {
                if (temp is Output)
                {
                    return ParamType.OutPut;
                }
                else if (temp is Parameter)
                {
                    return ParamType.Input;
                }
            }
            return ParamType.NoParam;
        }

        /// <summary>
        /// For each member, only its first Output attribute is used: its Color value, cast to int,
        /// becomes the default and its Name the label. Members with no Output attribute register
        /// nothing, and as Color parameters they get no limits from AddParam.
        /// </summary>
        protected void AddColorParam(List<MemberInfo> lst)
        {
            foreach (var item in lst)
            {
                string id = item.Name;
                string strName = string.Empty;
                ParamValueType valType = ParamValueType.Color;
                Algo.API.Drawing.Colors defaultValue = Algo.API.Drawing.Colors.Red;
                object[] objs = item.GetCustomAttributes(true);
                foreach (object obj in objs)
                {
                    if (obj is Output)
                    {
                        defaultValue = ((Output)obj).Color;
                        long value = (int)defaultValue;
                        strName = ((Output)obj).Name;
                        ParameterInfo p = new ParameterInfo(id, valType, value, strName);
                        p.AddParam();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the lowest and third-lowest bytes, keeps the middle byte and drops bits above 24.
        /// Example: 0xAABBCC gives red 0xAA and green 0xBB and returns 0xCCBBAA.
        /// </summary>
        protected long ConvertNETColorToCOLORREF(long colorValue)
        {
            long red = (colorValue >> 16)&0xff;
            long green = (colorValue >> 8)&0xff;
            return ((colorValue & 0xff) << 16) | (green << 8) | red;
        }

        /// <summary>
        /// Same computation as the method above, so applying either twice gives back the low 24
        /// bits.
        /// </summary>
        protected long ConvertCOLORREFToNETColor(long colorValue)
        {
            long red = (colorValue >> 16)&0xff;
            long green = (colorValue >> 8)&0xff;
            return ((colorValue & 0xff) << 16) | (green << 8) | red;
        }

        /// <summary>
        /// Maps a property type to a parameter type and default: int, double, string and bool get
        /// 0, 0, an empty string and false, and types not handled below get Other with a null
        /// default. enumList is filled in place, so it must not already hold these names, since
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        private ParameterInfo GetParameterInfo(string id, Type type, Dictionary<string, object> enumList)
        {
            object defaultVal = null;
            ParamValueType valType = ParamValueType.Other;
            if (type == typeof(int))
            {
                valType = ParamValueType.Int;
                defaultVal = 0;
            }
            else if (type == typeof(double))
            {
                valType = ParamValueType.Double;
                defaultVal = 0;
            }
            else if (type == typeof(string))
            {
                valType = ParamValueType.String;
                defaultVal = string.Empty;
            }
            else if (type == typeof(bool))
            {
                valType = ParamValueType.Boolean;
                defaultVal = false;
            }
            else if (type.BaseType == typeof(Enum))
            {
                // Every enum member becomes an option, and the first value in Enum.GetValues
                // order, which is by underlying value, is the default.
                valType = ParamValueType.Option;
                string[] enumsName = Enum.GetNames(type);//enum name
                Array enumsValue = Enum.GetValues(type);//enum value
                
                for (int i = 0; i < enumsName.Length; i++)
                {
                    enumList.Add(enumsName[i], enumsValue.GetValue(i));
                }
                if (enumsValue.Length > 0)
                {
                    defaultVal = enumsValue.GetValue(0);
                }

            }
            else if (typeof(IDataSeries).IsAssignableFrom(type))
            {
                // Data series are offered as MarketType choices stored as int values rather than
                // enum values; UserScript turns the chosen int back into a MarketSeries property
                // by name.
                valType = ParamValueType.Option;
                string[] enumsName = Enum.GetNames(typeof(MarketType));
                MarketType[] enumsValue = (MarketType[])Enum.GetValues(typeof(MarketType)); //enums value
                for (int i = 0; i < enumsName.Length; i++)
                {
                    enumList.Add(enumsName[i], (int)enumsValue[i]);
                }
                if (enumsValue.Length > 0)
                {
                    defaultVal = (int)enumsValue[0];
                }
            }

            var parameterInfo = new ParameterInfo(id, valType, defaultVal);
            return parameterInfo;
        }

        /// <summary>
        /// Only the first Parameter attribute is used. It supplies the name and both limits, and,
        /// when its DefaultValue is non-null and not empty text, a default that replaces the type
        /// default from GetParameterInfo.
        /// </summary>
        protected void AddInputParam(PropertyInfo memberInfo, object[] objs)
        {
            Type type = memberInfo.PropertyType;
            string id = memberInfo.Name;
            string strName = string.Empty;
            Dictionary<string, object> enumList = new Dictionary<string, object>();

            object val = null;

            ParameterInfo parameterInfo = GetParameterInfo(id, type, enumList);

            //======get custom attribution
            foreach (object obj in objs)
            {
                if (obj is Parameter)
                {

                    var defaultVal = (obj as Parameter).DefaultValue;
                    if(defaultVal != null)
                    {
                        if (!string.IsNullOrEmpty(defaultVal.ToString()))
                        {
                            val = (obj as Parameter).DefaultValue;
                        }

                        // Enum defaults are stored as their int value: for an enum with members
                        // Buy and Sell at 0 and 1, an attribute default of "Sell" becomes 1.
                        if (val != null && type.BaseType == typeof(Enum))
                        {
                            val = Convert.ToInt32(Enum.Parse(type, val.ToString()));
                        }
                    }

                    strName = (obj as Parameter).Name;

                    if (val != null)
                    {
                        parameterInfo.DefaultValue = val;
                    }

                    parameterInfo.Name = strName;
                    parameterInfo.MinValue = (obj as Parameter).MinValue;
                    parameterInfo.MaxValue = (obj as Parameter).MaxValue;
                    parameterInfo.AddParam();

                    // Options are added only after AddParam has created the parameter with this
                    // ID.
                    if (parameterInfo.ParamType == ParamValueType.Option)
                    {
                        parameterInfo.AddOption(enumList);
                    }
                    break;
                }
            }
        }
    }
}
