/*
 * Owns one engine's separate AppDomain. The constructor only stores the id, engine type and native
 * pointer. LoadController creates the domain and its controller, then loads the engine inside it,
 * and ScriptEngineController stays null until then. ResetController and Shutdown both unload the
 * domain, and ResetController then loads a fresh one.
 */
using System;

namespace Zalverix.Scripting.Runtime
{
    public class ScriptEngineRunner
    {
        AppDomain _controlAppDomain;

        public ScriptEngineRunner(Guid engineId, ScriptEngineType engineType, int nativeHostApiPointer)
        {
            this._scriptEngineId = engineId;
            this._engineType = engineType;
            this._nativeHostApiPointer = nativeHostApiPointer;
        }

        Guid _scriptEngineId;
        ScriptEngineType _engineType;
        readonly int _nativeHostApiPointer;
        ScriptEngineController _scriptEngineController;

        public ScriptEngineType EngineType
        {
            get
            {
                return this._engineType;
            }
        }

        public ScriptEngineController ScriptEngineController
        {
            get
            {
                return this._scriptEngineController;
            }
        }

        public string ScriptEngineId
        {
            get
            {
                return this._scriptEngineId.ToString();
            }
        }

        /// <summary>
        /// 加载脚本引擎控制器
        /// 控制器使用独立的 AppDomain
        /// </summary>
        public void LoadController()
        {
            var result = new ScriptEngineLoader().CreateControllerDomain(ScriptEngineFactory.Factory.GetEngineCollection(this._engineType), this._scriptEngineId);
            this._scriptEngineController = result.ScriptEngineController;
            this._controlAppDomain = result.ControllerAppDomain;
            // This call goes through the proxy, so the engine is built inside the controller's
            // domain.
            this._scriptEngineController.LoadEngine(this._engineType, this._nativeHostApiPointer);
        }

        public void ResetController()
        {
            this.UnloadControlledAppDomain();
            // Unloading first discards the old domain and its engine before a new domain is built.
            this.LoadController();
        }

        /// <summary>
        /// 关闭一个 runner
        /// </summary>
        void UnloadControlledAppDomain()
        {
            // The field is not cleared after unloading, so a second Shutdown tries to unload the
            // same domain again, and the empty catch swallows that exception along with any other
            // unload failure.
            if (this._controlAppDomain != null)
            {
                try
                {
                    AppDomain.Unload(this._controlAppDomain);
                }
                catch
                {
                }
            }
        }

        public void Shutdown()
        {
            this.UnloadControlledAppDomain();
        }
    }
}
