using System.Collections.Generic;
using System.Security.Policy;

namespace Zalverix.Scripting.Runtime.Interface
{
    /// <summary>
    /// Hands the host to an engine and names the assemblies its domain trusts.
    /// </summary>
    public interface IClientApi
    {
        void Initial(IScriptEngine engine, int nativeHostApiPointer);
        IEnumerable<StrongName> GetTrustedStrongNames();
    }
}
