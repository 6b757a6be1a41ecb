/*
 * Hosts one user script for a chart host. The host object registered as "ChartHost" is handed to
 * AlgoAPI. A study is compiled from C# source or loaded from assembly bytes, and the first type
 * deriving from ScriptBase or MTScriptBase becomes the active script. InvokeFunction then calls
 * non-public instance methods by name on whichever script object IsMT selects. Every field is per
 * instance except HostAPIStubObject, which is static and shared.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

using Algo.API;
using MT.API;
using HostAPI;

namespace MisaNex
{
    public class MisaNexManage
    {
        /// <summary>
        /// Records the exception from AddHostObject just before it is rethrown.
        /// </summary>
        protected Exception _LastException;

        private string CompileErrorText = string.Empty;
        public string GetCompileError()
        {
            return CompileErrorText;
        }

        /// <summary>
        /// Static, so every instance shares it, and each "ChartHost" registration replaces it.
        /// </summary>
        public static HostAPIStub HostAPIStubObject = null;

        public void AddHostObject(string itemName, bool global, object obj)
        {
            try
            {
                // Any other item name is accepted and ignored.
                if (itemName == "ChartHost")
                {
                    // The as cast yields null when obj is not a HostAPIStub, and that null is
                    // still passed to SetAPIObject.
                    HostAPIStubObject = obj as HostAPIStub;
                    AlgoAPI.SetAPIObject(HostAPIStubObject);
                }
            }
            catch (Exception ex)
            {
                _LastException = ex;
                throw;
            }
        }

        /// <summary>
        /// Compiles the study's source against Algo.API and MT.API and loads it as LoadDll does;
        /// the compiler's errors are kept in CompileErrorText and thrown.
        /// </summary>
        public void AddUserScript(string scriptCode)
        {
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", typeof(ScriptBase).Assembly.Location, typeof(MTScriptBase).Assembly.Location });
            var results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, scriptCode);
            // Keeps only errors, not warnings, so a clean compile leaves this empty and clears
            // earlier text.
            CompileErrorText = string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString()));
            if (results.Errors.HasErrors)
            {
                throw new Exception(CompileErrorText);
            }
            LoadDll(File.ReadAllBytes(results.PathToAssembly));
        }

        ScriptBase scriptObj = null;
        MTScriptBase mtScriptObj = null;
        private bool IsMT = false;
        /// <summary>
        /// If nothing has loaded yet, calls go to plain base-class instances. The method is looked
        /// up on the base type with NonPublic only, so public methods are not found, while virtual
        /// overrides still run on the loaded subclass.
        /// </summary>
        public object InvokeFunction(string functionName, params object[] functionParams)
        {
            if (scriptObj == null)
            {
                scriptObj = new ScriptBase();
            }
            if (mtScriptObj == null)
            {
                mtScriptObj = new MTScriptBase();
            }

            if (!IsMT)
            {
                return typeof(ScriptBase).InvokeMember(functionName,
                                          BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null,
                                          scriptObj,
                                          functionParams);
            }
            else
            {
                return typeof(MTScriptBase).InvokeMember(functionName,
                         BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null,
                         mtScriptObj,
                         functionParams);
            }
        }

        public void LoadDll(byte[] data)
        {
            // Null input leaves the current script objects and IsMT unchanged.
            if (data == null)
                return;
            var asm = Assembly.Load(data);
            var types = asm.GetTypes();

            // The first matching type in GetTypes order wins. If none matches, the previous script
            // stays active.
            for (int i = 0; i < types.Length; i++)
            {
                // IsSubclassOf is false for ScriptBase itself, so only derived types are picked.
                if (types[i].IsSubclassOf(typeof(Algo.API.ScriptBase)))
                {
                    scriptObj = asm.CreateInstance(types[i].FullName) as Algo.API.ScriptBase; 
                    IsMT = false;
                    return;
                }
                if (types[i].IsSubclassOf(typeof(MT.API.MTScriptBase)))
                {
                    mtScriptObj = asm.CreateInstance(types[i].FullName) as MT.API.MTScriptBase;
                    // IsMT routes calls to mtScriptObj until a native script loads.
                    IsMT = true;
                    return;
                }
            }
         
        }
    }

}
