using System;
using System.IO;
using System.Threading;
using Zalverix.Scripting.Runtime.Interface;

namespace Zalverix.Scripting.Runtime.Engine
{
    /// <summary>
    /// Shared state of the engines. A MarshalByRefObject, since the host uses the engine from its
    /// own domain through the controller's proxy.
    /// </summary>
    public abstract class ScriptEngineBase : MarshalByRefObject, IScriptEngine
    {
        protected Exception _LastException;

        /// <summary>
        /// The bytes of the file read by LoadUserScriptFile.
        /// </summary>
        protected byte[] FileData;

        private volatile bool _canRun = true;
        private readonly ManualResetEvent _stopped = new ManualResetEvent(true);

        public virtual bool LoadUserScriptFile(string fileName)
        {
            try
            {
                FileData = File.ReadAllBytes(fileName);
                return true;
            }
            catch (Exception e)
            {
                _LastException = e;
                return false;
            }
        }

        /// <summary>
        /// False once running is disabled, with the reason kept as the last error.
        /// </summary>
        protected bool VerifyCanRunScript()
        {
            if (!_canRun)
            {
                _LastException = new InvalidOperationException("Script running is disabled.");
            }
            return _canRun;
        }

        protected void NotifyRunning()
        {
            _stopped.Reset();
        }

        protected void NotifyStop()
        {
            _stopped.Set();
        }

        /// <summary>
        /// Waits for the running call to end; returns at once when none runs.
        /// </summary>
        protected void WaitForScriptStop()
        {
            _stopped.WaitOne();
        }

        protected void DisableScriptRunning()
        {
            _canRun = false;
        }

        protected Exception GetInnerException(Exception e)
        {
            while (e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e;
        }

        public abstract bool AddUserScript(string documentName, string scriptCode);
        public abstract bool AddUserScript(string scriptCode);
        public abstract bool Execute(string scriptCode);
        public abstract bool Evaluate(string scriptCode, out object result);
        public abstract bool InvokeFunction(string functionName, out object result, params object[] functionParams);
        public abstract string[] GetMethodParams(string methodName);
        public abstract bool AddHostType(string itemName, bool global, Type type);
        public abstract bool AddHostObject(string itemName, bool global, object obj);
        public abstract string GetLastError();
        public abstract bool ResetError();
        public abstract bool Interrupt();
        public abstract bool CollectGarbage();
        public abstract bool Shutdown();
    }
}
