using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to Save and Delete page styles
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class SavePageStyles : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the created page styles.
        /// </summary>
        /// <value>
        /// The created page styles.
        /// </value>
        [DataMember]
        public IList<PageStyleSettingTransient> CreatedPageStyleSettings { get; set; }
        /// <summary>
        /// Gets or sets the modified page styles.
        /// </summary>
        /// <value>
        /// The modified page styles.
        /// </value>
        [DataMember]
        public IList<PageStyleSettingTransient> ModifiedPageStyleSettings { get; set; }
        /// <summary>
        /// Gets or sets the page style settings to delete.
        /// </summary>
        /// <value>
        /// The page style settings to delete.
        /// </value>
        [DataMember]
        public IList<PageStyleSettingTransient> DeletedPageStyles { get; set; }
        /// <summary>
        /// Gets or sets the path of the zipped page styles.
        /// </summary>
        /// <value>
        /// The path of the zipped page styles.
        /// </value>
        [DataMember]
        public string PageStylesZippedPath { get; set; }

        /// <summary>
        /// No condition is checked here, so this command is always offered whatever the target is.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // A target that is not a VjcProject leaves the project null; the command then returns
            // an empty default Result instead of throwing.
            VjcProject project = Target as VjcProject;
            
            Result commandResult = new Result();

            if (project != null)
            {
                // Created, modified and deleted lists plus the zip path are passed together in one
                // call, so the project decides how all three are applied.
                commandResult = project.SavePageStyleSettings(CreatedPageStyleSettings, ModifiedPageStyleSettings, DeletedPageStyles, PageStylesZippedPath);
            }
            return commandResult;
        }

        public override void Initialize()
        {
            // Base Implementation not required
        }
    }
}
