/*
 * Runs C# scripts through a MisaNexManage manager. Host objects are added to the manager, and user
 * scripts or a file's bytes are loaded into it. Functions run on a worker thread that the caller
 * waits on. Each operation with a try block stores a failure in _LastException and clears it on
 * success, so GetLastError reports only the latest failure. Interrupt aborts the worker thread
 * saved in _runningThread, then waits for the stop signal that the worker's finally block sends.
 */
using Algo.Security;
using MisaNex;
using Zalverix.Scripting.Runtime.Interface;
using System;
using System.Threading;

namespace Zalverix.Scripting.Runtime.Engine
{
    public class CSharpEngine : ScriptEngineBase, IScriptEngine
    {
        /// <summary>
        /// Stays null until AddHostObject runs, and AddUserScript, LoadUserScriptFile and
        /// InvokeFunction dereference it, so until then they fail and record the exception.
        /// </summary>
        protected MisaNexManage CsharpManage;
        /// <summary>
        /// Holds a thread only while InvokeFunction is waiting on it, so Interrupt has something to
        /// abort; it is set back to null right after Join.
        /// </summary>
        private Thread _runningThread;

        public override bool AddUserScript(string documentName, string scriptCode)
        {
            return true;
        }

        public override bool AddUserScript(string scriptCode)
        {
            try
            {
                CsharpManage.AddUserScript(scriptCode);
                this.ResetError();
                return true;
            }
            catch (Exception e)
            {
                this._LastException = e;
                return false;
            }
        }

        public override bool Execute(string scriptCode)
        {
            return true;
        }

        public override bool Evaluate(string scriptCode, out object result)
        {
            result = null;
            return true;
        }

        public override bool InvokeFunction(string functionName, out object result, params object[] functionParams)
        {
            result = null;
            // If the base check refuses, the call returns false with a null result and no thread
            // is started.
            if (!VerifyCanRunScript())
            {
                return false;
            }

            // The lambda captures these locals and writes them on the worker thread, and they are
            // read after Join, which makes the worker's writes visible to the caller.
            var tmpBoolResult = false;
            object tmpResult = null;
            this._runningThread = new Thread(new ThreadStart(() =>
            {
                NotifyRunning();
                try
                {
                    // If Interrupt aborts the thread here, the ThreadAbortException handler leaves
                    // tmpBoolResult false and _LastException unchanged, so the call returns false
                    // with a null result.
                    tmpResult = CsharpManage.InvokeFunction(functionName, functionParams);
                    ResetError();
                    tmpBoolResult = true;
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception e)
                {
                    _LastException = e;
                    tmpBoolResult = false;
                }
                finally
                {
                    // Runs in finally, so the stop notification is sent on success, failure and
                    // abort alike.
                    NotifyStop();
                }
            }));

            this._runningThread.Start();
            // The caller still blocks until the function ends; the worker thread only gives
            // Interrupt a thread to abort.
            this._runningThread.Join();
            // Cleared after the worker has finished, so a later Interrupt finds no thread to
            // abort.
            this._runningThread = null;
            result = tmpResult;
            return tmpBoolResult;
        }

        public override string GetLastError()
        {
            if (_LastException != null)
            {
                // The inner exception's message is used when there is one; otherwise
                // GetInnerException picks the exception whose message is reported.
                if (_LastException.InnerException != null)
                {
                    return _LastException.InnerException.Message;
                }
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
            return true;
        }

        public override bool CollectGarbage()
        {
            GC.Collect();
            return true;
        }

        public override bool Interrupt()
        {
            // A local copy is used because InvokeFunction can set the field to null between the
            // null check and the Abort call.
            var runningThread = this._runningThread;
            if (runningThread != null)
            {
                runningThread.Abort();
            }
            this.WaitForScriptStop();
            return true;

        }

        public override bool AddHostType(string itemName, bool global, Type type)
        {

            return true;
        }

        public override bool AddHostObject(string itemName, bool global, object obj)
        {
            try
            {
                // The first call creates the manager; later ones add to it, keeping loaded
                // scripts. AddHostObject must run before AddUserScript or LoadUserScriptFile,
                // which use the manager.
                if (this.CsharpManage == null)
                {
                    this.CsharpManage = new MisaNexManage();
                }
                this.CsharpManage.AddHostObject(itemName, global, obj);
                this.ResetError();
                return true;
            }
            catch (Exception e)
            {
                this._LastException = e;
                return false;
            }
        }

        public override string[] GetMethodParams(string methodName)
        {
            return new string[] { };
        }

        public override bool LoadUserScriptFile(string fileName)
        {
            try
            {
                if (!base.LoadUserScriptFile(fileName))
                {
                    return false;
                }
                // After the base call returns true, FileData is passed whole to the manager's
                // LoadDll.
                this.CsharpManage.LoadDll(FileData);
                this.ResetError();
                return true;
            }
            catch (Exception ex)
            {
                this._LastException = ex;
                return false;
            }
        }
    }
}
