/*
 * Runs JavaScript in a Noesis.Javascript JavascriptContext. AddHostObject creates the context on
 * first use and binds host objects as named parameters, while user scripts and UTF-8 script files
 * are run in that context to define functions. InvokeFunction turns its arguments into JavaScript
 * literals, builds a call expression and runs it. Execute and InvokeFunction first check
 * VerifyCanRunScript and send NotifyRunning and NotifyStop around their work. CollectGarbage
 * disposes the context and sets the field to null, so the next AddHostObject starts an empty
 * context without the earlier scripts or bindings.
 */
using Algo.Security;
using Zalverix.Scripting.Runtime.Interface;
using Noesis.Javascript;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Zalverix.Scripting.Runtime.Engine
{
    class JavascriptNetEngine : ScriptEngineBase, IScriptEngine
    {
        /// <summary>
        /// Null until the first AddHostObject and again after CollectGarbage; methods that use it
        /// while it is null record the NullReferenceException and return false.
        /// </summary>
        protected JavascriptContext _jsContext;

        public override bool AddUserScript(string documentName, string scriptCode)
        {
            try
            {
                this._jsContext.Run(scriptCode);
                this.ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        public override bool AddUserScript(string scriptCode)
        {
            // The name is not passed on to the context, because the two-argument overload gives
            // only the code to Run.
            return this.AddUserScript("User Custom Script", scriptCode);
        }

        public override bool Execute(string scriptCode)
        {
            if (!VerifyCanRunScript())
            {
                return false;
            }
            NotifyRunning();
            try
            {
                this._jsContext.Run(scriptCode);                
                this.ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
            finally
            {
                NotifyStop();
            }
        }

        public override bool Evaluate(string scriptCode, out object result)
        {
            result = null;
            return true;
        }

        public override bool InvokeFunction(string functionName, out object result, params object[] functionParams)
        {
            result = null;
            if (!VerifyCanRunScript())
            {
                return false;
            }
            NotifyRunning();
            try
            {
                // An empty or null name returns true with a null result, and the finally block
                // still sends NotifyStop.
                if (string.IsNullOrEmpty(functionName))
                {
                    return true;
                }

                // Each argument becomes a JavaScript literal followed by a comma. For example,
                // ("a'b", 2.5, true, null) gives 'a\'b',2.5,true,null, and a null array throws and
                // is reported as a failure.
                var sb = new StringBuilder();
                for (var i = 0; i < functionParams.Length; i++)
                {
                    if (functionParams[i] == null)
                    {
                        sb.Append("null,");
                    }
                    else if (functionParams[i] is string)
                    {
                        // Backslashes are escaped first so the escapes added after them are not
                        // doubled. Quotes and line terminators are escaped so they cannot end the
                        // single-quoted literal early.
                        var escaped = ((string)functionParams[i]).Replace("\\", "\\\\").Replace("'", "\\'")
                            .Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
                        sb.AppendFormat("'{0}',", escaped);
                    }
                    else if (functionParams[i] is bool)
                    {
                        sb.Append((bool)functionParams[i] ? "true," : "false,");
                    }
                    else
                    {
                        // Other values are written with the invariant culture, so numbers keep a
                        // decimal point.
                        sb.Append(Convert.ToString(functionParams[i], CultureInfo.InvariantCulture) + ",");
                    }
                }
                // Every branch appends a comma, so when there is at least one argument this drops
                // the final comma; with no arguments the list stays empty and the call is Name().
                if (functionParams.Length != 0 && sb.Length > 0)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                // The name is inserted as written, for example giving Main('x',1);.
                var functionEval = string.Format("{0}({1});", functionName, sb);
                // The value of the last expression run, which is the function's return value, is
                // handed back as the result.
                result = this._jsContext.Run(functionEval);
                return true;
            }
            catch (Exception ex)
            {
                SetLastException(ex);
                return false;
            }
            finally
            {
                NotifyStop();
            }
        }

        public override string GetLastError()
        {
            if (_LastException != null)
            {
                return this.GetInnerException(_LastException).Message;
            }
            return string.Empty;
        }

        public override bool ResetError()
        {
            this._LastException = null;
            return true;
        }

        public override bool Shutdown()
        {
            // New runs are blocked first, then any script that is running is terminated.
            this.DisableScriptRunning();
            this.Interrupt();
            return true;

        }

        public override bool CollectGarbage()
        {
            try
            {
                // Scripts and host bindings go away with the context, so they must be added again
                // through AddHostObject before scripts can run.
                this._jsContext.Dispose();
                this._jsContext = null;
                this.ResetError();
                return true;
            }
            catch (Exception ex)
            {
                SetLastException(ex);
                return false;
            }
        }

        public override bool Interrupt()
        {
            try
            {
                this._jsContext.TerminateExecution();
                this.ResetError();
                return true;
            }
            catch (Exception ex)
            {
                SetLastException(ex);
                return false;
            }
        }

        public override bool AddHostType(string itemName, bool global, Type type)
        {

            return true;
        }

        public override bool AddHostObject(string itemName, bool global, object obj)
        {
            try
            {
                if (this._jsContext == null)
                {
                    this._jsContext = new JavascriptContext();
                }

                // The global flag is not used here; each name is bound through SetParameter.
                this._jsContext.SetParameter(itemName, obj);
                this.ResetError();
                return true;
            }
            catch (Exception ex)
            {
                SetLastException(ex);
                return false;
            }
        }

        public override string[] GetMethodParams(string methodName)
        {
            return new string[] { };
        }

        void SetLastException(Exception e)
        {
            this._LastException = e;
        }

        public override bool LoadUserScriptFile(string fileName)
        {
            try
            {
                if (!base.LoadUserScriptFile(fileName))
                {
                    return false;
                }
                // FileData is decoded as UTF-8. If AddUserScript fails, it has already recorded
                // its own error, so this only returns false.
                var scriptString = Encoding.UTF8.GetString(FileData);
                if (!this.AddUserScript(scriptString))
                {
                    return false;
                }
                this.ResetError();
                return true;
            }
            catch (Exception ex)
            {
                SetLastException(ex);
                return false;
            }
        }
    }
}
