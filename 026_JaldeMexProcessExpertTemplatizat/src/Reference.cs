/*
 * Reference is a node that points at a BaseTemplate and takes its Identifier from that target.
 * Write exports the target as a fragment keyed by its signature, together with the target's
 * identifier, version and full type name. Read reopens the target by that signature and keeps the
 * three recorded values in the Copy properties. The rest of the file declares persisted template
 * parts: an IO scanner constituent that registers its variables when constructed, and facets that
 * each report a TemplateType and may create named attributes. The Generic facet adds the IO
 * scanner to the types it supports.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization.Constituents;
namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public sealed class Reference : Node
    {
        [Persistent][DataMember(Name = "Target")]
        Reference<BaseTemplate> targetValue;

        public override string Identifier
        {
            get
            {
                // With no target the name is the empty string rather than null.
                if (Target == null) return string.Empty;
                return Target.Identifier;
            }
            internal set
            {
                // The name always follows Target: a value set (as the data contract deserializes
                // the member) is dropped.
                Helper.Drain(value);
            }
        }

        [EagerLoad]
        [Persistent]
        public BaseTemplate Target
        {
            get
            {
                return targetValue;
            }
            internal set
            {
                // Comparing first means reassigning the same template raises no modification
                // event.
                if (targetValue != value)
                {
                    var oldValue = targetValue;
                    targetValue = value;
                    OnModified("Target", value, oldValue, true);
                }
            }
        }

        internal Reference()
        {
        }

        internal string CopyIdentifier { get; set; }

        internal string CopyVersion { get; set; }

        internal string CopyType { get; set; }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Target is dereferenced here and in the next lines, so Write needs a target to be
            // set.
            writer.WriteFragment("Target", Value.Format(Target.Signature), Target);
            // These values are taken from the live target, not from the Copy properties, so every
            // write records the target's state at that moment.
            writer.Write("CopyIdentifier", Target.Identifier);
            writer.Write("CopyVersion", Target.Version.ToString());
            writer.Write("CopyType", Target.GetType().FullName);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            var fragment = reader.ReadFragment<BaseTemplate>("Target");
            // The fragment's signature must parse as a Guid, or Guid.Parse throws a
            // FormatException. Assigning through the setter raises a modification event whenever
            // the opened template differs from the current one.
            Target = fragment.Open("Signature = ?", Guid.Parse(fragment.Signature));
            // The Copy properties only hold what was recorded at write time; Write does not read
            // them back.
            CopyIdentifier = reader.Read<string>("CopyIdentifier");
            CopyVersion = reader.Read<string>("CopyVersion");
            CopyType = reader.Read<string>("CopyType");
        }
    } 
}



namespace JaldeMex.ProcessExpert.Templatization.Constituents{
	[Persistible(Global=true)][DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Constituents")]
	public sealed class IOScanner : Constituent
	{

		/// <summary>
		/// Registers eleven input variables, nine strings and two booleans, and four string output
		/// variables.
		/// </summary>
		internal IOScanner()
		{CreateVariable(DirectionType.Input, CanonicalType.String, "DeviceAddress");
			CreateVariable(DirectionType.Input, CanonicalType.String, "DeviceID");
			CreateVariable(DirectionType.Input, CanonicalType.String, "ReadAdress");
			CreateVariable(DirectionType.Input, CanonicalType.String, "ReadLength");
			CreateVariable(DirectionType.Input, CanonicalType.String, "WriteAddress");
			CreateVariable(DirectionType.Input, CanonicalType.String, "WriteLength");
			CreateVariable(DirectionType.Input, CanonicalType.String, "Description");
			CreateVariable(DirectionType.Input, CanonicalType.Boolean, "EnableDHCP");
			CreateVariable(DirectionType.Input, CanonicalType.Boolean, "IdentifyByDeviceName");
			CreateVariable(DirectionType.Input, CanonicalType.String, "MacAddress");
			CreateVariable(DirectionType.Input, CanonicalType.String, "DTMDeviceName");
			CreateVariable(DirectionType.Output, CanonicalType.String, "LocalReadAddress");
			CreateVariable(DirectionType.Output, CanonicalType.String, "LocalWriteAddress");
			CreateVariable(DirectionType.Output, CanonicalType.String, "DiagnosisAddress");
			CreateVariable(DirectionType.Output, CanonicalType.String, "DisablingAddress");		}}
}
namespace JaldeMex.ProcessExpert.Templatization.Facets{
	[Persistible(Global=true)][DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Facets")]
public sealed class Document : Facet
{public override TemplateType Type { get { return TemplateType.Application; } }
internal Document(){}}
}
namespace JaldeMex.ProcessExpert.Templatization.Facets {
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
    public sealed class DeviceIO : Facet {
        public override TemplateType Type {
            get { return TemplateType.Topological; }
        }

        /// <summary>
        /// The two attributes are created on every construction, before the facet holds any other
        /// data.
        /// </summary>
        internal DeviceIO() {
            CreateAttribute("Hardware Reference");
            CreateAttribute("Hardware Family");
        }
    }
}
namespace JaldeMex.ProcessExpert.Templatization.Facets
{
	///<summary>Add support for IO scanner constituents.</summary>
	[Persistible(Global=true)][DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Facets")]
	public sealed class Generic : Facet{public override TemplateType Type { get { return TemplateType.Topological; } }

	internal Generic()
	{
	}

	/// <summary>
	/// Extends the list from the base class instead of replacing it, so IOScanner is supported in
	/// addition to the base types.
	/// </summary>
	public override List<string> GetSupportedTypes()
	{
		var types = base.GetSupportedTypes();
		types.Add(typeof(IOScanner).FullName);
		return types;
	}
	}
}
namespace JaldeMex.ProcessExpert.Templatization.Facets {
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
    public sealed class Hyperlink : Facet {
        public override TemplateType Type {
            get { return TemplateType.Application; }
        }

        internal Hyperlink() {
        }
    }
}
namespace JaldeMex.ProcessExpert.Templatization.Facets {
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
    public sealed class Network : Facet {
        public override TemplateType Type {
            get { return TemplateType.Topological; }
        }

        internal Network() {
            CreateAttribute("Network Type");
        }
    }
}
