namespace Zalverix.Scripting.Runtime.Engine.JavascriptEngine.V8Engine
{
    /// <summary>
    /// The JsEngine over ClearScript's V8.
    /// </summary>
    internal class V8ScriptEngine : JsEngine
    {
        public V8ScriptEngine()
        {
            _clearScriptEngine = new Microsoft.ClearScript.V8.V8ScriptEngine();
        }
    }
}
