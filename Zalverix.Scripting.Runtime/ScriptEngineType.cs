/*
 * Engine kinds a runner reports; the Host example branches on JavascriptNet.
 */
namespace Zalverix.Scripting.Runtime
{
    public enum ScriptEngineType
    {
        DotNet,
        V8Javascript,
        JavascriptNet,
        JScript,
    }
}
