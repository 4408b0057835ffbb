namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    using JaldeMex.ProcessExpert.Vjc.Common;
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class SavePage : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        [DataMember]
        public string PageIdentifer { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        public IList<PageUpdateInfo> PageUpdateObjects { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        [DataMember]
        public IDictionary<InstanceReference, InstanceInfo> GenieInstancePropertyInfo { get; set; }

        /// <summary>
        /// Order matters: locks are freed, genies updated and the page saved, then backups of its
        /// .dbf files are made.
        /// </summary>
        protected override ToolCommandResultBase Execute()
        {
            Trace.WriteLine("SavePage: releasing file locks");
            VjcSession.Installed.FreeProjectFileLocks();
            Trace.WriteLine("SavePage: releasing file locks completed");

            Trace.WriteLine("SavePage:Updating the Genie Properties");
            // The page is looked up under "Page" plus the identifier; a null identifier gives the
            // key "Page".
            var page = this.Connector.GetSessionProperty<Page>("Page" + (this.PageIdentifer));
            SavePageResult result = UpdateGenieProperties(page);
            Trace.WriteLine("SavePage:Updating the Genie Properties completed");

            Trace.WriteLine("Creating the baclkup files");
            // Only page files ending in .dbf (any case) that exist under the local path are kept.
            var pageFiles = from file in PageManagement.GetPageFileNames()
                            where ".dbf".Equals(Path.GetExtension(file), System.StringComparison.OrdinalIgnoreCase)
                            select Path.Combine(this.LocalPath, file) into file
                            where File.Exists(file)
                            select file;
            foreach (var file in pageFiles)
            {
                // Each backup sits beside its source with ".$pgdbfhk" appended, and an existing
                // backup is overwritten.
                File.Copy(file, file + ".$pgdbfhk", true);
            }
            Trace.WriteLine("Creating the backup files completed");

            Trace.WriteLine("Going to Synchronize the Files");
            Trace.WriteLine("Going to Synchronize the Files completed");

            this.Behavior = RepositoryCache.Behavior.RemoveAll;
            return result;
        }

        /// <summary>
        /// Groups genie animation numbers by instance; genies without an instance id metadata are
        /// left out.
        /// </summary>
        private static Dictionary<InstanceReference, IList<short>> BuildGenieList(Page page)
        {
            var instanceDic = new Dictionary<InstanceReference, IList<short>>();
            string instanceName = null;
            string templateName;
            IList<short> animationNumbers;
            foreach (var pageObject in page.EnumeratePageObjects()
                .Where(obj => obj.ObjectType == ObjectType.Genie)
                .Where(obj => obj.TryGetMetadata("_PSX_InstID_", out instanceName)))
            {
                // A genie lacking template metadata is grouped under "<unknown>".
                templateName = pageObject.TryGetMetadata("_PSX_Template_", out templateName) ? templateName : "<unknown>";
                var instanceRef = new InstanceReference(instanceName, templateName, string.Empty);
                // Several genies of one instance share a key, so their numbers collect in one
                // list, e.g. 12 and 15 under one instance.
                if (instanceDic.TryGetValue(instanceRef, out animationNumbers))
                {
                    animationNumbers.Add(pageObject.AnimationNumber);
                }
                else
                {
                    instanceDic.Add(instanceRef, new List<short> { pageObject.AnimationNumber });
                }
            }

            return instanceDic;
        }

        /// <summary>
        /// Numbers that cannot be resolved or raise a COM error go into errors; genies whose number
        /// changes on replace go into swappedGenies.
        /// </summary>
        private void UpdateGenieProperties(short animationObject, ICollection<short> errors, IDictionary<short, short> swappedGenies)
        {

            try
            {
                var pageObject = new PageObject(animationObject);
                pageObject.Select();
                string instanceName, TemplateName;
                // A genie is updated only when both the instance id and the template metadata are
                // present; otherwise it counts as an error.
                if (pageObject.TryGetMetadata("_PSX_InstID_", out instanceName)
                    && pageObject.TryGetMetadata("_PSX_Template_", out TemplateName))
                {

                    var key = new InstanceReference(instanceName, TemplateName, string.Empty);
                    // A genie with metadata but no entry in the supplied data is left unchanged
                    // and is not reported.
                    if (GenieInstancePropertyInfo.ContainsKey(key))
                    {
                        var val = GenieInstancePropertyInfo[key];

                        // Replacing the genie can give it a new animation number, checked next.
                        pageObject.ReplaceGenie(val.TypeReference);

                        if (pageObject.AnimationNumber != animationObject)
                        {
                            // Add throws if the same old number is recorded twice.
                            swappedGenies.Add(animationObject, pageObject.AnimationNumber);
                        }
                        // Parameters and metadata are written in turn, and both must finish
                        // before the next genie is processed.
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
            pageObject.SetSALGenieParameters(instanceInfo.Properties);
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private SavePageResult UpdateGenieProperties(Page page)
        {
            RegeneratePageResult regeneratePageResult = null;
            var resultList = new List<short>();
            // In case underlying object has been deleted somewhere above, the query graphic tool 
            // will swap both graphics.For this method we need to keep track to skip the second one (if exists)
            var swappedGenies = new Dictionary<short, short>();
            Trace.WriteLine("SavePage: Updating the Genie Properties");
            foreach (PageUpdateInfo updateInfo in PageUpdateObjects)
            {
                // Lock mode is broken per entry, so edits happen without the page lock and it is
                // restored after each entry.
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
                            // Objects also listed for deletion are not updated, since they no
                            // longer exist on the page.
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

                            if (swappedGenies.ContainsValue(animationObject))
                            {
                                continue;
                            }

                            this.UpdateGenieProperties(animationObject, resultList, swappedGenies);
                        }
                    }
                }


            }
            // A regenerate result is attached only when something failed or was swapped.
            if (resultList.Any() || swappedGenies.Any())
            {
                regeneratePageResult = new RegeneratePageResult(page.Name, resultList, swappedGenies);
            }
            Trace.WriteLine("SavePage: Updating the Genie Properties completed");

            Trace.WriteLine("SavePage: Save API started");
            page.Save();
            Trace.WriteLine("SavePage: Save API started completed");

            Trace.WriteLine("SavePage: Synchronize files");
            // Files are synchronized only after the save, so the copied files hold the updated
            // page.
            ProjectContent.SynchronizeFiles(this);
            Trace.WriteLine("SavePage: Synchronize files completed");

            // We have to refresh tags associated with this diagram
            // (whole equipment for genies and just tag for numeric edit)
            IDictionary<InstanceReference, IList<short>> resultObjectIds = BuildGenieList(page);
            var result = new SavePageResult(resultObjectIds);

            Trace.WriteLine("SavePage: Preparing the result");
            result.UpdateSavePageResult(regeneratePageResult);
            Trace.WriteLine("SavePage: Preparing the result");
            return result;
        }

        protected override void AfterExecution(ToolCommandResultBase result)
        {
            base.AfterExecution(result);
            SavePageResult savePageResult = (result as SavePageResult);
            if (savePageResult != null)
            {
                savePageResult.FilesModified = this.GetModifiedFiles(savePageResult);
            }
        }

        /// <summary>
        /// The files the release found modified, each put on the server (by its path there), and those it deleted (by an empty path).
        /// </summary>
        private Dictionary<string, string> GetModifiedFiles(SavePageResult result)
        {
            var files = (result.ModifiedFiles ?? new List<string>()).ToDictionary(file => file, file => Connector.FileTransferClient.PutFileNewName(Path.Combine(LocalPath, file), "$Temp", string.Empty, Path.GetExtension(file)));
            (result.DeletedFiles ?? new List<string>()).ForEach(file => files[file] = string.Empty);
            return files;
        }

        private void UpdateTheGenieMetaData(PageObject pageObject, InstanceInfo instanceInfo)
        {
            pageObject.SetMetadata("_PSX_GenieRef_", instanceInfo.TypeReference);
            pageObject.SetMetadata("_PSX_InstID_", instanceInfo.Reference.InstanceName);
            pageObject.SetMetadata("_PSX_Template_", instanceInfo.Reference.TemplateName);
            Trace.WriteLine("Citect: Updating the equipmet: equipment Name is "+ instanceInfo.Reference.EquipmentName);
            pageObject.SetMetadata("_PSX_Equipment_", instanceInfo.Reference.EquipmentName);
        }
    }
}
