/*
 * Builds preset ScriptEngineCollection objects, each pairing an engine type with a client API
 * type. Each preset property builds a new collection on every read, so two reads never share an
 * engine or client API instance. ScriptEngineCollection creates its engine and client API with
 * Activator.CreateInstance on first access and caches them, so later reads on the same collection
 * return the same objects. Every preset passes true for unrestricted.
 */
using Zalverix.Scripting.Runtime.ClientApi;
using Zalverix.Scripting.Runtime.Engine;
using Zalverix.Scripting.Runtime.Engine.JavascriptEngine.V8Engine;

namespace Zalverix.Scripting.Runtime
{
    static class PresetScriptEngine
    {
        /// <summary>
        /// 使用 V8 javascript Translate 引擎
        /// </summary>
        public static ScriptEngineCollection V8ScriptEngine
        {
            get
            {
                // A new collection is built on each read, so engine instances are only reused
                // through a collection the caller keeps.
                return new ScriptEngineCollection(typeof(V8ScriptEngine), typeof(JsChartClientApi), true);
            }
        }

        /// <summary>
        /// 使用 JScript 引擎
        /// </summary>
        public static ScriptEngineCollection JScriptEngine
        {
            // JScript runs on the javascript.net engine, with the JavaScript chart client API like
            // the V8 preset.
            get
            {
                return new ScriptEngineCollection(typeof(JavascriptNetEngine), typeof(JsChartClientApi), true);
            }
        }

        /// <summary>
        /// 使用 CSharp 开发的平台引擎
        /// </summary>
        public static ScriptEngineCollection CSharpEngine
        {
            get
            {
                // Pairs the C# engine with the C# client API.
                return new ScriptEngineCollection(typeof(CSharpEngine), typeof(CsClientAPI), true);
            }
        }

        /// <summary>
        /// 使用 javascript.net 引擎
        /// </summary>
        public static ScriptEngineCollection JavascriptNetEngine
        {
            // Pairs the javascript.net engine with the JavascriptNet client API.
            get
            {
                return new ScriptEngineCollection(typeof(JavascriptNetEngine), typeof(JavascriptNetClientApi), true);
            }
        }
    }

    class ScriptEngineCollection
    {
        readonly System.Type _scriptEngineType;
        readonly System.Type _clientApiType;

        Interface.IScriptEngine _scriptEngine;
        Interface.IClientApi _clientApi;
        /// <summary>
        /// The constructor always overwrites this initial value, so Unrestricted always reflects
        /// the constructor argument.
        /// </summary>
        readonly bool _unrestricted = true;

        public ScriptEngineCollection(System.Type scriptEngineType, System.Type clientApiType, bool unrestricted)
        {
            this._scriptEngineType = scriptEngineType;
            this._clientApiType = clientApiType;
            this._unrestricted = unrestricted;
        }

        public Interface.IScriptEngine ScriptEngine
        {
            get
            {
                if (this._scriptEngine == null)
                {
                    // Needs a public parameterless constructor. If the type does not implement
                    // IScriptEngine, the as cast yields null, nothing is cached, and every read
                    // tries to create it again.
                    this._scriptEngine = System.Activator.CreateInstance(_scriptEngineType) as Interface.IScriptEngine;
                }
                return this._scriptEngine;
            }
        }

        public bool Unrestricted
        {
            get
            {
                return this._unrestricted;
            }
        }

        public Interface.IClientApi ClientApi
        {
            get
            {
                if (this._clientApi == null)
                {
                    // Created and cached the same way as the engine, and the same null rule
                    // applies.
                    this._clientApi = System.Activator.CreateInstance(this._clientApiType) as Interface.IClientApi;
                }
                return this._clientApi;
            }
        }
    }
}
