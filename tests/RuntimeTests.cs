/*
 * Drives the scripting runtime end to end, as the host does. Each test gets runners from the
 * shared ScriptEngineManager, loads their controllers and calls hooks on the IScriptEngine by name
 * through InvokeFunction. Studies are C# in the native Algo.API and MT.API styles, either compiled
 * beforehand with CSharpCodeProvider or compiled by the engine from source, or JavaScript on
 * javascript.net or V8. A C# study is run as LoadInputParam, preMain, TickComes, then GetResult
 * for a one-based bar range. Dispose removes the runners made through Runner and clears the Period
 * input that one test sets.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.CSharp;
using Xunit;
using Zalverix.Scripting.Runtime;
using Zalverix.Scripting.Runtime.Interface;

namespace Zalverix.Tests
{
    /// <summary>
    /// The runtime as the host drives it: ScriptEngineManager makes a runner, the runner its
    /// controller in a domain of its own, the engine gets ChartHost from the stand-in, which reads
    /// tests/bars.csv (closes of bars 17..19: 13.9, 14.6, 15.2).
    /// </summary>
    public class RuntimeTests : IDisposable
    {
        /// <summary>
        /// A simple moving average study. OnInit builds the average once and OnCalculate copies it
        /// bar by bar. GetStudyInfos returns the friendly name of the domain it runs in, which the
        /// tests compare with the runner's ScriptEngineId.
        /// </summary>
        const string MovingAverage = @"
using System;
using Algo.API;
using Algo.API.Indicators;
public class MovingAverage : UserScript
{
    [Parameter(""Length"", DefaultValue = 3)]
    public int Length { get; set; }
    [Output(""MA"")]
    public IDataSeries MA { get; set; }
    IDataSeries average;
    public override void OnInit() { average = IndicatorAccessor.Ma(Length, MarketSeries.Close, MAStudyType.Simple).Result; }
    public override void OnCalculate(int barIndex) { MA[barIndex] = average[barIndex]; }
    protected override string GetStudyInfos() { return AppDomain.CurrentDomain.FriendlyName; }
}";

        /// <summary>
        /// An MT-style study that fills its one buffer from shift rates_total - 1 down to 0 with
        /// iMA over Period closes. Period defaults to 5 unless the host supplies an input.
        /// </summary>
        const string MtMovingAverage = @"
using Algo.API;
using MT.API;
public class MTMovingAverage : MTUserScript
{
    [Parameter(""Period"", DefaultValue = 5)]
    public int Period = 5;
    MT4Array<double> buffer = new MT4Array<double>();
    public MTMovingAverage() { CompilerOption = new MT4CompilerOption { IndicatorBuffers = 1 }; }
    public override int OnInit() { SetIndexBuffer(0, buffer); return 0; }
    public bool Close(int ticket) { return OrderClose(ticket, 1, Bid, 3, CLR_NONE); }
    public override int OnCalculate(int rates_total, int prev_calculated, MT4Array<System.DateTime> time, MT4Array<double> open, MT4Array<double> high, MT4Array<double> low, MT4Array<double> close, MT4Array<long> tick_volume, MT4Array<long> volume, MT4Array<int> spread)
    {
        for (int shift = rates_total - 1; shift >= 0; shift--)
            buffer[shift] = iMA(Symbol(), 0, Period, 0, MODE_SMA, PRICE_CLOSE, shift);
        return rates_total;
    }
}";

        /// <summary>
        /// Runners kept here are removed from the shared manager in Dispose, so they do not carry
        /// into later tests.
        /// </summary>
        readonly List<ScriptEngineRunner> runners = new List<ScriptEngineRunner>();

        public RuntimeTests()
        {
            Chart.Settings();
        }

        public void Dispose()
        {
            // The environment is process-wide, so a leftover Period would change the MT study in
            // other tests.
            Environment.SetEnvironmentVariable("HOSTAPI_PARAM_Period", null);
            runners.ForEach(r => ScriptEngineManager.Manager.RemoveRunner(r.ScriptEngineId));
        }

        /// <summary>
        /// The tests reach ScriptEngineController only after LoadController has run here.
        /// </summary>
        ScriptEngineRunner Runner(string fileName)
        {
            var runner = ScriptEngineManager.Manager.CreateRunner(fileName, 0);
            runners.Add(runner);
            runner.LoadController();
            return runner;
        }

        static object Call(IScriptEngine engine, string hook, params object[] args)
        {
            object result;
            // A failed hook fails the test with the engine's last error as the message.
            Assert.True(engine.InvokeFunction(hook, out result, args), engine.GetLastError());
            return result;
        }

        static string Temp(string name, string text)
        {
            // The Guid keeps paths unique, and the name supplies the extension that picks the
            // engine type.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void RunnersArePickedByFileFoundRemovedAndReset()
        {
            var manager = ScriptEngineManager.Manager;
            // The file extension chooses the engine: .jsx gives javascript.net and .dll gives the
            // .NET engine.
            Assert.Equal(ScriptEngineType.JavascriptNet, manager.CreateRunner("study.jsx", 0).EngineType);
            var runner = manager.CreateRunner("study.dll", 0);
            Assert.Equal(ScriptEngineType.DotNet, runner.EngineType);
            Assert.Same(runner, manager.GetRunner(runner.ScriptEngineId));

            var js = Runner("study.jsx");
            js.ResetController();
            Assert.True(js.ScriptEngineController.ScriptEngine.AddUserScript("function one() { return 1; }"));
            Assert.Equal(1.0, Call(js.ScriptEngineController.ScriptEngine, "one"));

            // The engine reference outlives its runner, and any later call on it is expected to
            // throw.
            var engine = js.ScriptEngineController.ScriptEngine;
            Assert.True(manager.RemoveRunner(js.ScriptEngineId));
            Assert.Null(manager.GetRunner(js.ScriptEngineId));
            Assert.ThrowsAny<Exception>(() => engine.AddUserScript("1"));
        }

        [Fact]
        public void CSharpStudyFromDllAndFromSourceGivesTheMovingAverage()
        {
            string dll = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            // Compiles the study to a temporary dll against System.dll and the assembly that holds
            // UserScript.
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(new[] { "System.dll", typeof(Algo.API.UserScript).Assembly.Location }, dll), MovingAverage);
            Assert.False(compiled.Errors.HasErrors);

            var fromDll = Runner(dll);
            Assert.True(fromDll.ScriptEngineController.ScriptEngine.LoadUserScriptFile(dll));
            // The name only picks the .NET engine; the source arrives through AddUserScript.
            var fromSource = Runner("study.cs");
            Assert.True(fromSource.ScriptEngineController.ScriptEngine.AddUserScript(MovingAverage));
            // a second host object keeps the study loaded
            Assert.True(fromSource.ScriptEngineController.ScriptEngine.AddHostObject("Note", false, "second host object"));

            // Both routes are expected to give the same study and the same values.
            foreach (var runner in new[] { fromDll, fromSource })
            {
                var engine = runner.ScriptEngineController.ScriptEngine;
                Call(engine, "LoadInputParam");
                Call(engine, "preMain");
                Call(engine, "TickComes");
                // The study reports its domain's name, which matches the runner's id.
                Assert.Equal(runner.ScriptEngineId, Call(engine, "GetStudyInfos"));
                // bars are one-based: 1 to 20 are bars 0 to 19
                var values = (double[])Call(engine, "GetResult", 1, 20);
                Assert.Equal((10.8 + 11.4 + 11.9) / 3, values[5], 9);
                Assert.Equal((13.9 + 14.6 + 15.2) / 3, values[19], 9);
            }
        }

        [Fact]
        public void CompileErrorsAndUnknownHooksAreReported()
        {
            var engine = Runner("study.cs").ScriptEngineController.ScriptEngine;
            // CS0103 is the C# compiler's error for a name that does not exist, here missing.
            Assert.False(engine.AddUserScript("public class Broken : Algo.API.UserScript { int x = missing; }"));
            Assert.Contains("CS0103", engine.GetLastError());
            // The same engine still accepts a good study after a failed compile.
            Assert.True(engine.AddUserScript(MovingAverage), engine.GetLastError());

            object result;
            // An unknown hook returns false, and its name appears in the error.
            Assert.False(engine.InvokeFunction("NoSuchHook", out result));
            Assert.Contains("NoSuchHook", engine.GetLastError());
        }

        [Fact]
        public void MtStudyGivesItsBufferWithTheInputSetInTheHost()
        {
            // Set before the runner is made, so the study's Period input is read as 3, not its
            // default of 5.
            Environment.SetEnvironmentVariable("HOSTAPI_PARAM_Period", "3");
            var runner = Runner("study.cs");
            var engine = runner.ScriptEngineController.ScriptEngine;
            Assert.True(engine.AddUserScript(MtMovingAverage));
            Call(engine, "LoadInputParam");
            Call(engine, "preMain");
            Call(engine, "TickComes");
            var values = (double[])Call(engine, "GetResult", 1, 20);
            // 43.7 / 3 at bar 19 shows the window of 3 from the host input.
            Assert.Equal((13.9 + 14.6 + 15.2) / 3, values[19], 9);

            // a native study loaded next takes the calls
            Assert.True(engine.AddUserScript(MovingAverage));
            Assert.Equal(runner.ScriptEngineId, Call(engine, "GetStudyInfos"));
        }

        [Fact]
        public void JsxRunsOnJavascriptNetWithChartHost()
        {
            // Four functions: text joining, the newest close through ChartHost, a read of an
            // undefined name, and an object literal.
            string file = Temp(".jsx", "function join(text, n) { return text + n; }\nfunction lastClose() { return ChartHost.C_CLOSE(0); }\nfunction broken() { return missing.value; }\nfunction lastBar() { return { name: 'last bar', close: ChartHost.C_CLOSE(0) }; }");
            var runner = Runner(file);
            var engine = runner.ScriptEngineController.ScriptEngine;
            Assert.True(engine.LoadUserScriptFile(file));
            // An apostrophe in a string argument passes through intact.
            Assert.Equal("a'b2", Call(engine, "join", "a'b", 2));
            // C_CLOSE(0) is the newest bar, bar 19, closing at 15.2.
            Assert.Equal(15.2, Call(engine, "lastClose"));
            // A script object comes back as a dictionary of its properties.
            Assert.Equal(new Dictionary<string, object> { { "name", "last bar" }, { "close", 15.2 } }, Call(engine, "lastBar"));

            object result;
            Assert.False(engine.InvokeFunction("broken", out result));
            Assert.Contains("missing", engine.GetLastError());

            // a comma culture in the engine's domain
            var domain = (AppDomain)typeof(ScriptEngineRunner).GetField("_controlAppDomain", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(runner);
            // Under de-DE a .NET double formats as 1,5, but the joined text must keep the script's
            // own forms, 1.5 and lowercase true.
            domain.DoCallBack(() => Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"));
            Assert.Equal("a1.5", Call(engine, "join", "a", 1.5));
            Assert.Equal("atrue", Call(engine, "join", "a", true));

            // A script that throws while loading gives false, and its message reaches the last
            // error.
            Assert.False(engine.LoadUserScriptFile(Temp(".jsx", "throw new Error('bad study');")));
            Assert.Contains("bad study", engine.GetLastError());

            Assert.True(engine.CollectGarbage());
            // A host object added by name is read by a script added afterwards.
            Assert.True(engine.AddHostObject("greeting", false, "hello"));
            Assert.True(engine.AddUserScript("function greet() { return greeting; }"), engine.GetLastError());
            Assert.Equal("hello", Call(engine, "greet"));
        }

        [SkippableFact]
        public void V8RunsScriptsAndHostObjects()
        {
            // The test is skipped unless the process is x64.
            Skip.IfNot(RuntimeInformation.ProcessArchitecture == Architecture.X64, "V8's native library is served for x64 only");
            // This runner is picked by engine type, not by file name, so it is added to the
            // cleanup list by hand.
            var runner = ScriptEngineManager.Manager.CreateRunner(ScriptEngineType.V8Javascript, 0);
            runners.Add(runner);
            runner.LoadController();
            var engine = runner.ScriptEngineController.ScriptEngine;
            Assert.True(engine.AddUserScript("function add(a, b) { return a + b; }"), engine.GetLastError());

            object result;
            Assert.True(engine.Evaluate("[1, 'two', [3]]", out result), engine.GetLastError());
            // Script arrays, nested ones too, come back as object arrays and small numbers as
            // ints.
            Assert.Equal(new object[] { 1, "two", new object[] { 3 } }, (object[])result);
            // Convert keeps the check independent of the numeric type the engine returns.
            Assert.Equal(5, Convert.ToInt32(Call(engine, "add", 2, 3)));
            // GetMethodParams gives a script function's parameter names in order.
            Assert.Equal(new[] { "a", "b" }, engine.GetMethodParams("add"));

            // With the flag set, the StringBuilder's members are reachable as globals, so Length
            // alone reads 3 for "abc".
            Assert.True(engine.AddHostObject("text", true, new System.Text.StringBuilder("abc")), engine.GetLastError());
            Assert.True(engine.Evaluate("Length", out result), engine.GetLastError());
            Assert.Equal(3, Convert.ToInt32(result));
        }

        [Fact]
        public void InvokeHelperGivesTheRefValuesThenTheResult()
        {
            var flags = (int)(BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod);
            var result = InvokeHelper.InvokeMember(typeof(ScriptEngineManager), null, "TestOutParam", flags, new object[] { 5.0, 8.0 });
            // By-reference argument values come first and the return value last.
            Assert.Equal(new object[] { 5.0, 3.0, true }, result);
        }
    }
}
