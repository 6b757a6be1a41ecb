/*
 * Sets engines up in two ways. GetEngine wires a collection's client API to its engine and returns
 * that engine. CreateControllerDomain creates a new AppDomain with a chosen permission set,
 * creates a ScriptEngineController inside it, and returns both the controller proxy and the domain
 * for the caller to keep.
 */
using Algo.Security;
using Zalverix.Scripting.Runtime.ClientApi;
using Zalverix.Scripting.Runtime.Interface;
using System;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Linq;

namespace Zalverix.Scripting.Runtime
{
    class ScriptEngineLoader
    {
        public IScriptEngine GetEngine(ScriptEngineCollection scriptEngineCollection, int nativeHostApiPointer)
        {
            // The collection caches its engine, so the engine passed to Initial is the same
            // instance that is returned.
            scriptEngineCollection.ClientApi.Initial(scriptEngineCollection.ScriptEngine, nativeHostApiPointer);
            return scriptEngineCollection.ScriptEngine;
        }

        public dynamic CreateControllerDomain(ScriptEngineCollection scriptEngineCollection, Guid scriptEngineId)
        {
            var appDomainSetup = new System.AppDomainSetup();
            appDomainSetup.ApplicationBase = System.AppDomain.CurrentDomain.BaseDirectory;

            var trustedStrongNames = scriptEngineCollection.ClientApi.GetTrustedStrongNames().ToArray();

            // An unrestricted collection gives full trust; otherwise the domain can only execute
            // code, and the assemblies in trustedStrongNames still get full trust.
            var permissionSet = new PermissionSet(scriptEngineCollection.Unrestricted ? PermissionState.Unrestricted : PermissionState.None);
            if (!scriptEngineCollection.Unrestricted)
            {
                permissionSet.AddPermission(new SecurityPermission(SecurityPermissionFlag.Execution));
            }
            var theDomain = System.AppDomain.CreateDomain(
                scriptEngineId.ToString(),
                null,
                appDomainSetup,
                permissionSet,
                trustedStrongNames);
            var loaderAssembly = typeof(ScriptEngineController).Assembly;
            // Because the controller is a MarshalByRefObject, this returns a proxy to the instance
            // living in the new domain.
            var controller = theDomain.CreateInstanceAndUnwrap(loaderAssembly.FullName, typeof(ScriptEngineController).FullName) as ScriptEngineController;

            // The caller reads the ScriptEngineController and ControllerAppDomain members by name
            // through dynamic.
            dynamic initialResult = new System.Dynamic.ExpandoObject();
            initialResult.ScriptEngineController = controller;
            initialResult.ControllerAppDomain = theDomain;

            return initialResult;
        }
    }
}
