using System.Collections.Generic;
using System.Security.Permissions;
using System.Security.Policy;
using HostAPI;
using Zalverix.Scripting.Runtime.Interface;

namespace Zalverix.Scripting.Runtime.ClientApi
{
    /// <summary>
    /// Builds the host object from the native pointer and adds it to the engine as ChartHost.
    /// </summary>
    public abstract class ClientApiBase : IClientApi
    {
        public void Initial(IScriptEngine engine, int nativeHostApiPointer)
        {
            engine.AddHostObject("ChartHost", false, new HostAPIStub(nativeHostApiPointer));
        }

        /// <summary>
        /// The strong names of this runtime's assemblies that are signed.
        /// </summary>
        public IEnumerable<StrongName> GetTrustedStrongNames()
        {
            var names = new List<StrongName>();
            foreach (var type in new[] { typeof(ClientApiBase), typeof(MisaNex.MisaNexManage), typeof(Algo.API.AlgoAPI), typeof(MT.API.MTAPI) })
            {
                var name = type.Assembly.GetName();
                var key = name.GetPublicKey();
                if (key != null && key.Length > 0)
                {
                    names.Add(new StrongName(new StrongNamePublicKeyBlob(key), name.Name, name.Version));
                }
            }
            return names;
        }
    }

    public class CsClientAPI : ClientApiBase
    {
    }

    public class JsChartClientApi : ClientApiBase
    {
    }

    public class JavascriptNetClientApi : ClientApiBase
    {
    }
}
