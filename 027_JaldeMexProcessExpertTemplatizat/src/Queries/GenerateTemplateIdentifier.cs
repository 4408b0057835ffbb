/*
 * Defines a query whose result is a string and whose inputs are a starting identifier and two
 * flags. The class computes nothing itself; it only carries the request across the serialization
 * boundary. Each property wraps a private field with no checks, so unset members arrive as null or
 * false.
 */
namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System.Xml.Serialization;
	using FaceletsModel.Faces;
	using FaceletsModel.Faces.AuxiliaryEntities;
	using FaceletsModel.FaceUtilities;
	using FaceletsModel.TypeElements;
	using FaceletsModel.TypeElements.Inheritance;
	using JaldeMex.ProcessExpert.ApplicationServer.Basis;
	using JaldeMex.ProcessExpert.ApplicationServer.Basis.SBK;
	using JaldeMex.ProcessExpert.Core;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationEssentials;
	using JaldeMex.ProcessExpert.FoundationEssentials.Facets;
	using JaldeMex.ProcessExpert.FoundationSolutions;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using JaldeMex.ProcessExpert.PeSystems.Commons.PluginCache;
	using JaldeMex.ProcessExpert.PeSystems.Contract.Commands.PresentApplication.FeedbackCommands;
	using JaldeMex.ProcessExpert.Repository.Mgt.Contract.Commands.Package2;
    using JaldeMex.ProcessExpert.Resources;
    using JaldeMex.ProcessExpert.Security.Authorization;
	using JaldeMex.ProcessExpert.Templatization.Extensions;
	using JaldeMex.ProcessExpert.Templatization.Facets;
	using JaldeMex.ProcessExpert.Templatization.Feedbacks;
	using JaldeMex.ProcessExpert.Templatization.Notifications;
	using JaldeMex.ProcessExpert.Templatization.Source;
	using JaldeMex.ProcessExpert.Xml;
	using System.Runtime.Serialization;

    /// <summary>
    /// The Query&lt;string&gt; base fixes the result type; a handler must return a string for this
    /// request.
    /// </summary>
    [DataContract( Name = "GenerateTemplateIdentifier", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
    public class GenerateTemplateIdentifier : Query<string>
    {
        /// <summary>
        /// May be null or empty; nothing here rejects either.
        /// </summary>
        private string _identifier;


        private bool _keepetymon;


        private bool _isdefaulttemplateidentifierforgtwizard;

        [DataMember(Name="Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// The serialized member name starts with a lowercase letter, as the property does;
        /// renaming either one changes the contract and breaks data already exchanged under the
        /// current name.
        /// </summary>
        [DataMember(Name="keepEtymon")]
        public bool keepEtymon
        {
            get { return _keepetymon; }
            set { _keepetymon = value; }
        }

        /// <summary>
        /// A bool field starts false, so a sender that leaves this member out is read as false.
        /// </summary>
        [DataMember(Name="IsDefaultTemplateIdentifierForGTWizard")]
        public bool IsDefaultTemplateIdentifierForGTWizard
        {
            get { return _isdefaulttemplateidentifierforgtwizard; }
            set { _isdefaulttemplateidentifierforgtwizard = value; }
        }
    }
}
