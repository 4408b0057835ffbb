using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// DeploymentInformationHolder handles the deployment information and it consists of IP Address, list of deployable filenames and the deployable
   /// content required for deploy.
   /// </summary>
   public class DeploymentInformationHolder
   {
      /// <summary>
      /// The selected list of files information.
      /// </summary>
      private List<DeployableFileInfoHolder> selectedFileList;

      /// <summary>
      /// Initializes a new instance of the <see cref="DeploymentInformationHolder" /> class.
      /// </summary>
      /// <param name="engineIpAddress">The target engine ip address.</param>
      /// <param name="startEngine">A value indicating whether to start engine after deploy.</param>
      /// <param name="deployFileName">The deploy file name.</param> 
      public DeploymentInformationHolder(string engineIpAddress, bool startEngine, string deployFileName)
      {
         this.ConnectionIpAddress = engineIpAddress;
         this.StartEngineAfterDeployment = startEngine;
         this.DeployFileName = deployFileName;
         // The list always starts empty, so SelectedFileList is never null.
         this.selectedFileList = new List<DeployableFileInfoHolder>();
      }

      /// <summary>
      /// Gets the value specifying whether to start the engine after deployment.
      /// </summary>
      /// <value>The start engine to specify whether to start the Engine after deployed or not.</value>
      public bool StartEngineAfterDeployment { get; private set; }

      /// <summary>
      /// Gets the IP address of target engine.
      /// </summary>
      /// <value>The connection IP address of the target Engine.</value>
      public string ConnectionIpAddress { get; private set; }

      /// <summary>
      /// Gets the Deploy File Name which is stored in target engine and used while second time deployment.
      /// </summary>
      /// <value>The Deploy Filename during deployment.</value>
      public string DeployFileName { get; private set; }

      /// <summary>
      /// Gets the selected files information.
      /// </summary>
      /// <value>The selected file List.</value>
      public List<DeployableFileInfoHolder> SelectedFileList
      {
         get
         {
            // The live list is returned, so callers can change it directly.
            return this.selectedFileList;
         }
      }

      /// <summary>
      /// Updates the selected files information.
      /// </summary>
      /// <param name="selectedFiles">The selected files.</param>
      public void UpdateSelectedFileInformation(List<DeployableFileInfoHolder> selectedFiles)
      {
         // A null or empty input leaves the list unchanged; selections are appended and never
         // replace earlier ones, so the same input twice adds duplicates.
         if ((selectedFiles != null) && (selectedFiles.Count > 0))
         {
            this.selectedFileList.AddRange(selectedFiles);
         }
      }
   }
}
