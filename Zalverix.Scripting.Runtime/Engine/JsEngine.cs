/*
 * Wraps a ClearScript ScriptEngine in the IScriptEngine contract, so scripts can be loaded, run,
 * evaluated and called by function name. Each public operation catches its own exceptions, stores
 * them through SetLastException for GetLastError, and returns true or false instead of throwing.
 * Execute, Evaluate and InvokeFunction first ask VerifyCanRunScript, then bracket the work with
 * NotifyRunning and NotifyStop. Values coming back from script pass through
 * ConvertToPrimitiveOrArray, so callers only see primitives, strings, object arrays or null. Calls
 * by name go through compiled dynamic call sites, cached per function name and argument types,
 * after a typeof check whose positive answers are also cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.ClearScript;
using Microsoft.CSharp.RuntimeBinder;
using Zalverix.Scripting.Runtime.Interface;
using System.Dynamic;

namespace Zalverix.Scripting.Runtime.Engine
{
    internal class JsEngine : ScriptEngineBase, Interface.IScriptEngine
    {
        /// <summary>
        /// Underlying engine used by every operation, so it must be non-null before any method here
        /// is called.
        /// </summary>
        protected ScriptEngine _clearScriptEngine;

        /// <summary>
        /// Compiled call sites keyed by "name;argType1,argType2", so one function called with
        /// different argument types gets one delegate per type combination.
        /// </summary>
        private Dictionary<string, Delegate> _funcCallsiteCache = new Dictionary<string, Delegate>();
        /// <summary>
        /// Holds only names found defined; undefined names are never stored and are checked again
        /// on each call.
        /// </summary>
        private Dictionary<string, bool> _definedFunctionCache = new Dictionary<string, bool>();

        /// <summary>
        /// Captures the name and the raw parameter text of the first "function name(...)" header
        /// found in a source string; the lazy match stops at the first closing parenthesis.
        /// </summary>
        private static Regex _functionHeaderPattern = new Regex("function\\s+(?<FunctionName>\\w+)\\s*\\((?<Params>.*?)\\)");

        /// <summary>
        /// Null whenever the stored exception is not a ScriptEngineException, including when no
        /// error is stored.
        /// </summary>
        protected ScriptEngineException LastScriptEngineException
        {
            get { return _LastException as ScriptEngineException; }
        }

        #region IScriptEngine interface

        /// <summary>
        /// Runs the code to define functions and globals; unlike Execute it skips
        /// VerifyCanRunScript and the running notifications, so scripts can be loaded even when
        /// running is not allowed.
        /// </summary>
        public override bool AddUserScript(String documentName, String scriptCode)
        {
            try
            {
                _clearScriptEngine.Execute(documentName, scriptCode);
                ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        public override bool AddUserScript(String scriptCode)
        {
            return AddUserScript("User Custom Script", scriptCode);
        }

        /// <summary>
        /// NotifyStop sits in finally, so it is paired with NotifyRunning on success and on failure
        /// alike.
        /// </summary>
        public override bool Execute(string scriptCode)
        {
            if (!VerifyCanRunScript())
            {
                return false;
            }

            NotifyRunning();

            try
            {
                _clearScriptEngine.Execute("User Custom Script", scriptCode);
                ResetError();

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

        /// <summary>
        /// On any failure, result stays null; a value the converter does not handle also yields
        /// null but still returns true.
        /// </summary>
        public override bool Evaluate(string scriptCode, out object result)
        {
            result = null;
            if (!VerifyCanRunScript()) { return false; }

            NotifyRunning();

            try
            {
                var rawResult = _clearScriptEngine.Evaluate("User Custom Script", scriptCode);
                var convertedResult = ConvertToPrimitiveOrArray(rawResult);

                ResetError();
                result = convertedResult;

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

        /// <summary>
        /// Recursively turns a script value into a host value: primitives and strings pass through,
        /// undefined becomes null, a script array becomes an object array, and everything else,
        /// such as decimal or a plain script object, becomes null. For example, [1, "a", [2]]
        /// becomes {1, "a", {2}}.
        /// </summary>
        private object ConvertToPrimitiveOrArray(object result)
        {
            if (result == null)
            {
                return null;
            }

            var resultType = result.GetType();

            if (resultType.IsPrimitive)
            {
                return result;
            }

            if (resultType == typeof(string))
            {
                return result;
            }

            if (resultType == typeof(Undefined))
            {
                return null;
            }

            dynamic dynamicResult = result as DynamicObject;
            if (dynamicResult != null)
            {
                // javascript array type
                if (_clearScriptEngine.Script.Object.prototype.toString.call(dynamicResult) == "[object Array]")
                {
                    var resultList = new List<object>();
                    for (int i = 0; i < dynamicResult.length; i++)
                    {
                        resultList.Add(ConvertToPrimitiveOrArray(dynamicResult[i]));
                    }

                    return resultList.ToArray();
                }

            }

            return null;
        }

        public override bool InvokeFunction(string functionName, out object result, params object[] functionParams)
        {
            result = null;
            if (!VerifyCanRunScript()) { return false; }

            NotifyRunning();

            try
            {
                // Method is not defined, fail fast
                if (!IsDefined(_clearScriptEngine, functionName))
                {
                    // An undefined function counts as success with a null result, so callers
                    // cannot tell it apart from a function that returned nothing.
                    return true;
                }

                // Gets the cached dynamic callsite or creates a new one
                var @delegate = GetFuncCallsite(functionName, functionParams);

                // DynamicInvoke checks each argument against the lambda parameter types, chosen per
                // name and argument types.
                var invokeResult = @delegate.DynamicInvoke(functionParams);
                // The raw return value is converted like Evaluate's, so nested arrays come back as
                // nested object arrays.
                var convertedInvokeResult = ConvertToPrimitiveOrArray(invokeResult);

                ResetError();
                result = convertedInvokeResult;

                return true;
            }
            catch (ScriptEngineException scriptEngineEx)
            {
                SetLastException(scriptEngineEx);
                return false;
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

        /// <summary>
        /// Builds, or reuses, a compiled lambda that performs script.functionName(args) through the
        /// C# runtime binder. For arguments (3, null) the key is "name;System.Int32,null" and the
        /// lambda takes (int, object).
        /// </summary>
        private Delegate GetFuncCallsite(string functionName, object[] functionParams)
        {
            Delegate @delegate;

            // functionName + params types => Unique function context
            var functionContext = functionName + ";" + string.Join(",", functionParams.Select(p => p == null ? "null" : p.GetType().FullName));

            if (_funcCallsiteCache.TryGetValue(functionContext, out @delegate))
            {
                return @delegate;
            }
            else
            {
                var funcTarget = Expression.Constant(_clearScriptEngine.Script);
                var binderArgument = new List<CSharpArgumentInfo>();
                // First argument info describes the call target, the Script object; each loop pass
                // adds one more entry per argument, so the counts match the dynamic expression's
                // operand list.
                binderArgument.Add(CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null));

                for (var i = 0; i < functionParams.Length; i++)
                {
                    binderArgument.Add(CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null));
                }

                // Binding context type for the runtime binder; member access is resolved as if the
                // call were written inside this class.
                var scriptTargetType = this.GetType();

                var funcStatements = new List<Expression>();
                var variableStatements = new List<ParameterExpression>();
                foreach (var param in functionParams)
                {
                    if (param != null)
                    {
                        // Each lambda parameter is typed by the argument's runtime type, which is
                        // why the cache key must include those types; a null argument gets an
                        // object parameter.
                        variableStatements.Add(Expression.Variable(param.GetType()));
                    }
                    else
                    {
                        variableStatements.Add(Expression.Variable(typeof(object)));
                    }
                }

                // Operand order matters: target first, then the parameters, matching the argument
                // infos built above.
                funcStatements.Add(funcTarget);
                funcStatements.AddRange(variableStatements);

                @delegate = Expression.Lambda(
                    Expression.Dynamic(
                        Binder.InvokeMember(CSharpBinderFlags.None, functionName, null, scriptTargetType, binderArgument.ToArray()),
                        typeof(object),
                        funcStatements),
                    variableStatements.ToArray()
            ).Compile();

                _funcCallsiteCache.Add(functionContext, @delegate);
                return @delegate;
            }
        }

        /// <summary>
        /// Picks the most specific text available: a script error's details, then its message, then
        /// the message of the exception GetInnerException returns, and an empty string when nothing
        /// is stored.
        /// </summary>
        public override string GetLastError()
        {
            if (LastScriptEngineException != null)
            {
                if (!String.IsNullOrEmpty(LastScriptEngineException.ErrorDetails))
                {
                    return LastScriptEngineException.ErrorDetails;
                }

                return LastScriptEngineException.Message;
            }

            if (_LastException != null)
            {
                return GetInnerException(_LastException).Message;
            }

            return String.Empty;
        }

        public override bool ResetError()
        {
            _LastException = null;
            return true;
        }

        /// <summary>
        /// Running is disabled before the interrupt is requested; the interrupt's own result is
        /// ignored and true is always returned.
        /// </summary>
        public override bool Shutdown()
        {
            DisableScriptRunning();
            Interrupt();

            return true;
        }

        /// <summary>
        /// Passes false, so the engine is not asked for an exhaustive collection.
        /// </summary>
        public override bool CollectGarbage()
        {
            try
            {
                _clearScriptEngine.CollectGarbage(false);
                ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        public override bool Interrupt()
        {
            try
            {
                _clearScriptEngine.Interrupt();
                ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        /// <summary>
        /// With global set, the type's members are exposed as globals (HostItemFlags.GlobalMembers)
        /// rather than only under itemName; AddHostObject below treats the flag the same way.
        /// </summary>
        public override bool AddHostType(String itemName, Boolean global, Type type)
        {
            try
            {
                _clearScriptEngine.AddHostType(itemName, global ? HostItemFlags.GlobalMembers : HostItemFlags.None, type);
                ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        public override bool AddHostObject(String itemName, Boolean global, object obj)
        {
            try
            {
                _clearScriptEngine.AddHostObject(itemName, global ? HostItemFlags.GlobalMembers : HostItemFlags.None, obj);
                ResetError();
                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns the declared parameter names of a script function, or an empty array when the
        /// name is not defined. For "function add(a, b)" it returns ["a", "b"]; "function f()"
        /// yields an empty array, and a default such as "b = 1" stays in the text.
        /// </summary>
        public override string[] GetMethodParams(string methodName)
        {
            if (!IsDefined(_clearScriptEngine, methodName))
            {
                return new string[0];
            }

            var source = GetMethodSource(methodName);
            // Parameter names are read from the function's source text; "function f()" yields an
            // empty array.
            var ps = _functionHeaderPattern.Match(source).Groups["Params"].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (var i = 0; i < ps.Length; i++)
            {
                ps[i] = ps[i].Trim();
            }

            return ps;
        }

        private string GetMethodSource(string methodName)
        {
            // Relies on the function's toString returning its source; the cast fails if the
            // evaluated value is not a string, and the caller lets that exception propagate.
            return (string)_clearScriptEngine.Evaluate(methodName + ".toString();");
        }

        private void SetLastException(Exception e)
        {
            // A script error is kept as is; one wrapped in another exception is unwrapped.
            if (e is ScriptEngineException)
            {
                _LastException = e;
            }
            else if (e.InnerException is ScriptEngineException)
            {
                _LastException = e.InnerException;
            }
            else
            {
                _LastException = e;
            }
        }

        /// <summary>
        /// Subtracts p1 from p2 in place and always returns true; with p1 = 2 and p2 = 5, p2
        /// becomes 3.
        /// </summary>
        public bool TestOutParam(double p1, ref double p2)
        {
            p2 = p2 - p1;
            return true;
        }

        private bool IsDefined(ScriptEngine scriptEngine, string variable)
        {
            bool defined;
            if (_definedFunctionCache.TryGetValue(variable, out defined))
            {
                // Only presence is cached, so a function defined by a script loaded later is found
                // then, and one that is later removed is still treated as defined.
                return defined;
            }
            else
            {
                // typeof is used because it yields "undefined" for an undeclared name instead of
                // throwing a reference error.
                defined = (TypeOf(scriptEngine, variable) != "undefined");
                if (defined)
                {
                    _definedFunctionCache.Add(variable, defined); // cache it
                }
                return defined;
            }
        }

        /// <summary>
        /// The name is inserted into the command text as is, so it must be a valid script
        /// expression.
        /// </summary>
        private string TypeOf(ScriptEngine scriptEngine, string variable)
        {
            return scriptEngine.ExecuteCommand(String.Format("typeof({0})", variable));
        }


        /// <summary>
        /// The base method reads the file into FileData; the bytes are then decoded as UTF-8 and
        /// run through AddUserScript.
        /// </summary>
        public override bool LoadUserScriptFile(string fileName)
        {
            try
            {
                if (base.LoadUserScriptFile(fileName) == false)
                {
                    return false;
                }

                var scriptText = Encoding.UTF8.GetString(FileData);

                // A script that fails to run fails the load and keeps its error.
                if (!this.AddUserScript(scriptText))
                {
                    return false;
                }
                this.ResetError();

                return true;
            }
            catch (Exception e)
            {
                SetLastException(e);
                return false;
            }
        }
    }
}
