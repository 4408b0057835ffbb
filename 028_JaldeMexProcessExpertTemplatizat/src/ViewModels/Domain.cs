using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.XPath;

using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
	using JaldeMex.ProcessExpert.Templatization;
	using JaldeMex.ProcessExpert.Templatization.Source.Transient;

	/// <summary>
	/// Domain constants and helpers.
	/// </summary>
	public static class Domain
	{
		/// <summary>
		/// Represents the module name.
		/// </summary>
		public const string Name = "Templatization";

		/// <summary>
		/// Represents the system name of the library containing the descriptions of templates available to create them.
		/// </summary>
		public const string SystemName = "Global";

		/// <summary>
		/// An identifier made from the etymon that none of the given identifiers has (the
		/// etymon itself first when it is kept and free).
		/// </summary>
		public static string GenerateIdentifier(string etymon, IEnumerable<string> identifiers, bool keepEtymon)
		{
			return Templatization.Helper.GenerateIdentifier(identifiers, etymon, keepEtymon);
		}

		public static bool CanMove(ICollection<Node> source, Group targetFolder, out string feedback)
		{
			// Each source is cast to Group; a node that is not a Group is passed as a null source,
			// which no parent will equal.
			if (source.Any(item => !IsValidHierarchy(item as Group, targetFolder)))
			{
				feedback = Strings.DropChildFolder;
				return false;
			}

			if (source.Any(item => item.Equals(targetFolder)))
			{
				feedback = Strings.DropSameFolder;
				return false;
			}

			// The same-parent check applies only to a single dragged node; with
			// several nodes it is skipped.
			if (source.Count == 1)
			{
				Node sourceNode = source.First();
				if (sourceNode.Equals(targetFolder))
				{
					feedback = Strings.DropSameFolder;
					return false;
				}

				if (sourceNode.Parent != null && sourceNode.Parent.Equals(targetFolder))
				{
					feedback = Strings.DropParentFolder;
					return false;
				}
			}

			// Root is shown with the explorer label, since it has no folder identifier of its own.
			feedback = String.Format(CultureInfo.CurrentCulture, Strings.MoveTo, targetFolder is Root ? TextResources.LabelTemplateExplorer : targetFolder.Identifier);

			return true;
		}

		public static string GenerateIdentifier(string etymon, List<string> inputList, bool canUseEtymon = false)
		{
			string output = String.Empty;
			// The bare etymon is checked case-sensitively, while numbered candidates are checked
			// ignoring case.
			if (canUseEtymon && !inputList.Contains(etymon))
			{
				output = etymon;
			}

			if (String.IsNullOrWhiteSpace(output))
			{
				int count = 1;
				while (true)
				{
					// Candidates are etymon_1, etymon_2 and so on; with "Pump_1" taken the result
					// is "Pump_2".
					string identifier = String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", etymon, '_', count);
					if (!inputList.Contains(identifier, StringComparer.OrdinalIgnoreCase))
					{
						output = identifier;
						break;
					}

					count++;
				}
			}

			return output;
		}

		public static void AddVariables(BaseConfiguredElementInformation elementGroup, WizardConfigureElementVariableViewModel element)
		{
			var variableGroup = AddVariable(elementGroup, element);

			// ReSharper disable PossibleMultipleEnumeration
			foreach (var item in element.VariablesCollection.OfType<WizardConfigureElementVariableViewModel>())
			// ReSharper restore PossibleMultipleEnumeration
			{
				AddVariables(variableGroup, item);
			}
		}

		public static ConfiguredElementInformation AddVariable(BaseConfiguredElementInformation elementGroup, WizardConfigureElementVariableViewModel element)
		{
			var variableGroup = new ConfiguredElementInformation
			{
				Name = element.Name,
				Type = element.Type,
				ConnectionType = element.IsConnectionTypeHidden ? String.Empty : element.SelectedConnectionType,
				Attributes = GetAttributes(element),
				ConfiguredElements = new List<BaseConfiguredElementInformation>(),
				InerfaceHmiConnections = element.SetHmiInterfaceConnections()
			};
			var variable = variableGroup;
			// Binding connections also record the binding type taken from the first property view
			// model, which must be a BindingConnectionTypePropertyViewModel.
			if (variable.ConnectionType != null && variable.ConnectionType.Equals(Strings.ConnectionTypeBinding))
			{
				variable.Attributes.Add(Strings.BindingType, (element.VariableConnectionTypePropertyViewModels.FirstOrDefault() as BindingConnectionTypePropertyViewModel).BindingConnectionType.ToString());
			}

			elementGroup.ConfiguredElements.Add(variableGroup);
			return variableGroup;
		}

		public static Dictionary<string, string> GetAttributes(WizardConfigureElementVariableViewModel elementVariable)
		{
			var variables = new Dictionary<string, string>();
			// A duplicate AttributeName throws, because Dictionary.Add does not overwrite.
			elementVariable.VariableConnectionTypePropertyViewModels.ToList().ForEach(item => variables.Add(item.AttributeName, item.AttributeValue));
			return variables;
		}

		/// <summary>
		/// Verifies if changing the parent of the <paramref name="source"/> to <paramref name="target"/>
		/// creates a cyclic hierarchy.
		/// </summary>
		/// <param name="source">Source <see cref="Group"/>.</param>
		/// <param name="target">Target <see cref="Group"/> to change its parent.</param>
		/// <returns>
		/// <b>true</b> If the movement create a valid hierarchy; 
		/// otherwise, <b>false</b>.
		/// </returns>
		public static bool IsValidHierarchy(Group source, Group target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// Reaching Root or a child of Root ends the walk as valid.
			if (target is Root || target.Parent is Root)
			{
				return true;
			}

			if (target.Parent != null && target.Parent.Equals(source))
			{
				return false;
			}

			// Walks up from target through its ancestors; the move is invalid if source appears
			// above target.
			return IsValidHierarchy(source, target.Parent);
		}
	}
}
