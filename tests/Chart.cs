using System;
using System.IO;
using Algo.API;
using HostAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalverix.Tests
{
    /// <summary>
    /// Points the host stand-in at tests/bars.csv and hands a fresh one to Algo.API, as the client
    /// API does in the controller's domain.
    /// </summary>
    static class Chart
    {
        public static readonly string Bars = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bars.csv");

        public static void Settings()
        {
            Environment.SetEnvironmentVariable("HOSTAPI_BARS", Bars);
            Environment.SetEnvironmentVariable("HOSTAPI_SYMBOL", "EUR/USD");
            Environment.SetEnvironmentVariable("HOSTAPI_ACCOUNT", "DEMO1");
            Environment.SetEnvironmentVariable("HOSTAPI_BALANCE", "1000");
        }

        /// <summary>
        /// What the action writes to standard output, where the stand-in prints each host call.
        /// </summary>
        public static string Printed(Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public static HostAPIStub Load()
        {
            Settings();
            var host = new HostAPIStub(0);
            AlgoAPI.SetAPIObject(host);
            return host;
        }
    }
}
