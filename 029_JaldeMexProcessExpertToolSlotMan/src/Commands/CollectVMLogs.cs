/*
 * Gathers two log files from every virtual machine whose name contains MachineName and copies them
 * into a host folder. Execute gets the VM list from the resource manager's extension. For each VM
 * it sends two CopyFrom requests through KernelCommands.SendCommand: one for a fixed ucmerr.log
 * path, and one for VBoxMetrics.log under a path built from the NLog logPath setting. The host
 * path of each copied file goes into a CollectedVMLogInfo, which becomes the command's result.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using JaldeMex.ProcessExpert.FoundationServices;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Commands
{
    /// <summary>
    /// Class to collect VM logs(VBoxMetrics and Ucmerr)
    /// </summary>
    [DataContract(Namespace = SubSystemInfo.Namespace)]
    public class CollectVMLogs : UserCommand
    {
        /// <summary>
        /// Gets or sets the destination path in the host system to copy the VMs log files.
        /// </summary>
        /// <value>The destination path.</value>
        [DataMember]
        public string TempDestinationVmLogPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine for which log files to be copied
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// Determines whether this command can be executed
        /// </summary>
        /// <returns><c>true</c> if this command can be executed; otherwise, <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Executes the Command logic
        /// </summary>
        /// <returns>The result of execution</returns>
        public override Result Execute()
        {
            // This is a substring match, so a MachineName of "PC1" also picks up VMs named "PC10";
            // a null MachineName makes Contains throw.
            var allVms = PlatformServiceHub.Instance.ResourceManager.GetExtension<Extension>().AllVms.Where(vm => vm.Contains(this.MachineName));

            //to store the collected vm logs location in the output
            CollectedVMLogInfo vmLogs = new CollectedVMLogInfo();

            foreach (var vm in allVms)
            {

                //To Collect Ucmerr.log for each machine
                string ucmerrDefaultLogPath = @"C:\ProgramData\JaldeMex\CommonControlExpert\ucmerr.log";
                // The VM name prefix keeps files from different VMs apart, because every copy
                // lands in the same TempDestinationVmLogPath folder.
                string unique_UcmerrLogName = vm + "_UnityUcmErr.log";
                string dstDefaultVmLogFilePath = Path.Combine(this.TempDestinationVmLogPath, unique_UcmerrLogName);
                KernelCommands.SendCommand send_source = new KernelCommands.SendCommand();
                List<string> sendargs = new List<string>() { vm, "CopyFrom", "5000", ucmerrDefaultLogPath, dstDefaultVmLogFilePath };
                // A failed copy is skipped without error, and the path is recorded only when
                // SendCommand reports success, so the result lists only files that arrived.
                if (send_source.Execute(sendargs.ToArray()))
                {
                    vmLogs.CollectedVMLogs.Add(dstDefaultVmLogFilePath);
                }

                //To Collect VboxMetrics.log file
                string fileLocation = NLog.Layouts.SimpleLayout.Evaluate(PlatformServiceHub.Instance.Configuration.GetAttributeValue("nlog/variable[@name='logPath']", "value"));
                // The configured log path must contain "AppData", otherwise IndexOf returns -1 and
                // Substring throws; everything before it is swapped for C:\Users\PES\, so
                // C:\Users\X\AppData\Local\Logs becomes
                // C:\Users\PES\AppData\Local\Logs\VBoxMetrics.log.
                int appDataIndex = fileLocation.IndexOf(@"AppData");               
                string cusRootDir = fileLocation.Substring(0, appDataIndex);
                string vboxMetricsSrc = Path.Combine(fileLocation.Replace(cusRootDir, @"C:\Users\PES\"), @"VBoxMetrics.log");
                string unique_VboxMetricsLogName = vm + "_VBoxMetrics.log";
                string dstVboxMetrics = Path.Combine(this.TempDestinationVmLogPath, unique_VboxMetricsLogName);
                sendargs = new List<string>() { vm, "CopyFrom", "5000", vboxMetricsSrc, dstVboxMetrics };
                if (send_source.Execute(sendargs.ToArray()))
                {
                    vmLogs.CollectedVMLogs.Add(dstVboxMetrics);
                }
            }
            // Success needs at least one copied file from any VM; if nothing was copied, including
            // when no VM name matched, the result is a failure with no payload.
            if (vmLogs.CollectedVMLogs.Any())
            {
                return new ResultObject<CollectedVMLogInfo>()
                {
                    Result = vmLogs,
                    IsSuccess = true
                };

            }
            else
            {
                return new ResultObject<CollectedVMLogInfo>()
                {
                    IsSuccess = false
                };

            }
        }

        public override void Initialize()
        {
        }
    }
}
