// Stand-in for the javascript.net JavascriptContext (a native V8 wrapper that is not served here).
// It hands each call on to the Jint interpreter: Run gives the script's value as a .NET value,
// SetParameter exposes a .NET object whose methods scripts call, TerminateExecution stops the run
// in progress.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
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
        Engine _engine;

        public JavascriptContext()
        {
            _engine = new Engine(options => options.Constraint(_termination));
        }

        public object Run(string script)
        {
            return Plain(Live.Evaluate(script).ToObject());
        }

        // As javascript.net gives them: an object as Dictionary<string, object>, an array as object[].
        static object Plain(object value)
        {
            var obj = value as ExpandoObject;
            if (obj != null) return ((IDictionary<string, object>)obj).ToDictionary(p => p.Key, p => Plain(p.Value));
            var list = value as object[];
            return list != null ? Array.ConvertAll(list, Plain) : value;
        }

        public void SetParameter(string name, object value)
        {
            Live.SetValue(name, value);
        }

        public void TerminateExecution()
        {
            _termination.Requested = true;
        }

        // A disposed context runs nothing more.
        Engine Live
        {
            get
            {
                if (_engine == null) throw new ObjectDisposedException("JavascriptContext");
                return _engine;
            }
        }

        public void Dispose()
        {
            _engine?.Dispose();
            _engine = null;
        }
    }
}
