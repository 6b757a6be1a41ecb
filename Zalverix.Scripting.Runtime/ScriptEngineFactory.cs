/*
 * A single process-wide factory, created on first read by a thread-safe Lazy. It maps an engine
 * type to a preset collection, and each call returns a new collection.
 */
using Zalverix.Scripting.Runtime.ClientApi;
using Zalverix.Scripting.Runtime.Interface;
using System;

namespace Zalverix.Scripting.Runtime
{
    class ScriptEngineFactory
    {
        private ScriptEngineFactory() { }

        static readonly System.Lazy<ScriptEngineFactory> _factory = new System.Lazy<ScriptEngineFactory>(() => { return new ScriptEngineFactory(); }, true);
        public static ScriptEngineFactory Factory
        {
            get
            {
                return _factory.Value;
            }
        }

        public virtual ScriptEngineCollection GetEngineCollection(ScriptEngineType engineType)
        {
            switch (engineType)
            {
                case ScriptEngineType.DotNet:
                    return PresetScriptEngine.CSharpEngine;
                case ScriptEngineType.V8Javascript:
                    return PresetScriptEngine.V8ScriptEngine;
                case ScriptEngineType.JavascriptNet:
                    return PresetScriptEngine.JavascriptNetEngine;
                case ScriptEngineType.JScript:
                // JScript and any value without its own case get the javascript.net preset, not
                // PresetScriptEngine.JScriptEngine.
                default:
                    return PresetScriptEngine.JavascriptNetEngine;
            }
        }
    }
}
