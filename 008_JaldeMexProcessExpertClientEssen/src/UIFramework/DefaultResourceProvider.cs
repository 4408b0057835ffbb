/*
 * Supplies WPF resources from a list of XAML resource dictionaries stored in one assembly, merged
 * into a single dictionary.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class DefaultResourceProvider : IResourceProvider, IClientExtension
    {
        private readonly Assembly sourceAsm;
        private readonly List<string> resourceDictXamls = new List<string>();

        public DefaultResourceProvider(Assembly source, params string[] resourceXamlFiles)
        {
            this.sourceAsm = source;
            this.resourceDictXamls.AddRange(resourceXamlFiles);
        }

        /// <summary>
        /// Loads every listed file anew on each call into a fresh dictionary and skips files that
        /// yield null. The merge keeps list order, so when keys are duplicated a later file wins.
        /// </summary>
        public ResourceDictionary Resources()
        {
            ResourceDictionary dicts = new ResourceDictionary();

            foreach (string dictPath in resourceDictXamls)
            {
                ResourceDictionary dict = PresentationHelper.LoadResourceDictionaryFromXaml(this.sourceAsm, dictPath);
                if (dict != null)
                {
                    dicts.MergedDictionaries.Add(dict);
                }
            }

            return dicts;
        }

        /// <summary>
        /// Defines metadata about the extension
        /// </summary>
        public IMetaExtension Metadata { get; set; }
    }
}
