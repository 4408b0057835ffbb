using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Collects the available genie instance information
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CollectGenieInfo : ProjectOperationBase
    {
        /// <summary>
        /// Gets the page names.
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "Data contract member")]
        public IList<string> Pages { get; set; }

        /// <summary>
        /// Gets a value indicating whether this query does not need to write back to the content folder.
        /// </summary>
        /// <value><c>true</c> if this instance is query; otherwise, <c>false</c>.</value>
        protected override bool IsQuery
        {
            get
            {
                // Returning true means nothing is written back to the content folder.
                return true;
            }
        }

        /// <summary>
        /// Process the current project to collect the required genie information.
        /// </summary>
        /// <param name="project">The project to process</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        [SuppressMessage(
             "Microsoft.Design",
             "CA1031:DoNotCatchGeneralExceptionTypes",
             Justification = "Best effort reparation code")]
        protected override AccessContentResult ProcessProject(VjcProject project)
        {
            // genie information and page name
            var pageGenieResult = new PageGenieResult()
            {
                PageGenieInfo = new List<PageGenieInfo>()
            };
            // Pages must not be null. A page that is missing or cannot be opened is left out of
            // the result rather than added empty.
            foreach (var pageName in this.Pages)
            {
                var pageGenieInfo = new PageGenieInfo()
                {
                    PageName = pageName,
                    GenieInfo = new Dictionary<short, InstanceInfo>()
                };

                var page = new Page(project, pageName);
                // Checked before opening so a missing page gives a clear warning rather than an
                // exception.
                if (page.State == PageState.DoesNotExist)
                {
                    this.Connector.Logger.Warn(
                        CultureInfo.InvariantCulture,
                        "Page '{0}' not found in project '{1}'",
                        pageName,
                        project.Name);
                    continue;
                }

                // page.Open() may fail if there is a Genie that refers to a Template that no longer exists.
                // This results in an exception being thrown indicating "Reference to Template not found".
                try
                {
                    // Any exception while opening is logged and the page skipped, so one broken
                    // page does not stop the scan.
                    page.Open();
                }
                catch (Exception e)
                {
                    this.Connector.Logger.Warn(
                          CultureInfo.InvariantCulture,
                          "Page '{1}.{0}' Cannot be opened. Error: {2}\n{3}",
                          pageName,
                          project.Name,
                          e.Message,
                          e.StackTrace);
                    continue;
                }

                // Walk through the genie information and extract the reference points.
                var genieList = page.EnumeratePageObjects().Where(o => o.ObjectType == ObjectType.Animation);
                // Only animation objects are considered; those without an instance id are dropped
                // by GetInstanceInfo.
                foreach (var genie in genieList)
                {
                    var instance = GetInstanceInfo(genie);
                    if (instance != null)
                    {
                        // Keyed by animation number; a repeated number on one page would make Add
                        // throw.
                        pageGenieInfo.GenieInfo.Add(genie.AnimationNumber, instance);
                    }
                }

                // The page is closed before its info is added, so every page this loop opened is
                // closed again.
                page.Close();
                pageGenieResult.PageGenieInfo.Add(pageGenieInfo);
            }
            // Always reports success; skipped pages appear only in the log.
            pageGenieResult.HasSucceeded = true;
            return pageGenieResult;
        }

        /// <summary>
        /// Gets the instance information.
        /// </summary>
        /// <param name="genie">The genie.</param>
        /// <returns>The instance information</returns>
        private static InstanceInfo GetInstanceInfo(PageObject genie)
        {
            string instance;
            // An object without an instance id is not an instance to report, so null is returned.
            genie.TryGetMetadata("_PSX_InstID_", out instance);
            if (string.IsNullOrEmpty(instance))
            {
                return null;
            }
            
            string typeReference, template;
            // Template, type reference and equipment id may each be absent and are then passed on
            // as null.
            genie.TryGetMetadata("_PSX_Template_", out template);
            genie.TryGetMetadata("_PSX_GenieRef_", out typeReference);
            string equipmentId;
            genie.TryGetMetadata("_PSX_Equipment_", out equipmentId);
            var info = new InstanceInfo()
            {
                TypeReference = typeReference,
                Reference = new InstanceReference(instance, template, equipmentId)
            };

            // The property map is stored as given and not copied.
            info.AddProperties(genie.GetGenieProperties());
            return info;
        }
    }
}
