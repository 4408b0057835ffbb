using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Provides naming rule to instance.
    /// </summary>
    internal class InstanceIdentifierProvider : IInstanceNamingRule
    {
        /// <summary>
        /// Created lazily in Get without locking.
        /// </summary>
        private static InstanceIdentifierProvider provider = null;

        /// <summary>
        /// The dynamic method to calculate the instance path.
        /// </summary>
        private DynamicMethod dynamicMethod;

        /// <summary>
        /// Counstructor.
        /// </summary>
        private InstanceIdentifierProvider()
        {
        }

        /// <summary>
        /// Gets the singleton InstanceIdentifierProvider instance.
        /// </summary>
        public static IInstanceNamingRule Get()
        {
            // Creates the provider on first use. Later calls return the same object along with its
            // cached dynamic method.
            return provider ?? (provider = new InstanceIdentifierProvider());
        }

        /// <summary>
        /// Gets the alias path of a folder from root to itself separated by separator.
        /// </summary>
        /// <param name="separator">The separator string.</param>
        /// <returns>The alias path of this folde.r</returns>
        public static string GetAliasPath(ApplicationFolder folder, string separator)
        {
            // Recursion stops below ApplicationRoot, so the root's alias never appears in the
            // path. For example, A/B/C with "-" gives "A-B-C".
            string path = folder.Alias;
            
            // If the parent is a Folder that is not an ApplicationFolder, the cast yields null.
            if (folder.Parent != null && !(folder.Parent is ApplicationRoot))
            {
                path = GetAliasPath(folder.Parent as ApplicationFolder, separator) + separator + path;
            }
            return path;
        }

        /// <summary>
        /// Gets the alias of the object in the requested level.
        /// If the requested level is 1, the name of the object is returned.
        /// If the requested level is 2, the name of the object's parent is returned and so on.
        /// </summary>
        /// <param name="level">The level from which the alias is to be got.</param>
        /// <returns>The alias of the object in the requested level.</returns>
        public static string GetAlias(ApplicationFolder folder, int level)
        {
            string aliasValue = folder.Alias;

            // Each step up lowers level by one. For level 3, this returns the grandparent's alias.
            for (ApplicationFolder parent = folder.Parent as ApplicationFolder; level > 1 && parent != null; parent = parent.Parent as ApplicationFolder, level--)
            {
                aliasValue = parent.Alias;
            }

            // Returns empty when the requested level lies above the topmost ApplicationFolder. A
            // level of 1 or less returns the folder's own alias.
            return level > 1 ? string.Empty : aliasValue;
        }

        /// <summary>
        /// Generates the instance identifier string value based on the global instance naming rule
        /// and the parent and input name.
        /// </summary>
        /// <param name="instance">The instance object.</param>
        /// <returns>The instance identifier string.</returns>
        public string CalculateInstanceIdentifier(Instance instance)
        {
            // Instances outside an ApplicationFolder keep their plain name, and the naming rule is
            // not applied.
            if (!(instance.Parent is ApplicationFolder))
            {
                return instance.Name;
            }

            // The rule is compiled only once per provider. Later changes to InstanceNamingRule are
            // not picked up by an existing method.
            this.CreateEmitCodeForExpression();

            return this.dynamicMethod.Invoke(this, new object[] { instance.Parent as ApplicationFolder, instance.Name }).ToString();
        }

        /// <summary>
        /// Generates the instance identifier string value based on the global instance naming rule
        /// and the parent and input name.
        /// </summary>
        /// <param name="parent">The parent folder.</param>
        /// <param name="name">The input name.</param>
        /// <returns>The instance identifier string.</returns>
        public string CalculateInstanceIdentifier(Folder parent, string name)
        {
            ApplicationFolder parentFolder = parent as ApplicationFolder;
            string returnName = name;
            if (parentFolder != null)
            {
                this.CreateEmitCodeForExpression();

                returnName = this.dynamicMethod.Invoke(this, new object[] { parentFolder, name }).ToString();               
            }

            return returnName;
        }


        /// <summary>
        /// Creates the code to dynamic IL generation
        /// </summary>
        private void CreateEmitCodeForExpression()
        {
            if (this.dynamicMethod == null)
            {
                Type[] arguments = { typeof(ApplicationFolder), typeof(string) };
                this.dynamicMethod = new DynamicMethod("CreateIdentifier", typeof(string), arguments, GetType().Module);
                ILGenerator ilGenerator = dynamicMethod.GetILGenerator();
                // The naming rule is a sequence of tokens joined by '&', such as
                // %Alias:2%&"-"&%Name%.
                string[] parameters = ApplicationRoot.Instance.InstanceNamingRule.Split(new char[] { '&' });

                // Declares one local per token and one more for the result. This is why the loop
                // runs to Length inclusive.
                for (int i = 0; i <= parameters.Length; i++)
                {
                    ilGenerator.DeclareLocal(typeof(string));
                }

                // Each token's string is stored in the local whose index matches its position.
                this.EvaluateAndCreateCode(parameters, ref ilGenerator);

                // The tokens are combined with the string.Concat overload that takes that many
                // strings.
                if (parameters.Length <= 4)
                {
                    Type[] argsType = new Type[parameters.Length];

                    for (int i = 0; i < parameters.Length; i++)
                    {
                        ilGenerator.Emit(OpCodes.Ldloc_S, i);
                        argsType[i] = typeof(string);
                    }

                    MethodInfo mInfo = typeof(string).GetMethod("Concat", argsType);
                    ilGenerator.EmitCall(OpCodes.Call, mInfo, null);
                }
                else
                {
                    ilGenerator.Emit(OpCodes.Ldc_I4, parameters.Length);
                    ilGenerator.Emit(OpCodes.Newarr, typeof(string));

                    for (int i = 0; i < parameters.Length; i++)
                    {
                        ilGenerator.Emit(OpCodes.Dup);
                        ilGenerator.Emit(OpCodes.Ldc_I4, i);
                        ilGenerator.Emit(OpCodes.Ldloc, (short)i);
                        ilGenerator.Emit(OpCodes.Stelem_Ref);
                    }

                    MethodInfo concatInfo = typeof(string).GetMethod("Concat", new Type[] { typeof(string[]) });
                    ilGenerator.EmitCall(OpCodes.Call, concatInfo, null);
                }

                // The result is stored in the last local and then loaded back as the return value.
                ilGenerator.Emit(OpCodes.Stloc_S, parameters.Length);
                ilGenerator.Emit(OpCodes.Ldloc_S, parameters.Length);
                ilGenerator.Emit(OpCodes.Ret);
            }
        }

        private void EvaluateAndCreateCode(string[] args, ref ILGenerator ilGenerator)
        {
            int index = 0;
            foreach (string argument in args)
            {
                string arg = argument.Trim();
                // %AliasPath:sep% takes the text after the colon as the separator, or an empty
                // separator if none is given.
                if (arg.StartsWith("%AliasPath", StringComparison.OrdinalIgnoreCase))
                {
                    string[] splitString = arg.Trim('%').Split(new char[] { ':' });
                    string value = (splitString.Length > 1) ? (splitString[1]).Trim() : string.Empty;
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    ilGenerator.Emit(OpCodes.Ldstr, value);
                    MethodInfo mInfo = this.GetType().GetMethod("GetAliasPath");
                    ilGenerator.EmitCall(OpCodes.Call, mInfo, null);
                }
                else if (arg == "%Name%")
                {
                    ilGenerator.Emit(OpCodes.Ldarg_1);
                }
                else if (arg.StartsWith("%Alias", StringComparison.OrdinalIgnoreCase))
                {
                    string[] parameter = arg.Trim('%').Split(new char[] { ':' });
                    int level;
                    // A missing or non-numeric level falls back to 1, which is the folder's own
                    // alias.
                    if (!int.TryParse(parameter.Length > 1 ? parameter[1] : string.Empty, out level))
                    {
                        level = 1;
                    }
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    ilGenerator.Emit(OpCodes.Ldc_I4, level);
                    MethodInfo mInfo = this.GetType().GetMethod("GetAlias");
                    ilGenerator.EmitCall(OpCodes.Call, mInfo, null);
                }
                else
                {
                    // Any other token is treated as literal text, with surrounding double quotes
                    // stripped.
                    ilGenerator.Emit(OpCodes.Ldstr, arg.Trim('"'));
                }

                ilGenerator.Emit(OpCodes.Stloc_S, index);
                index++;
            }
        }
    }
}
