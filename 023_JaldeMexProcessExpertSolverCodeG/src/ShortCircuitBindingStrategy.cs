using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
	public class ShortCircuitBindingStrategy : IBindingStrategy
    {
        /// <summary>
        /// The list is read once, when the class is first used, and is shared by every instance;
        /// edits to the XML file take effect only after a restart.
        /// </summary>
        private static IList<TemplateInfo> supportedTemplates = LoadShortCircuitTemplates();

        private class TemplateInfo
        {
            public string TemplateIdentifier { get; set; }
            public string TemplateVersion { get; set; }
        }

        public Template Template { get; set; }
        
        /// <summary>
        /// Reads Global/Library/ShortCircuitTemplates.xml into identifier/version pairs. A missing
        /// file or an empty document gives an empty list, so no template is supported.
        /// </summary>
        private static IList<TemplateInfo> LoadShortCircuitTemplates()
        {
            var supportedTemplates = new List<TemplateInfo>();

            string file = Path.Combine(SvcExecutionContext.Current.DataProvider.Directory("Global"), "Library", "ShortCircuitTemplates.xml");
            if (File.Exists(file))
            {
                XmlDocument document = new XmlDocument();
                // With no resolver set, the document loads without fetching any external DTD or
                // entity.
                document.XmlResolver = null;
                document.Load(file);
                if (document.DocumentElement != null)
                {
                    var nodes = document.DocumentElement.SelectNodes("/Templates/Template");
                    if(nodes!= null)
                    {
                        // Each Template element must carry both an Identifier and a Version
                        // attribute; if either is absent, reading Value throws and the static
                        // initializer fails.
                        foreach(var node in nodes.Cast<XmlNode>().Select(node =>(new TemplateInfo(){ TemplateIdentifier = node.Attributes["Identifier"].Value, TemplateVersion = node.Attributes["Version"].Value}) ))
                        {
                            supportedTemplates.Add(node);
                        }
                    }
                }
            }
            return supportedTemplates;
        }

        /// <summary>
        /// Determines whether [the specified library template] [can be handled].
        /// </summary>
        /// <param name="libraryTemplate">The library template.</param>
        /// <returns>
        /// <c>true</c> if [the specified library template] [can be handled]; otherwise, <c>false</c>.
        /// </returns>
        public bool SupportsTemplate( Template libraryTemplate )
		{
			// The version is compared as text, so the XML must spell it exactly as
			// Version.ToString() does. For example, "1.0" does not match a version that prints as
			// "1.0.0".
			return supportedTemplates.Any(t => t.TemplateIdentifier == libraryTemplate.Identifier && t.TemplateVersion == libraryTemplate.Version.ToString());
        }

        /// <summary>
        /// Gets the binding source key.
        /// </summary>
        /// <param name="variableDeclarationMapping">The variable declaration mapping.</param>
        /// <param name="binding">the binding</param>
        /// <param name="sourceOwnerVariableName">Name of the source owner variable.</param>
        /// <param name="sourcePath">The source path.</param>
        /// <returns></returns>
		public long GetBindingSourceKey(
			IDictionary<long, string> variableDeclarationMapping,
			Binding binding,
			ref string sourceOwnerVariableName,
			ref string sourcePath)
        {
            // The destination starts in the visited list, so a chain of bindings that leads back
            // to it counts as a loop.
            var paresedSources = new List<IBindable> { binding.Destination };
            return FindSource(variableDeclarationMapping, paresedSources, binding.Source, ref sourceOwnerVariableName, ref sourcePath);
        }

        /// <summary>
        /// Finds the source for a binding.
        /// </summary>
        /// <param name="variableDeclarationMapping">The variable declaration mapping.</param>
        /// <param name="paresedSources">Sources already parsed in this search</param>
        /// <param name="destination">The bindings destination</param>
        /// <param name="sourceOwnerVariableName">Variable name where the source was found</param>
        /// <param name="sourcePath">The source's path.</param>
        /// <returns>
        /// The key of the bindable where the search for the source ended.
        /// </returns>
        private long FindSource( 
            IDictionary<long, string> variableDeclarationMapping,
            ICollection<IBindable> paresedSources,
            IBindable destination, 
            ref string sourceOwnerVariableName, 
            ref string sourcePath )
        {
            // A bindable that has no variable of its own is taken as a Member. Its path and its
            // owner's variable are recorded, and the owner must already be in the mapping or the
            // indexer throws.
            if(!variableDeclarationMapping.ContainsKey(destination.Key))
            {
                var member = (Member)destination;
                sourcePath = TemplatizationHelper.GetHierarchicalPath(member);
                Element owner = member.Owner;
                sourceOwnerVariableName = variableDeclarationMapping[owner.Key];
            }

            // The search continues upstream only through bidirectional members. Parameters and
            // input values end the search where they stand.
            if (!(destination is Parameter || destination is InputValue) &&
                destination.Direction == DirectionType.InOut)
			{
                // Only the first binding that targets this destination is followed.
                Binding sourceBinding = Template.Bindings.FirstOrDefault(b => b.Destination == destination);
				if(sourceBinding != null)
				{
					IBindable source = sourceBinding.Source;
					// Deferred sources are not followed, so the search stops at the current
					// destination.
					if(!(source is DeferredParameter || source is DeferredSelection))			  
					{
						// Guards against circular bindings, which would otherwise recurse endlessly.
						if (!paresedSources.Contains(source))
						{
							paresedSources.Add(source);
							return FindSource( variableDeclarationMapping, paresedSources, source, ref sourceOwnerVariableName, ref sourcePath );
						}
						else
						{
							// Logging to assist in capturing the compilation error
							SvcExecutionContext.Current.ServiceHub.Logger.Info ( "Loop found in Template {0}[{1}]", Template.Identifier, Template.Version.ToString());
						}
					}
				}
			}

            // When the search stops, the ref outputs still hold the path and owner from the last
            // bindable that needed them, which may be an earlier step than this key.
            return destination.Key;
        }
    }
}
