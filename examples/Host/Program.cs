/*
 * Runs one study end to end. It makes a runner for the file, loads its controller and takes the
 * engine, then calls the study's hooks by name in a fixed order. The first failing call ends the
 * run with exit code 1 and prints the engine's last error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zalverix.Scripting.Runtime;
using Zalverix.Scripting.Runtime.Interface;

namespace Host
{
    /// <summary>
    /// Does the chart program's part: runs one study file on the bars of a CSV and prints what its
    /// hooks give. Usage: Host.exe &lt;study file&gt; &lt;bars csv&gt;
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Host.exe <study file (.cs, .dll or .jsx)> <bars csv>");
                return 2;
            }
            string file = Path.GetFullPath(args[0]);
            // The HostAPIStub constructor loads the bars from this variable, so it is set before
            // anything else runs.
            Environment.SetEnvironmentVariable("HOSTAPI_BARS", Path.GetFullPath(args[1]));
            // This counts the non-blank lines, less one for the header and one more for a 0-based
            // index. A header and 10 bar lines give 9, which is the stub's starting currentBar.
            int lastBar = File.ReadLines(args[1]).Count(l => l.Trim() != "") - 2;

            var runner = ScriptEngineManager.Manager.CreateRunner(file, 0);
            runner.LoadController();
            IScriptEngine engine = runner.ScriptEngineController.ScriptEngine;
            // Only .cs files go in as source text. Other files are read by the engine, which in
            // ScriptEngineBase keeps their bytes in FileData.
            bool loaded = Path.GetExtension(file).ToLowerInvariant() == ".cs"
                ? engine.AddUserScript(File.ReadAllText(file))
                : engine.LoadUserScriptFile(file);
            if (!loaded)
            {
                return Fail(engine, "load");
            }

            object result;
            if (runner.EngineType == ScriptEngineType.JavascriptNet)
            {
                foreach (string hook in new[] { "preMain", "main" })
                {
                    if (!engine.InvokeFunction(hook, out result))
                    {
                        return Fail(engine, hook);
                    }
                    Console.WriteLine("{0}: {1}", hook, Text(result));
                }
                return 0;
            }

            // These three hooks are called in this order. Their results are discarded, and only a
            // false return stops the run.
            foreach (string hook in new[] { "LoadInputParam", "preMain", "TickComes" })
            {
                if (!engine.InvokeFunction(hook, out result))
                {
                    return Fail(engine, hook);
                }
            }
            if (!engine.InvokeFunction("GetStudyInfos", out result))
            {
                return Fail(engine, "GetStudyInfos");
            }
            Console.WriteLine("study: {0}", result);
            // The arguments are 1 and the bar count: with 10 bars, GetResult(1, 10).
            if (!engine.InvokeFunction("GetResult", out result, 1, lastBar + 1))
            {
                return Fail(engine, "GetResult");
            }
            var values = result as Array;
            // A 1-D result prints one value per bar. A 2-D result prints one row per bar with a
            // value for each column. A null or non-array result prints nothing.
            for (int i = 0; values != null && i < values.GetLength(0); i++)
            {
                var row = values.Rank == 1
                    ? new[] { values.GetValue(i) }
                    : Enumerable.Range(0, values.GetLength(1)).Select(j => values.GetValue(i, j)).ToArray();
                Console.WriteLine("bar {0}: {1}", i + 1, string.Join(" ", row.Select(Text)));
            }
            return 0;
        }

        /// <summary>
        /// Formats values recursively: string-keyed dictionaries as {key: value}, object arrays as
        /// [a, b], and everything else with the invariant culture, so decimals print with a dot.
        /// </summary>
        static string Text(object value)
        {
            var map = value as IDictionary<string, object>;
            if (map != null)
            {
                return "{" + string.Join(", ", map.Select(p => p.Key + ": " + Text(p.Value))) + "}";
            }
            var list = value as object[];
            return list != null ? "[" + string.Join(", ", list.Select(Text)) + "]" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Exit code 1 marks a failed engine call, kept apart from 2 for bad arguments.
        /// </summary>
        static int Fail(IScriptEngine engine, string hook)
        {
            Console.Error.WriteLine("{0} failed: {1}", hook, engine.GetLastError());
            return 1;
        }
    }
}
