using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Stores instance data used by an topology instance.
	/// </summary>
	public class TopologyInstanceRecord : IExternalizable
	{
		/// <summary>
		/// The identifier of the template of the topology instance.
		/// </summary>
		public string TemplateIdentifier { get; set; }

		/// <summary>
		/// The version of the template of the topology instance.
		/// </summary>
		public Version TemplateVersion { get; set; }

		/// <summary>
		/// The list of parameter data.
		/// </summary>
		public IList<ParameterRecord> Parameters
		{get;private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TopologyInstanceRecord"/> class.
		/// </summary>
		/// <param name="instance">The topology instance.</param>
		public TopologyInstanceRecord(Instance instance)
		{
			TemplateIdentifier = instance.Template.Identifier;
			TemplateVersion = instance.Template.Version;
			Parameters = new List<ParameterRecord>();

			// The instance identifier is excluded so that re-import does not carry over the
			// identity of the exported instance.
			foreach (var parameter in instance.ExposedParameters.Where(p => p.Identifier != "$InstanceID"))
			{
				Parameters.Add(new ParameterRecord() { FullPath = parameter.FullPath, Value = parameter.Value });
			}
		}

		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public void Write(IWriter writer)
		{
			writer.WriteAttribute("TemplateIdentifier", TemplateIdentifier);
			// The template version is stored with the identifier so the import can be related to
			// the exact template version.
			writer.WriteAttribute("TemplateVersion", TemplateVersion);
			writer.Write("Parameters", Parameters);
		}

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public void Read(IReader reader)
		{
			TemplateIdentifier = reader.ReadAttribute<string>("TemplateIdentifier");
			TemplateVersion = reader.ReadAttribute<Version>("TemplateVersion");
			// A missing parameter list becomes an empty list, so Parameters is never null after
			// Read.
			Parameters = reader.Read<IList<ParameterRecord>>("Parameters") ?? new List<ParameterRecord>();
		}
	}
}
