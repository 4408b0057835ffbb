namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Common;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Diagnostics;


    [DataContract(Namespace=Constants.ServiceNamespace)]
    public class RegeneratePages : ProjectOperationBase
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        public IList<PageUpdateInfo> PageUpdateObjects { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        [DataMember]
        public IDictionary<InstanceReference, InstanceInfo> GenieInstancePropertyInfo { get; set; }

        protected override bool IsQuery { get { return false; } }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected override AccessContentResult ProcessProject(VjcProject project)
        {
            var result = new RegeneratePagesResult { HasSucceeded = true };

            foreach (PageUpdateInfo updateInfo in PageUpdateObjects)
            {
                var resultList = new List<short>();
                // In case underlying object has been deleted somewhere above, the query graphic tool 
                // will swap both graphics.For this method we need to keep track to skip the second one (if exists)
                var swappedGenies = new Dictionary<short, short>();
                Page page = null;
                // During a page save the page already open in the session is reused; otherwise, or
                // if none is stored, the page is opened by name.
                if (this.IsPageSave)
                {
                    page = this.Connector.GetSessionProperty<Page>("Page");
                    Trace.WriteLine("Citect: Trying to get the page from page session property");
                }
                if (page == null)
                {
                    Trace.WriteLine("Citect: Page object is null.. going to create the page");
                    page = new Page(project, updateInfo.PageName);
                }

                // The page is made sure to be open before its objects are selected.
                page.EnsureOpen();

                using (page.BreakLockMode())
                {
                    if (updateInfo.DeleteObjects != null)
                    {
                        foreach (var deleteObject in updateInfo.DeleteObjects)
                        {
                            var pageObject = new PageObject(deleteObject);
                            pageObject.Select();
                            pageObject.Delete();
                        }
                    }

                    if (updateInfo.UpdateObjects != null)
                    {
                        foreach (var animationObject in updateInfo.UpdateObjects)
                        {
                            if (swappedGenies.ContainsValue(animationObject))
                            {
                                continue;
                            }

                            // Objects also listed for deletion are not updated.
                            if ((updateInfo.DeleteObjects != null) && updateInfo.DeleteObjects.Contains(animationObject))
                            {
                                // If equipment for this genie (animationObject containing component) is removed from the Vijeo Citect project,
                                // this genie will not be deleted from the page.
                                // But, when we call ReplaceGenie, the genie will behave as a new genie,
                                // because it miss some specific data needed to the replace operation.
                                // SO, we do not need to try to update it, if the animation object (genie) does not exist anymore.
                                // Reorg. should not change derived equipment to standard equipment
                                continue;
                            }

                            this.UpdateGenieProperties(animationObject, resultList, swappedGenies);
                        }
                    }
                }
                // A per-page result is added only when there are failures or swaps.
                if (resultList.Any() || swappedGenies.Any())
                {
                    var regeneratePageResult = new RegeneratePageResult(updateInfo.PageName, resultList, swappedGenies);
                    result.AddResult(regeneratePageResult);
                }
                page.Save();
                // A page taken from the session stays open for the caller.
                if (!this.IsPageSave)
                {
                    page.Close();
                }
            }

            ProjectContent.SynchronizeFiles(this);

            return result;
        }

        protected override void AfterExecution(VmEssentials.Commands.ToolCommandResultBase result)
        {
            base.AfterExecution(result);
            RegeneratePagesResult tempResult = result as RegeneratePagesResult;

            if (tempResult != null)
            {
                tempResult.FilesModified = GetChangedContentInformation(tempResult);
            }
        }

        /// <summary>
        /// The files the release of the content found modified or deleted.
        /// </summary>
        private static IList<ChangedContentInformation> GetChangedContentInformation(RegeneratePagesResult result)
        {
            return (result.ModifiedFiles ?? new List<string>()).Select(file => new ChangedContentInformation { FileIdentifier = file })
                .Concat((result.DeletedFiles ?? new List<string>()).Select(file => new ChangedContentInformation { FileIdentifier = file, IsDeleted = true })).ToList();
        }

        private void UpdateGenieProperties(short animationObject, ICollection<short> errors, IDictionary<short, short> swappedGenies)
        {

            try
            {
                var pageObject = new PageObject(animationObject);
                pageObject.Select();

                Trace.WriteLine("Citect: going to update the metadata");
                string instanceName, TemplateName;
                if (pageObject.TryGetMetadata("_PSX_InstID_", out instanceName)
                    && pageObject.TryGetMetadata("_PSX_Template_", out TemplateName))
                {
                    
                    var key = new InstanceReference(instanceName, TemplateName, string.Empty);
                    Trace.WriteLine("Citect:"+ key.ToString());
                     if (GenieInstancePropertyInfo.ContainsKey(key))
                    {
                        Trace.WriteLine("Citect: Keyfound in the dictionary");
                        var val = GenieInstancePropertyInfo[key];
                        pageObject.ReplaceGenie(val.TypeReference);

                        if (pageObject.AnimationNumber != animationObject)
                        {
                            // Add throws if the same old number is swapped twice within one page.
                            swappedGenies.Add(animationObject, pageObject.AnimationNumber);
                        }
                        UpdateGenieProperties(pageObject, val);
                        UpdateTheGenieMetaData(pageObject, val);
                    }
                }
                else
                {
                    errors.Add(animationObject);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Adding the animation number in the error list
                // This could be caused by no longer existing objects in the graphics file. These should not be regenerated
                errors.Add(animationObject);
            }
        }

        private void UpdateGenieProperties(PageObject pageObject, InstanceInfo instanceInfo)
        {
            // A page save writes SAL genie parameters; otherwise genie properties are set.
            if(!this.IsPageSave)
            {
            pageObject.SetGenieProperties(instanceInfo.Properties);
            }
            else
            {
                pageObject.SetSALGenieParameters(instanceInfo.Properties);
            }
        }


        private void UpdateTheGenieMetaData(PageObject pageObject, InstanceInfo instanceInfo)
        {
            pageObject.SetMetadata("_PSX_GenieRef_", instanceInfo.TypeReference);
            pageObject.SetMetadata("_PSX_InstID_", instanceInfo.Reference.InstanceName);
            pageObject.SetMetadata("_PSX_Template_", instanceInfo.Reference.TemplateName);
            Trace.WriteLine("citect: Updating the equipmet: equipment Name is " + instanceInfo.Reference.EquipmentName);
            pageObject.SetMetadata("_PSX_Equipment_", instanceInfo.Reference.EquipmentName);
        }
    }
}
