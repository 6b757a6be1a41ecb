/*
 * A MarshalByRefObject, so when it is created in another AppDomain, callers reach it through a
 * proxy while the engine lives in that domain. LoadEngine stores the engine type and native
 * pointer, then calls ResetEngine. ResetEngine uses those stored values to get a new collection
 * and build a fresh engine through ScriptEngineLoader, replacing the old one.
 */
using Zalverix.Scripting.Runtime.Interface;
using System;

namespace Zalverix.Scripting.Runtime
{
    /// <summary>
    /// MarshalByRefObject
    /// </summary>
    public class ScriptEngineController : MarshalByRefObject
    {
        IScriptEngine _scriptEngine;
        ScriptEngineType _engineType;
        int _nativeHostApiPointer;

        /// <summary>
        /// return the script engine instance
        /// </summary>
        public IScriptEngine ScriptEngine
        {
            get
            {
                return this._scriptEngine;
            }
        }

        /// <summary>
        /// 初始化，确定使用哪个脚本引擎
        /// </summary>
        /// <param name="engineType">引擎类型</param>
        internal void LoadEngine(ScriptEngineType engineType, int nativeHostApiPointer)
        {
            this._engineType = engineType;
            this._nativeHostApiPointer = nativeHostApiPointer;
            ResetEngine();
        }

        /// <summary>
        /// 重置脚本引擎
        /// </summary>
        public void ResetEngine()
        {
            var factory = ScriptEngineFactory.Factory;
            var collection = factory.GetEngineCollection(this._engineType);
            // A new collection is fetched on each reset, so the reset engine never shares an
            // instance with the one it replaces.
            this._scriptEngine = new ScriptEngineLoader().GetEngine(collection, this._nativeHostApiPointer);
        }
    }
}
