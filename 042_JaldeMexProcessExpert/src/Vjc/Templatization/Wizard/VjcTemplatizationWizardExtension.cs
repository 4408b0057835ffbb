/*
 * Builds supervision templates for the templatization wizard. CreateFacet finds or creates a
 * "Supervision Services" folder. It lets CreateGenieFacet build a "_CG" composite holding one
 * Genie template per configured facet, and CreateDataFacet a "_CD" data template. It then creates
 * the "_CS" composite that includes and binds them. The folder and facet fields are shared state:
 * CreateFacet resets them, the helpers fill them, and the composite step reads them.
 * GetCompositionSummary describes the same tree as TemplateCompositionItem nodes without creating
 * anything.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Wizard
{
	using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
	using Helper = JaldeMex.ProcessExpert.Templatization.Helper;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.IO;

	using JaldeMex.ProcessExpert.Core.Enums;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationEssentials.Services;
	using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Templatization;
	using JaldeMex.ProcessExpert.Templatization.Composites;
	using JaldeMex.ProcessExpert.Templatization.Source.Transient;
	using JaldeMex.ProcessExpert.Templatization.Wizard;
	using JaldeMex.ProcessExpert.FoundationUtils;
	using JaldeMex.ProcessExpert.Vjc.Repository;

	public class VjcTemplatizationWizardExtension : IWizardExtension, IServerExtension
	{
		/// <summary>
		/// Parent of both facet subfolders; CreateGenieFacet and CreateDataFacet dereference it
		/// directly, so it must be set before either runs.
		/// </summary>
		private Group servicesFolder;
		private Group genieFolder;
		private Group dataFolder;

		/// <summary>
		/// Set by CreateGenieFacet; when non-null, CreateFacet includes it in the supervision
		/// composite.
		/// </summary>
		private Application genieComposite;
		/// <summary>
		/// Stays null when no data parameter is given, which skips the data include in CreateFacet.
		/// </summary>
		private Data dataFacet;

		/// <summary>
		/// Returns the "_CS" composite, or null when neither parameter type is present or
		/// CreateTemplate does not yield a Composite. Only the first parameter of each Vjc type is
		/// used; others are ignored. Example: TemplateIdentifier "Pump" gives "Pump_CS", holding
		/// includes "Pump_CD_1" and "Pump_CG_1".
		/// </summary>
		public Template CreateFacet(FacetCommonParameter commonParameter, IList<FacetCreationParameter> prams)
		{
			Composite supervisionComposite = null;
			this.servicesFolder = null;
			this.genieComposite = null;
			this.dataFacet = null;

			VjcGenieFacetCreationParameter genieFacetParameter = prams.OfType<VjcGenieFacetCreationParameter>().FirstOrDefault();
			VjcDataFacetCreationParameter dataFacetParameter = prams.OfType<VjcDataFacetCreationParameter>().FirstOrDefault();

			Root.GetOrCreateRoot();

			if (genieFacetParameter != null || dataFacetParameter != null)
			{
				// Reuses an existing child named "Supervision Services" and creates one only if
				// absent, so repeated runs share one folder; the cast throws if that child is not
				// a Group.
				this.servicesFolder = (Group)(commonParameter.Folder.Children.FirstOrDefault(x => x.Identifier.Equals("Supervision Services")) ??
				    commonParameter.Folder.CreateFolder("Supervision Services"));

				if (genieFacetParameter != null)
				{
					this.CreateGenieFacet(commonParameter, genieFacetParameter);
				}

				if (dataFacetParameter != null)
				{
					this.CreateDataFacet(commonParameter, dataFacetParameter);
				}
			}

			// The fields are reset at the start of each call, so only a folder or facet created
			// by this call can be non-null here.
			if (this.servicesFolder != null)
			{
				// With TemplateIdentifier "Pump" this is "Pump_CS", which also serves as the key
				// into TemplateDescriptions.
				string compIdentifier = commonParameter.TemplateIdentifier + "_CS";
				string compDescription = compIdentifier;
				commonParameter.TemplateDescriptions.TryGetValue(compIdentifier, out compDescription);

				// The template is requested as an Application; a result that is not a Composite
				// becomes null here, and nothing is included.
				supervisionComposite = Root.CreateTemplate(this.servicesFolder, typeof(Application).ToString(),
					compIdentifier, commonParameter.TemplateVersion, StateType.Unlocked, commonParameter.ChangeDescription, compDescription) as Composite;
				if (supervisionComposite != null)
				{
					// Blocks are gathered so deferrables are processed only after every include
					// exists and is bound.
					List<Block> instantiateBlocks = new List<Block>();

					if (this.dataFacet != null)
					{
						// Instantiate the data facet in the supervision composite
						Block dataPoint = supervisionComposite.CreateInclude(this.dataFacet, this.dataFacet.Identifier + "_1", new Position());

						// Connect the InstanceID
						ConnectElement(supervisionComposite, dataPoint, "$InstanceID");

						// Connect Descrition
						ConnectElement(supervisionComposite, dataPoint, "$Description");

						instantiateBlocks.Add(dataPoint);
					}

					if (this.genieComposite != null)
					{
						// Instantiate the composite genie in the supervision composite
						Block geniePoint = supervisionComposite.CreateInclude(this.genieComposite, this.genieComposite.Identifier + "_1", new Position());

						Include geniePointInclude;
						// Only an Include can carry the rule; it is updated only when the genie
						// composite's identifier appears among the OptionalTemplates values.
						if ((geniePointInclude = geniePoint as Include) != null)
						{
							if (commonParameter.OptionalTemplates.Values.Contains(this.genieComposite.Identifier))
							{
								supervisionComposite.UpdateRuleableAlways(geniePointInclude, RuleType.Component);
							}
						}

						instantiateBlocks.Add(geniePoint);

						// Connect the InstanceID
						ConnectElement(supervisionComposite, geniePoint, "$InstanceID");

						// Connect Descrition
						ConnectElement(supervisionComposite, geniePoint, "$Description");
					}

					// Each block is cast to Include, so CreateInclude must return Include
					// instances here or the cast throws.
					instantiateBlocks.ForEach(b => supervisionComposite.DeferUnboundDeferrables((Include)b, true, true));

					// Apply the nodes positions. This must be done when all the nodes and elements are created.
					TemplatizationWizard.SetNodePositions(supervisionComposite);
				}
			}

			return supervisionComposite;
		}

		/// <summary>
		/// Binds the composite's own Parameter named pin inbound to the same-named ExposedParameter
		/// of the included block. For example, the composite's "$InstanceID" feeds "$InstanceID" of
		/// "Pump_CD_1". If either lookup finds no match, null is passed to CreateBinding.
		/// </summary>
		private static void ConnectElement(Composite supervisionComposite, Block facetBlock, string pin)
		{
			var instanceIDParameter = facetBlock.Members.Collect<ExposedParameter>().FirstOrDefault(x => x.Identifier.Equals(pin));

			var compoInstanceID = supervisionComposite.Elements.OfType<Parameter>().FirstOrDefault(x => x.Identifier.Equals(pin));
			supervisionComposite.CreateBinding(compoInstanceID, instanceIDParameter, BindingType.Inbound);
		}

		/// <summary>
		/// Requires servicesFolder. Creates the "Supervision Genie" folder and the "_CG" composite.
		/// It then makes one Genie template per transient facet, includes the facets that have
		/// configured elements, and binds their "$InstanceID" and "$Description".
		/// </summary>
		private void CreateGenieFacet(FacetCommonParameter commonParameter, VjcGenieFacetCreationParameter genieFacetParameter)
		{
			if (genieFacetParameter == null)
			{
				return;
			}

			this.genieFolder = (Group)(this.servicesFolder.Children.FirstOrDefault(x => x.Identifier.Equals("Supervision Genie")) ??
								  this.servicesFolder.CreateFolder("Supervision Genie"));

			string genieIdentifier = commonParameter.TemplateIdentifier + "_CG";
			string geniedescription = genieIdentifier;
			commonParameter.TemplateDescriptions.TryGetValue(genieIdentifier, out geniedescription);

			this.genieComposite = Root.CreateTemplate(this.genieFolder, typeof(Application).ToString(), 
				genieIdentifier, commonParameter.TemplateVersion, StateType.Unlocked, commonParameter.ChangeDescription, geniedescription) as Application;


			GlobalProjectContent globalContent = null;
			List<Genie> genieFacets = new List<Genie>();

			foreach (WizardGenieFacetTransient genieFacet in genieFacetParameter.GenieFacets)
			{
				// geniedescription is reused across iterations; each TryGetValue overwrites it
				// using the facet's own identifier as key.
				commonParameter.TemplateDescriptions.TryGetValue(genieFacet.Identifier, out geniedescription);

				// Creation
				var newGenieFacet = Root.CreateTemplate(this.genieFolder, typeof(Genie).ToString(), genieFacet.Identifier, genieFacet.Version ?? new Version(1, 0, 0),
					StateType.Unlocked, commonParameter.ChangeDescription, geniedescription) as Genie;

				// A facet with no configured elements still gets a template, but it is not added
				// to genieFacets and so is never included in the composite.
				if (newGenieFacet != null &&
					genieFacet.ConfiguredVariableGroupElements.Any())
				{
					string libraryName = string.Empty;
					string assetGenieName = string.Empty;

					// AssociatedGeniePath is split as library\genie; "Pumps\Motor" gives library
					// "Pumps" and genie "Motor", while any other segment count leaves both empty.
					string[] libraryPath = genieFacet.AssociatedGeniePath.Split('\\');
					if (libraryPath.Length == 2)
					{
						libraryName = libraryPath[0];
						assetGenieName = libraryPath[1];
					}

					// Caches the last library content and queries the data provider only when the
					// library name changes; if a lookup finds nothing, globalContent stays null
					// and the next facet queries again.
					if (globalContent == null || !globalContent.Identifier.Equals(libraryName))
					{
						globalContent = SvcExecutionContext.Current.DataProvider.Where<GlobalProjectContent>("Identifier = ?", libraryName).FirstOrDefault();
					}

					// Passes the genie part of the path, which CreateGenieElement receives as its
					// libraryName argument.
					GenieElement selectedTemplateElement = CreateGenieElement(globalContent, genieFacet, newGenieFacet, assetGenieName);

				  // Without an element the genie is still laid out and included, but it gets no
				  // element and no configured variables.
				  if (selectedTemplateElement != null)
				  {
					  newGenieFacet.UseElement(selectedTemplateElement, this.defaultPosition);

					  // Create variables, pre-configurations and alarm groups
					  newGenieFacet.CreateElementsFromConfiguration(genieFacet.ConfiguredVariableGroupElements);
				  }

					TemplatizationWizard.SetNodePositions(newGenieFacet);

					genieFacets.Add(newGenieFacet);
				}
			}

			// Create instantiate and bind the genie facets
			var instantiateBlocks = new List<Block>();
			// A genie "Motor" is included as "Motor_1" and bound like the facets of the
			// supervision composite.
			foreach (Genie genieFacet in genieFacets)
			{
				// Instantiation
				Block include = this.genieComposite.CreateInclude(genieFacet, genieFacet.Identifier + "_1", new Position());
				instantiateBlocks.Add(include);

				// Connect the first level elements
				// Connect the InstanceID
				ConnectElement(this.genieComposite, include, "$InstanceID");

				// Connect Descrition
				ConnectElement(this.genieComposite, include, "$Description");
			}

			// Deferral runs only after every include is created and bound.
			instantiateBlocks.ForEach(b => this.genieComposite.DeferUnboundDeferrables((Include)b, true, true));

			// Apply the nodes positions. This must be done when all the nodes and elements are created.
			TemplatizationWizard.SetNodePositions(this.genieComposite);
		}

		/// <summary>
		/// Starts from the genie's current element and lets Domain.CreateNewGenieElement replace it
		/// by ref and report whether library content exists. It fills parameters only when an
		/// element is present. SetGenieElement's result is kept only if no element exists yet.
		/// UpdateExistingGenie then receives the genie identifier captured before any change.
		/// </summary>
		private static GenieElement CreateGenieElement(GlobalProjectContent globalContent, WizardGenieFacetTransient genieFacetTransient, Genie genieFacet, string libraryName)
		{
			GenieElement genieElement = genieFacet?.GenieElement;
			// Captured before CreateNewGenieElement may replace genieElement, so
			// UpdateExistingGenie sees the original identifier.
			string templateIdentifier = genieElement?.Genie;
			List<string> ruleParamNames = new List<string>();
			List<GenieParameter> rules = new List<GenieParameter>();

			bool isLibraryContentExists = Domain.CreateNewGenieElement(genieFacet, genieFacetTransient.EquipmentParameter, genieFacetTransient.ClusterParameter, ref genieElement);

			if (genieElement != null)
			{
				Domain.SetGenieElementParameters(genieFacet, genieElement, ruleParamNames, rules, genieFacetTransient.EquipmentParameter, genieFacetTransient.ClusterParameter);
			}

			var newGenieElement = Domain.SetGenieElement(genieFacet, globalContent, libraryName, genieFacetTransient.AssociatedGenie, ruleParamNames, isLibraryContentExists);

			// The element from CreateNewGenieElement takes precedence; SetGenieElement's result is
			// used only when that one is null.
			genieElement = genieElement ?? newGenieElement;

			Domain.UpdateExistingGenie(genieFacet, templateIdentifier, isLibraryContentExists, genieFacetTransient.AssociatedGenie);

			return genieElement;
		}

		/// <summary>
		/// Maps configured element Type strings to the full type names CreateElement takes. Keys
		/// match case-sensitively. An element whose Type is missing here is neither created nor
		/// passed on for configuration.
		/// </summary>
		private Dictionary<string, string> supportedTags = new Dictionary<string, string>
		{
			{"Variable Tag", typeof(Variable).FullName}, 
			{"Equipment", typeof(Equipment).FullName}, 
			{"Advanced Alarm", typeof(Advanced).FullName}, 
			{"Digital Alarm", typeof(Digital).FullName},
			{"Trend Tag", typeof(Trend).FullName},
		};

		/// <summary>
		/// One Position instance shared by every data element and genie element this extension
		/// places.
		/// </summary>
		private Position defaultPosition = new Position(true);

		/// <summary>
		/// Requires servicesFolder. Creates the "Supervision Data" folder and the "_CD" Data
		/// template. It adds one element per supported configured element and configures them in
		/// one batch. It then connects name pins: alarm blocks to "Tag" and all other blocks to
		/// "Name".
		/// </summary>
		private void CreateDataFacet(FacetCommonParameter commonParameter, VjcDataFacetCreationParameter dataFacetParameter)
		{
			if (dataFacetParameter == null)
			{
				return;
			}

			this.dataFolder = (Group)(this.servicesFolder.Children.FirstOrDefault(x => x.Identifier.Equals("Supervision Data")) ??
								  this.servicesFolder.CreateFolder("Supervision Data"));


			string dataIdentifier = commonParameter.TemplateIdentifier + "_CD";
			string dataDescription = dataIdentifier;
			commonParameter.TemplateDescriptions.TryGetValue(dataIdentifier, out dataDescription);

			this.dataFacet = Root.CreateTemplate(this.dataFolder, typeof(Data).ToString(), dataIdentifier, commonParameter.TemplateVersion, StateType.Unlocked, commonParameter.ChangeDescription,
				dataDescription) as Data;

			var bindToNameList = new List<Block>();

			var bindToTagList = new List<Block>();

			// With no configuration the template stays empty but is still laid out and included by
			// CreateFacet.
			if (dataFacetParameter.ConfiguredVariableGroupElements != null)
			{
				var genericContainer = new List<BaseConfiguredElementInformation>();
				foreach (var configElement in dataFacetParameter.ConfiguredVariableGroupElements)
				{
					// Type "Digital Alarm" becomes a Digital block bound by Tag; "Trend Tag"
					// becomes a Trend block bound by Name; a blank or unknown Type is dropped.
					if (!string.IsNullOrWhiteSpace(configElement.Type) && this.supportedTags.ContainsKey(configElement.Type))
					{
						string elementIdentifier = this.supportedTags[configElement.Type];

						var element = this.dataFacet.CreateElement(elementIdentifier, this.defaultPosition, configElement.Name);

						// Only elements that are Blocks take part in pin connection; other created
						// elements are still configured.
						Block block = element as Block;
						if (block != null)
						{
							if (elementIdentifier.Equals(typeof(Advanced).FullName) || elementIdentifier.Equals(typeof(Digital).FullName))
							{
								bindToTagList.Add(block);
							}
							else
							{
								bindToNameList.Add(block);
							}
						}

						genericContainer.Add(configElement);
					}
				}
				// Runs once after all elements exist and receives only the supported entries.
				this.dataFacet.CreateElementsFromConfiguration(genericContainer, commonParameter, true);
			}

			// The Tag connection is skipped when no alarm block exists, whereas the Name
			// connection runs even on an empty list.
			if (bindToTagList.Any())
			{
				TemplatizationWizard.ConnectNamePinOfBlocks(this.dataFacet, bindToTagList, "Tag");
			}
			TemplatizationWizard.ConnectNamePinOfBlocks(this.dataFacet, bindToNameList, "Name");
			TemplatizationWizard.SetNodePositions(this.dataFacet);
		}

		/// <summary>
		/// Returns a preview tree that mirrors CreateFacet's layout. A data parameter adds a "_CD"
		/// child, and a genie parameter adds a genie composite child with one item per genie facet.
		/// The result is null when neither parameter is present. The genie composite item takes its
		/// identifier from GenieComposite rather than a "_CG" suffix.
		/// </summary>
		public TemplateCompositionItem GetCompositionSummary(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters)
		{
			TemplateCompositionItem root = null;

			VjcDataFacetCreationParameter dataFacetParameter = parameters.FirstOrDefault(x => x is VjcDataFacetCreationParameter) as VjcDataFacetCreationParameter;
			VjcGenieFacetCreationParameter genieFacetParameter;

			if (dataFacetParameter != null)
			{
				// With a folder formatted as "Plant\Area", the root location is
				// "Plant\Area\Supervision Services", and children append "Supervision Data" or
				// "Supervision Genie".
				var locationPath = Helper.Format(commonParameter.Folder);
				root = new TemplateCompositionItem
				{
					Identifier = commonParameter.TemplateIdentifier + "_CS",
					Version = commonParameter.TemplateVersion.ToString(),
					Location = Path.Combine(locationPath, "Supervision Services"),
					IsOptional = "Yes",
					IsOptionalHidden = false,
					IconResourceKey = "GxTwsxComposite",
					Description = commonParameter.TemplateIdentifier + " supervision composite"
				};

				// Data Item
				var dataItem = new TemplateCompositionItem
				{
					Identifier = commonParameter.TemplateIdentifier + "_CD",
					Version = commonParameter.TemplateVersion.ToString(),
					Location = Path.Combine(root.Location, "Supervision Data"),
					IsOptionalHidden = true,
					IconResourceKey = "GxVjcxTwsxData",
					Description = commonParameter.TemplateIdentifier + " supervision data"
				};

				// Add children
				root.Children.Add(dataItem);
			}

			genieFacetParameter = parameters.FirstOrDefault(x => x is VjcGenieFacetCreationParameter) as VjcGenieFacetCreationParameter;
			if (genieFacetParameter != null)
			{
				var locationPath = Helper.Format(commonParameter.Folder);
				// The root is built here only when no data parameter created it, so both branches
				// hang under one "_CS" item.
				if (root == null)
				{
					root = new TemplateCompositionItem
					{
						Identifier = commonParameter.TemplateIdentifier + "_CS",
						Version = commonParameter.TemplateVersion.ToString(),
						Location = Path.Combine(locationPath, "Supervision Services"),
						IsOptional = "Yes",
						IsOptionalHidden = false,
						IconResourceKey = "GxTwsxComposite",
						Description = commonParameter.TemplateIdentifier + " supervision composite"
					};
				}


				// Genie Composite Item
				var genieComposite = new TemplateCompositionItem
				{
					Identifier = genieFacetParameter.GenieComposite,
					Version = commonParameter.TemplateVersion.ToString(),
					Location = Path.Combine(root.Location, "Supervision Genie"),
					IsOptional = "Yes",
					IsOptionalHidden = false,
					IconResourceKey = "GxTwsxComposite",
					Description = commonParameter.TemplateIdentifier + " supervision genie composite"
				};

				// Add children
				root.Children.Add(genieComposite);

				// Genie facets
				foreach (WizardGenieFacetTransient eachGenieFacet in genieFacetParameter.GenieFacets)
				{
					// The version is fixed at "1.0.0", matching CreateGenieFacet's default for a
					// facet whose Version is null.
					var eachGenieItem = new TemplateCompositionItem
					{
						Identifier = eachGenieFacet.Identifier,
						Version = "1.0.0",
						Location = Path.Combine(root.Location, "Supervision Genie"),
						IsOptionalHidden = true,
						IconResourceKey = "GxVjcxTwsxGenie",
						Description = eachGenieFacet.Identifier + " supervision genie facet"
					};

					// Add children
					genieComposite.Children.Add(eachGenieItem);
				}
			}

			return root;
		}
	}
}
