// Stand-in for the javascript.net JavascriptContext (a native V8 wrapper that is not served here).
// It hands each call on to the Jint interpreter: Run gives the script's value as a .NET value,
// SetParameter exposes a .NET object whose methods scripts call, TerminateExecution stops the run
// in progress.
using System;
using Jint;
using Jint.Runtime;

namespace Noesis.Javascript
{
    public class JavascriptContext : IDisposable
    {
        sealed class Termination : Constraint
        {
            internal volatile bool Requested;
            public override void Check() { if (Requested) throw new ExecutionCanceledException(); }
            public override void Reset() { Requested = false; }
        }

        readonly Termination _termination = new Termination();
        readonly Engine _engine;

        public JavascriptContext()
        {
            _engine = new Engine(options => options.Constraint(_termination));
        }

        public object Run(string script)
        {
            return _engine.Evaluate(script).ToObject();
        }

        public void SetParameter(string name, object value)
        {
            _engine.SetValue(name, value);
        }

        public void TerminateExecution()
        {
            _termination.Requested = true;
        }

        public void Dispose()
        {
            _engine.Dispose();
        }
    }
}
