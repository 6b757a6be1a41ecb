/*
 * Describes one script parameter and registers it with the API under its ID. AddParam creates the
 * parameter with its type code and names it, using the ID when Name is blank. It then sets a
 * default, taken from DefaultValue or chosen by type, and for Int and Double sets both limits.
 * AddOption adds choices once AddParam has created the parameter. Value reads the live value back
 * from the API, and the static helpers look up any parameter by ID.
 */
using System;
using System.Collections.Generic;

namespace Algo.API
{
	public class ParameterInfo
	{
        public string ID { get; set; }
        public string Name { get; set; }
        public ParamValueType ParamType { get; set; }
        public object DefaultValue { get; set; }
        public object CurrentValue { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }

        /// <summary>
        /// Leaves DefaultValue, Name and both limits null, so AddParam falls back to a type default
        /// and uses the ID as the name.
        /// </summary>
        public ParameterInfo(string id, ParamValueType valueType)
        {
            ID = id;
            ParamType = valueType;
        }

        /// <summary>
        /// Stores value as both DefaultValue and CurrentValue; CurrentValue is not read anywhere in
        /// this class.
        /// </summary>
        public ParameterInfo(string id, ParamValueType valueType, object value , string name = "")
        {
            ID = id;
            ParamType = valueType;
            DefaultValue = value;
            CurrentValue = value;
            Name = name;
        }


        public static object GetValueByParamID(string paramID)
        {
            return AlgoAPI.GetAPIObject().FunctionParameter_GetValue(paramID);

        }
        public static bool IsExistParamID(string paramID)
        {
            return AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(paramID);
        }

        public object Value
        {
            get
            {
                // The API's value wins; DefaultValue is returned only when the API gives null, and
                // null comes back when both are null.
                object param = AlgoAPI.GetAPIObject().FunctionParameter_GetValue(ID);
                if(param != null)
                {
                    return param;
                }else if (DefaultValue != null)
                {
                    return DefaultValue;
                }else
                {
                    return null;
                }
            }
        }

        private void SetDefaultValue(object val)
        {
            AlgoAPI.GetAPIObject().FunctionParameterSetDefault(ID, val);
        }

        private void SetLowerLimit(double val)
        {
            AlgoAPI.GetAPIObject().FunctionParameterSetLowerLimit(ID, val);
        }
        private void SetUpperLimit(double val)
        {
            AlgoAPI.GetAPIObject().FunctionParameterSetUpperLimit(ID, val);
        }

        /// <summary>
        /// Each key becomes an option label bound to its value, added in the dictionary's
        /// enumeration order.
        /// </summary>
        public void AddOption(Dictionary<string, object> lst)
        {
            foreach (KeyValuePair<string, object> pair in lst)
            {
                AlgoAPI.GetAPIObject().FunctionParameterAddOption(ID, pair.Key, pair.Value);
            }
        }

        public void AddOption(string str , object obj)
        {
            AlgoAPI.GetAPIObject().FunctionParameterAddOption(ID, str, obj);
        }

        public void AddParam()
        {
            // The name, default and limit calls that follow all address this ID, so the parameter
            // is created before them.
            AlgoAPI.GetAPIObject().NewFunctionParameter(ID, (int)ParamType);

            if (!string.IsNullOrEmpty(Name))
            {
                AlgoAPI.GetAPIObject().FunctionParameterSetName(ID, Name);
            }
            else
            {
                AlgoAPI.GetAPIObject().FunctionParameterSetName(ID, ID);
            }

            // With no DefaultValue, Int and Double get 0, String gets an empty string and Color
            // gets Colors.Red; Boolean, Option and Other types get no default from here.
            if (DefaultValue != null)
            {
                SetDefaultValue(DefaultValue);
            }
            else if (ParamType == ParamValueType.Int || ParamType == ParamValueType.Double)
            {
                SetDefaultValue(0);
            }
            else if (ParamType == ParamValueType.String)
            {
                SetDefaultValue("");
            }
            else if (ParamType == ParamValueType.Color)
            {
                SetDefaultValue(Algo.API.Drawing.Colors.Red);
            }

            // Numeric inputs take the limits their Parameter attribute declares; an upper limit not
            // above the lower one (none declared) gives 999999.
            if (ParamType == ParamValueType.Int || ParamType == ParamValueType.Double)
            {
                double min = Convert.ToDouble(MinValue), max = Convert.ToDouble(MaxValue);
                SetLowerLimit(min);
                SetUpperLimit(max > min ? max : 999999);
            }
        }

	}  

}
