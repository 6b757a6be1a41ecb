/*
 * Declares what a host can do with an engine: feed it script code, run it and call its functions,
 * expose host types and objects to it, and interrupt, collect or shut it down. Each call reports
 * success as a bool, and after a false result the Host example reads the cause from GetLastError.
 */
using System;

namespace Zalverix.Scripting.Runtime.Interface
{
    /// <summary>
    /// A script engine as the host drives it, through the controller's proxy.
    /// </summary>
    public interface IScriptEngine
    {
        bool AddUserScript(string documentName, string scriptCode);
        bool AddUserScript(string scriptCode);
        bool LoadUserScriptFile(string fileName);
        bool Execute(string scriptCode);
        bool Evaluate(string scriptCode, out object result);
        bool InvokeFunction(string functionName, out object result, params object[] functionParams);
        string[] GetMethodParams(string methodName);
        bool AddHostType(string itemName, bool global, Type type);
        bool AddHostObject(string itemName, bool global, object obj);
        string GetLastError();
        bool ResetError();
        bool Interrupt();
        bool CollectGarbage();
        bool Shutdown();
    }
}
