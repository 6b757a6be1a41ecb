/*
 * A process-wide registry of ScriptEngineRunner objects keyed by Guid. CreateRunner picks an
 * engine type, either directly or from the file type, and stores a new runner under a fresh Guid.
 * GetRunner and RemoveRunner take that Guid as a string, and RemoveRunner shuts a runner down
 * before removing it. The Test methods are standalone helpers that do not touch the registry,
 * except TestDoubleEngine, which registers a runner through CreateRunner.
 */
using Algo.Security;
using System;
using System.Collections.Generic;

namespace Zalverix.Scripting.Runtime
{
    public class ScriptEngineManager
    {
        readonly Dictionary<Guid, ScriptEngineRunner> _scriptEngineRunners = new Dictionary<Guid, ScriptEngineRunner>();

        /// <summary>
        /// Switches the current UI culture to en-US only on the thread that first reads Manager,
        /// and only once.
        /// </summary>
        static readonly System.Lazy<ScriptEngineManager> _curManager = new System.Lazy<ScriptEngineManager>(() => { System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US"); return new ScriptEngineManager(); }, true);
        private ScriptEngineManager() { }
        public static ScriptEngineManager Manager
        {
            get
            {
                return _curManager.Value;
            }
        }

        public static bool TestOutParam(double p1, ref double p2)
        {
            // For example, p1 = 2 and p2 = 5 leaves p2 at 3, and the method always returns true.
            p2 = p2 - p1;
            return true;
        }

        public ScriptEngineRunner CreateRunner(string fileName, int nativeHostApiPointer)
        {
            ISecurity security = new Security();
            var engineType = ScriptEngineType.DotNet;
            // Only a jsx result selects JavascriptNet; every other file type gets the C# engine.
            if (security.GetFileType(fileName) == FileType.jsx)
            {
                engineType = ScriptEngineType.JavascriptNet;
            }
            return this.CreateRunner(engineType, nativeHostApiPointer);
        }

        public ScriptEngineRunner CreateRunner(ScriptEngineType engineType, int nativeHostApiPointer)
        {
            var engineId = Guid.NewGuid();
            var runner = new ScriptEngineRunner(engineId, engineType, nativeHostApiPointer);
            this._scriptEngineRunners.Add(engineId, runner);

            return runner;
        }

        public ScriptEngineRunner GetRunner(string engineId)
        {
            ScriptEngineRunner scriptEngineRunner = null;
            // Guid.Parse throws FormatException on a malformed id, while a well-formed id that is
            // not registered returns null.
            this._scriptEngineRunners.TryGetValue(Guid.Parse(engineId), out scriptEngineRunner);
            return scriptEngineRunner;
        }

        public bool RemoveRunner(string engineId)
        {
            var runner = GetRunner(engineId);
            if (runner != null)
            {
                // The runner's AppDomain is unloaded before its entry is removed.
                runner.Shutdown();
                var id = Guid.Parse(engineId);
                this._scriptEngineRunners.Remove(id);
                return true;
            }
            return false;
        }

        public object[] TestArray()
        {
            object[] list = new object[] { "dfbb", 3.56, 23 };
            return new object[] { 1.5, "dfgs", 3.7, 4, list };
        }

        public void TestDoubleEngine()
        {
            // JScript resolves to the javascript.net preset. LoadController must run before
            // ScriptEngineController is set.
            var runner = Manager.CreateRunner(ScriptEngineType.JScript, 0);
            runner.LoadController();
            var engine = runner.ScriptEngineController.ScriptEngine;
            engine.AddUserScript("function Main(){cde}");
            object result;
            engine.InvokeFunction("SetGlobalController",out result);
            Console.WriteLine(runner.ScriptEngineId);
            try
            {
                engine.InvokeFunction("Main", out result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.InnerException.Message);
            }
        }
    }
}
