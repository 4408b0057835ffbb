/*
 * Sends an XML catalog plus an auto-deferred flag for a folder-wide template update, over
 * Command<UpdateFolderTemplatesResult>. It matches UpdateTemplate's members but adds a result type
 * argument.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization.Transient;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    [DataContract(Name = "UpdateFolderTemplates", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateFolderTemplates : Command<UpdateFolderTemplatesResult>
    {
        #region Properties


        // Common accesssors
        [DataMember(Name = "Catalog")]
        public XElement Catalog { get; set; }

        /// <summary>
        /// The wire name starts in lower case, unlike CreateInclude's IsAutoDeferred, and member
        /// names are case-sensitive; it defaults to false.
        /// </summary>
        [DataMember(Name = "isAutoDeferred")]
        public bool isAutoDeferred { get; set; }

        #endregion
    }
}
