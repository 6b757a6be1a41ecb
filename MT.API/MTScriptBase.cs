/*
 * Base for scripts that turns attribute-marked members into host parameters, runs the init
 * sequence and drives the per-tick handlers. LoadInputParam scans properties and fields by
 * reflection, registering Parameter-marked members as inputs and Output-marked members as color
 * parameters, and skips names the host already has. preMain calls BeforeInit, OnInit and AfterInit
 * in that order. TickComes calls OnStart on the first tick, calls OnTick and OnCalculate on every
 * tick, and feeds each OnCalculate result back in as prev_calculated. The On* methods and
 * GetResult are empty defaults for subclasses to override.
 */
using System;
using System.Collections.Generic;

using Algo.API;
using Algo.API.Drawing;


namespace MT.API
{
    public class MTScriptBase : MTAPI
    {

        #region Method For Inherit

        /// <summary>
        /// HasMain, HasPreMain and HasPreMain2 each return true unconditionally.
        /// </summary>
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
        }

        /// <summary>
        /// OnInit's return value is discarded, so a non-zero result does not stop AfterInit from
        /// running.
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

        protected internal virtual void LoadInputParam()
        {
            // Output members are collected here so that all of them are registered as colors after
            // every input, fields included.
            List<System.Reflection.MemberInfo> lst = new List<System.Reflection.MemberInfo>();

            // Static and non-public members are scanned too, so a private field with a Parameter
            // attribute still becomes an input.
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo pi in properties)
            {
      

                object[] objs = pi.GetCustomAttributes(true);
                ParamType pt = GetParamType(objs);
                if (pt == ParamType.Input)
                {
                    // A name the host already knows is skipped, so calling this method twice adds
                    // each parameter only once.
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(pi.Name))
                    {
                        AddInputParam(pi, objs);
                    }
                }
                else if (pt == ParamType.OutPut)
                {
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(pi.Name))
                    {
                        lst.Add(pi);
                    }
                }

            }
            System.Reflection.FieldInfo[] fields = this.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.FieldInfo fi in fields)
            {
              

                object[] objs = fi.GetCustomAttributes(true);
                ParamType pt = GetParamType(objs);
                if (pt == ParamType.Input)
                {
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(fi.Name))
                    {
                        AddInputParam(fi, objs);
                    }
                }
                else if (pt == ParamType.OutPut)
                {
                    if (!AlgoAPI.GetAPIObject().FunctionParameter_IsExistParam(fi.Name))
                    {
                        lst.Add(fi);
                    }
                }
            }

            AddColorParam(lst); 
        }
        





        #endregion

        public virtual int OnInit()
        {
            return 0;
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnTick()
        {
        }

        /// <summary>
        /// The default returns 0. TickComes stores whatever this method returns and passes it back
        /// as prev_calculated on the next tick.
        /// </summary>
        public virtual int OnCalculate(int rates_total, int prev_calculated, MT4Array<DateTime> time, MT4Array<double> open, MT4Array<double> high, MT4Array<double> low, MT4Array<double> close, MT4Array<long> tick_volume, MT4Array<long> volume, MT4Array<int> spread)
        {
            return 0;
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



        public virtual void BeforeInit() { }

        public virtual void AfterInit() { }

        #region user api  wrapper

        public void SetTitle(string titleStr)
        {
            title = titleStr;
        }


        /// <summary>
        /// Adapts TickComes to a callback shape that takes one object, which is ignored.
        /// </summary>
        void NewTickComes(object obj)
        {
            TickComes();
        }

        /// <summary>
        /// Holds the return value of the last OnCalculate call, handed back to the next call.
        /// </summary>
        private int prev_calculated;
        /// <summary>
        /// Starts at 0, and TickComes takes its first-tick branch whenever this is 0, so a tick
        /// recorded at bar 0 makes the next tick run OnStart again.
        /// </summary>
        int LastBarIndex;

        protected internal void TickComes()
        {
            // The bar and bar state are read before the handlers run and written back after them,
            // so whatever the handlers do to them, the host ends on the values read here.
            int barIndex = AlgoAPI.GetAPIObject().GetCurrentBar();
            int barstate = AlgoAPI.GetAPIObject().GetBarState();

            if (LastBarIndex == 0)
            {
                IsFirstTime = true;
                OnStart();
                OnTick();
                // Only the price arrays are passed; time, tick_volume, volume and spread arrive as
                // null, so an override that reads them gets a NullReferenceException.
                prev_calculated = OnCalculate(Bars, 0, null, Open, High, Low, Close, null, null, null);
            }
            else
            {
                IsFirstTime = false;
                OnTick();
                prev_calculated = OnCalculate(Bars, prev_calculated, null, Open, High, Low, Close, null, null,null);
            }

            LastBarIndex = barIndex;
            AlgoAPI.GetAPIObject().SetBarState(barstate);
            AlgoAPI.GetAPIObject().SetCurrentBar(barIndex);

        }

        /// <summary>
        /// Adapts the virtual GetResult to a signature with a leading object argument, which is
        /// ignored.
        /// </summary>
        object GetResult(object obj, int barIndex, int length)
        {
            return GetResult(barIndex, length);
        }

        /// <summary>
        /// The default returns null; MTUserScript overrides it to copy line buffers out.
        /// </summary>
        protected internal virtual object GetResult(int barIndex, int length)
        {
            return null;
        }

        protected AlgoAPI API
        {
            get { return AlgoAPI.GetAPIObject(); }
        }

        /// <summary>
        /// Concatenates the arguments with no separator. A null argument adds nothing.
        /// </summary>
        protected void Print(params object[] obj)
        {
            string text = string.Empty;
            for (int i = 0; i < obj.Length; i++)
            {
                text += obj[i];
            }
            this.API.DebugPrintln(text);
        }

        protected void Sleep(int sec)
        {
            this.API.Sleep(sec);
        }

        /// <summary>
        /// Set by SetTitle and used as the label of every line in MTUserScript.GetStudyInfos.
        /// </summary>
        protected string title = string.Empty;

        #endregion

        #region 不暴露的API
        /// <summary>
        /// Attributes are checked in the order given, and the first one that is an Output or a
        /// Parameter decides the result. Output is tested before Parameter on each attribute. With
        /// neither present, the result is NoParam.
        /// </summary>
        protected ParamType GetParamType(object[] objs)
        {
            foreach (object item in objs)
            {
                if (item is Output)
                {
                    return ParamType.OutPut;
                }
                if (item is Parameter)
                {
                    return ParamType.Input;
                }
            } 
            return ParamType.NoParam;
        }

        /// <summary>
        /// Each member is registered once, from its first Output attribute, as a Color parameter.
        /// Its id is the member name and its value is the attribute's color cast to int; the Blue
        /// default is replaced before registration.
        /// </summary>
        protected void AddColorParam(List<System.Reflection.MemberInfo> lst)
        {
            foreach (System.Reflection.MemberInfo member in lst)
            {
                string id = member.Name;
                string name = string.Empty;
                ParamValueType valuetype = ParamValueType.Color;
                Colors value = Colors.Blue;

                object[] objs = member.GetCustomAttributes(true);
                foreach (object item in objs)
                {
                    if (item is Output)
                    {
                        value = ((Output)item).Color;
                        name = ((Output)item).Name;

                        ParameterInfo param = new ParameterInfo(id, valuetype, (int)value, name);
                        param.AddParam();

                        break;
                    }
                }
            }
        }

        protected void AddInputParam(System.Reflection.MemberInfo memberInfo, object[] objs)
        {
            Type type = null;
            if (memberInfo is System.Reflection.PropertyInfo)
            {
                type = ((System.Reflection.PropertyInfo)memberInfo).PropertyType;
            }
            else if (memberInfo is System.Reflection.FieldInfo)
            {
                type = ((System.Reflection.FieldInfo)memberInfo).FieldType;
            }

            string id = memberInfo.Name;
            string name = string.Empty;
            Dictionary<string, object> option = new Dictionary<string, object>();
            ParamValueType valuetype = ParamValueType.Other;
            object value = null;

            // The supported types are int, double, string, any enum and any IDataSeries. Any other
            // type leaves valuetype as Other, and nothing is registered.
            if (type == typeof(int))
            {
                valuetype = ParamValueType.Int;
                value = 0;
            }
            else if (type == typeof(double))
            {
                valuetype = ParamValueType.Double;
                value = 0;
            }
            else if (type == typeof(string))
            {
                valuetype = ParamValueType.String;
                value = string.Empty;
            }
            else if (type.BaseType == typeof(Enum))
            {
                // Enum options map each name to its value, and the default is the first declared
                // value, or null for an enum with no members.
                valuetype = ParamValueType.Option;
                string[] keys = Enum.GetNames(type);
                System.Array vs = Enum.GetValues(type);
                for (int i = 0; i < keys.Length; i++)
                {
                    option.Add(keys[i], vs.GetValue(i));
                }
                if (vs.Length > 0)
                {
                    value = vs.GetValue(0);
                }
            }
            else if (typeof(IDataSeries).IsAssignableFrom(type))
            {
                // Series inputs are offered as a choice among MarketType values, starting from its
                // first value. MTUserScript later maps the chosen number back to a series by name.
                valuetype = ParamValueType.Option;
                string[] keys = Enum.GetNames(typeof(MarketType));
                System.Array vs = Enum.GetValues(typeof(MarketType));
                for (int i = 0; i < keys.Length; i++)
                {
                    option.Add(keys[i], vs.GetValue(i));
                }
                if (vs.Length > 0)
                {
                    value = vs.GetValue(0);
                }
            }

            if (valuetype == ParamValueType.Other)
            {
                return;
            }

            // Only the first Parameter attribute is used; its name, minimum and maximum go to the
            // host along with the resolved value.
            foreach (object item in objs)
            {
                if (item is Parameter)
                {
                    object defaultValue = ((Parameter)item).DefaultValue;
                    if (defaultValue != null)
                    {
                        // A default whose text is empty keeps the type's default value chosen
                        // above.
                        if (!string.IsNullOrEmpty(defaultValue.ToString()))
                        {
                            value = ((Parameter)item).DefaultValue;
                        }
                        // For enums the value is turned into an int by parsing its text as a name
                        // or a number, so a default of "Slow" on an enum where Slow = 2 yields 2.
                        // This step runs only when the default is not null; with a null default
                        // the value stays the enum member itself.
                        if (type.BaseType == typeof(Enum))
                        {
                            value = Convert.ToInt32(Enum.Parse(type, value.ToString()));
                        }
                    }

                    name = ((Parameter)item).Name;

                    ParameterInfo param = new ParameterInfo(id, valuetype, value, name) { MinValue = ((Parameter)item).MinValue, MaxValue = ((Parameter)item).MaxValue };
                    param.AddParam();

                    // Options are attached only for enum and series inputs, after AddParam.
                    if (valuetype == ParamValueType.Option)
                    {
                        param.AddOption(option);
                    }

                    break;
                }
            }
        }

        #endregion

    }
}
