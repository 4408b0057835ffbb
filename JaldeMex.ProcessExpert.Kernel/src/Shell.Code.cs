using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

namespace JaldeMex.ProcessExpert.Kernel
{
    public static partial class Shell
    {
        /// <summary>
        /// Compiles C# code typed in the console, against the assemblies the server has loaded.
        /// </summary>
        public static CompilerResults CompileCode(string code)
        {
            var parameters = new CompilerParameters { GenerateInMemory = true };
            parameters.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).Select(a => a.Location).Distinct().ToArray());
            using (var provider = new CSharpCodeProvider())
            {
                return provider.CompileAssemblyFromSource(parameters, code);
            }
        }

        /// <summary>
        /// Runs the static Main of code compiled by <see cref="CompileCode"/>, with the console's
        /// writer when it takes one.
        /// </summary>
        public static bool ExecuteCode(CompilerResults compiled)
        {
            if (compiled == null || compiled.Errors.HasErrors)
            {
                return false;
            }

            var main = compiled.CompiledAssembly.GetTypes()
                .Select(t => t.GetMethod("Main", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                .FirstOrDefault(m => m != null);
            if (main == null)
            {
                Writer.WriteColorLine("Orange", "The code has no static Main");
                return false;
            }

            main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { Writer });
            return true;
        }
    }
}
