/*
 * Watches the guest machine for a few engineering tools, writes their memory and CPU figures to
 * the "VboxLog" NLog logger on a timer, and sends log files to a file store. CollectMetrics
 * restarts the metrics timer, switches Windows Error Reporting local crash dumps on, and sets up
 * CPU performance counters. StopMetrics reverses each of these. The constructor writes one
 * snapshot of machine details as soon as it runs. A separate timer, started by
 * ChangeProcessPriority, keeps setting the priority class of the named processes again and again
 * until RemovePrioritySetter disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using Microsoft.VisualBasic.Devices;
using NLog;
using NLog.Layouts;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.VmEssentials
{
   public class MetricsCollector
   {
       /// <summary>
       /// Set only when the priority timer is created, so later calls to ChangeProcessPriority do
       /// not replace these lists while that timer exists.
       /// </summary>
       private string[] highPriorityProcesses;
       private string[] normalPriorityProcesses;
       private string[] lowPriorityProcesses;

       /// <summary>
       /// Maps a process name to how many of its performance counter instances to probe.
       /// ControlExpert is given 2, so both "ControlExpert" and "ControlExpert#1" are checked.
       /// </summary>
       private Dictionary<string, int> processNames;
       private PerformanceCounter totalCPU;
       /// <summary>
       /// Keyed by performance counter instance name, such as "ControlExpert#1". Each value holds
       /// every counter in the Process category for that instance.
       /// </summary>
       private Dictionary<string, List<PerformanceCounter>> processesCPU;

       private Timer setProcessPriorityTimer;
       private Timer metricsTimer;
       
       public IFileTransferClient FileTransferClient { get; private set; }

       public MetricsCollector(IFileTransferClient fileTransferClient)
       {
           FileTransferClient = fileTransferClient;
           Initialize();
       }

       private void Initialize()
       {
           Dictionary<string, string> computerInfo = GetComputerInfo(captureInitialDetails: true);
           CaptureResourceInformation(computerInfo);
       }

       private void InitializeProcessCounters()
       {
           processNames = new Dictionary<string, int>
               {
                   {"ControlExpert", 2},
                   {"CitectIDE", 1},
                   {"Advantys", 1}
               };

           totalCPU = new PerformanceCounter("Processor Information", "% Processor Time", "_Total");
           // The first NextValue on a rate counter returns 0 and only sets the baseline. Reading
           // it here means the first timer tick logs a real value.
           totalCPU.NextValue();

           processesCPU = new Dictionary<string, List<PerformanceCounter>>();

           var category = new PerformanceCounterCategory("Process");
           foreach (string processName in processNames.Keys)
           {
               for (int i = 0; i < processNames[processName]; i++)
               {
                   string instanceName = i == 0 ? processName : processName + "#" + i;
                   // Only instances that exist at this moment get counters. A tool started after
                   // CollectMetrics is still logged by GetProcessMetrics, but it has no CPU
                   // counters until CollectMetrics runs again.
                   if (PerformanceCounterCategory.InstanceExists(instanceName, "Process"))
                   {
                       PerformanceCounter[] counters = category.GetCounters(instanceName);
                       foreach (var counter in counters)
                       {
                           counter.NextValue();
                       }

                       processesCPU.Add(instanceName, counters.ToList());
                   }
               }
           }
       }

       private void CloseProcessCounters()
       {
           if (totalCPU != null)
           {
               totalCPU.Close();
               totalCPU = null;
           }

           // processesCPU is only created by InitializeProcessCounters, so it is null if
           // StopMetrics runs before any CollectMetrics.
           if (processesCPU != null)
           {
               foreach (List<PerformanceCounter> counters in processesCPU.Values)
               {
                   counters.ForEach(counter => counter.Close());
               }

               processesCPU.Clear();
           }
       }

       /// <summary>
       /// Returns one entry per matching process id. Each entry holds that process's memory figures
       /// in MB and its CPU times in seconds. A name is matched ignoring case, either as given or
       /// with ".exe" added.
       /// </summary>
       private Dictionary<int, Dictionary<Metrics, string>> GetProcessMetrics(string processName)
       {
           var processMetrics = new Dictionary<int, Dictionary<Metrics, string>>();

           var processes = Process.GetProcesses();
           processes.ToList().FindAll(p => p.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase) || p.ProcessName.Equals(processName + ".exe", StringComparison.InvariantCultureIgnoreCase));

           foreach (var process in processes)
           {
               if(process.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase) || process.ProcessName.Equals(processName + ".exe", StringComparison.InvariantCultureIgnoreCase))
               {
                   var information = new Dictionary<Metrics, string>();
                   // Process ids are unique in one snapshot, so this check only guards against
                   // adding the same id twice.
                   if (!processMetrics.ContainsKey(process.Id))
                   {
                       information.Add(Metrics.PROC_ID, process.Id.ToString());
                       information.Add(Metrics.WORKING_SET, GetMemoryInfo((ulong)process.WorkingSet64));
                       information.Add(Metrics.PRIVATE_MEMORY, GetMemoryInfo((ulong)process.PrivateMemorySize64));
                       information.Add(Metrics.VIRTUAL_MEMORY, GetMemoryInfo((ulong)process.VirtualMemorySize64));
                       information.Add(Metrics.PEAK_PAGED_MEMORY, GetMemoryInfo((ulong)process.PeakPagedMemorySize64));
                       information.Add(Metrics.PAGED_SYSTEM_MEMORY, GetMemoryInfo((ulong)process.PagedSystemMemorySize64));
                       information.Add(Metrics.PEAK_VIRTUAL_MEMORY, GetMemoryInfo((ulong)process.PeakVirtualMemorySize64));
                       // TimeSpan.TotalSeconds is the whole duration, so 125 s of CPU time logs
                       // as "125s".
                       information.Add(Metrics.USER_PROCESSOR_TIME, process.UserProcessorTime.TotalSeconds + "s");
                       information.Add(Metrics.PRIVILEGED_PROCESSOR_TIME, process.PrivilegedProcessorTime.TotalSeconds + "s");
                       information.Add(Metrics.TOTAL_PROCESSOR_TIME, process.TotalProcessorTime.TotalSeconds + "s");

                       processMetrics.Add(process.Id, information);
                   }
               }
           }

           return processMetrics;
       }

       /// <summary>
       /// Requires InitializeProcessCounters to have run first, because it reads totalCPU and
       /// processesCPU. The overall value is stored under "Overall CPU Usage", keyed by the
       /// "_Total" instance.
       /// </summary>
       private Dictionary<string, Dictionary<string, string>> GetPerformanceData()
       {
           var performanceData = new Dictionary<string, Dictionary<string, string>>();

           float overallCPUUsage = totalCPU.NextValue();
           var overallUsageDictionary = new Dictionary<string, string>();
           overallUsageDictionary.Add(totalCPU.InstanceName, overallCPUUsage.ToString());
           performanceData.Add("Overall CPU Usage", overallUsageDictionary);

           foreach (string processKey in processesCPU.Keys)
           {
               var detailsOfProcess = new Dictionary<string, string>();
               foreach (PerformanceCounter counter in processesCPU[processKey])
               {
                   try
                   {
                       var counterUsage = counter.NextValue();
                       detailsOfProcess.Add(counter.CounterName, counterUsage.ToString());
                   }
                   catch (InvalidOperationException)
                   {
                   }
               }

               performanceData.Add(processKey, detailsOfProcess);
           }

           return performanceData;
       }

       /// <summary>
       /// OS name, platform, version, culture and total memory are only taken when
       /// captureInitialDetails is true, which happens at construction. Each timer tick adds only
       /// the available memory.
       /// </summary>
       private Dictionary<string, string> GetComputerInfo(bool captureInitialDetails)
       {
           var computerInfo = new ComputerInfo();
           var systemInformation = new Dictionary<string, string>();
           if (captureInitialDetails)
           {
               systemInformation.Add("OSFullName", computerInfo.OSFullName);
               systemInformation.Add("OSPlatform", computerInfo.OSPlatform);
               systemInformation.Add("OSVersion", computerInfo.OSVersion);
               systemInformation.Add("InstalledUICulture", computerInfo.InstalledUICulture.ToString());
               systemInformation.Add("TotalPhysicalMemory", GetMemoryInfo(computerInfo.TotalPhysicalMemory));
               systemInformation.Add("TotalVirtualMemory", GetMemoryInfo(computerInfo.TotalVirtualMemory));
           }

           systemInformation.Add("AvailablePhysicalMemory", GetMemoryInfo(computerInfo.AvailablePhysicalMemory));
           systemInformation.Add("AvailableVirtualMemory", GetMemoryInfo(computerInfo.AvailableVirtualMemory));

           return systemInformation;
       }

       private string GetMemoryInfo(ulong memory)
       {
           return GetMemory(memory) + "MB";
       }

       /// <summary>
       /// Converts bytes to megabytes, rounded to three decimals, so 1572864 bytes gives 1.5, which
       /// GetMemoryInfo writes as "1.5MB".
       /// </summary>
       private double GetMemory(ulong memory)
       {
           return Math.Round(memory / 1024.0 / 1024.0, 3);
       }

       public void CollectDumpAndLogFiles(string[] logPathList, string ipAddress)
       {
           string folderName = "Logs";
           var outputfolderName = ipAddress;
           var now = DateTime.Now;
           // The prefix is the IP address followed by the local day, month, year, hour, minute and
           // second, with no zero padding. That gives ip_d_m_yyyy_Hh_Mm_Ss, and it is the same for
           // every file in one call.
           outputfolderName += "_" + now.Day + "_" + now.Month + "_" + now.Year;
           outputfolderName += "_" + now.Hour + "h_" + now.Minute + "m_" + now.Second + "s";

           foreach (var path in logPathList)
           {
               // Expands NLog layout renderers in the configured path, such as ${basedir}, into a
               // real file path.
               var filePath = SimpleLayout.Evaluate(path);
               var filename = filePath.Substring(filePath.LastIndexOf('\\') + 1);
               // A path with no backslash makes LastIndexOf return -1, and the directory part is
               // then empty.
               var separatorIndex = filePath.LastIndexOf('\\');
               var directory = separatorIndex < 0 ? string.Empty : filePath.Substring(0, separatorIndex);
               // A '*' in the file name part turns it into a Directory.GetFiles search pattern in
               // that folder. Paths without a wildcard are only sent if that exact file exists.
               if (filename.Contains("*") && Directory.Exists(directory))
               {
                   foreach (var file in Directory.GetFiles(directory, filename))
                   {
                       string pathToArchive = new FileInfo(file).Name;
                       FileTransferClient.PutFile(file, "$Log", folderName + "\\" + outputfolderName + "_" + pathToArchive);
                       try
                       {
                           File.Delete(file);
                       }
                       catch
                       {
                       }
                   }
               }
               else if(File.Exists(filePath))
               {
                   FileTransferClient.PutFile(filePath, "$Log", folderName + "\\" + outputfolderName + "_" + filename);
                   try
                   {
                       File.Delete(filePath);
                   }
                   catch
                   {
                   }
               }
           }
       }

       /// <summary>
       /// Only the first call starts the timer. While the timer exists, later calls do nothing,
       /// even with new lists or a new frequency, until RemovePrioritySetter clears it.
       /// </summary>
       public void ChangeProcessPriority(double frequency, string[] highProcesses, string[] normalProcesses, string[] lowProcesses)
       {
            if (setProcessPriorityTimer == null) 
            {
                highPriorityProcesses = highProcesses;
                normalPriorityProcesses = normalProcesses;
                lowPriorityProcesses = lowProcesses;
                    
                setProcessPriorityTimer = new Timer(frequency);
                setProcessPriorityTimer.Elapsed += new ElapsedEventHandler(OnPrioritySetterTimerElapsed);
                setProcessPriorityTimer.Start(); 
            }
       }

       public void RemovePrioritySetter() 
       { 
            if (setProcessPriorityTimer != null) 
            { 
                setProcessPriorityTimer.Stop(); 
                setProcessPriorityTimer.Dispose(); 
                setProcessPriorityTimer = null;
            } 
        }

       /// <summary>
       /// Stops the timer while working, because a System.Timers.Timer can raise Elapsed again on
       /// another thread before this handler ends. The lists are applied high, then normal, then
       /// low. A name that appears in more than one list therefore ends with the last one applied,
       /// which is Idle.
       /// </summary>
       private void OnPrioritySetterTimerElapsed(object sender, ElapsedEventArgs e)
       {
            setProcessPriorityTimer.Stop();

            List<Process> processes = Process.GetProcesses().ToList(); 
            SetProcessPriority(highPriorityProcesses, processes, ProcessPriorityClass.High); 
            SetProcessPriority(normalPriorityProcesses, processes, ProcessPriorityClass.Normal); 
            SetProcessPriority(lowPriorityProcesses, processes, ProcessPriorityClass.Idle);

            setProcessPriorityTimer.Start();
       } 


       private void SetProcessorAffinity(string[] processes, List<Process> masterProcessList, int processorAffinity)
       {
           foreach (string processName in processes)
           {
               Predicate<Process> predicate = p => p.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase);
               foreach (Process process in masterProcessList.FindAll(predicate))
               {
                   if (process.ProcessorAffinity != (IntPtr)processorAffinity)
                   {
                       process.ProcessorAffinity = (IntPtr)processorAffinity;
                       foreach (ProcessThread thread in process.Threads)
                       {
                           thread.ProcessorAffinity = (IntPtr)processorAffinity;
                           thread.IdealProcessor = processorAffinity - 1;
                       }
                   }
               }
           }
       }

       /// <summary>
       /// Matches ProcessName exactly, ignoring case, so the names given must not include ".exe".
       /// If a process exits, or its priority can't be read or set, the process is skipped and the
       /// rest are still handled.
       /// </summary>
       private void SetProcessPriority(string[] processes, List<Process> masterProcessList, ProcessPriorityClass priority)
       {
           foreach (string processName in processes)
           {
               Predicate<Process> predicate = p => p.ProcessName.Equals(processName, StringComparison.InvariantCultureIgnoreCase);
               foreach (Process process in masterProcessList.FindAll(predicate))
               {
                   try
                   {
                       if (process.PriorityClass != priority)
                       {
                           process.PriorityClass = priority;
                       }
                   }
                   catch (InvalidOperationException)
                   {
                   }
                   catch (Win32Exception)
                   {
                   }
               }
           }
       }

       /// <summary>
       /// Disposes any running metrics timer and creates a new one with the new frequency. It then
       /// turns crash dumps on and builds new performance counters.
       /// </summary>
       public void CollectMetrics(double frequency)
       {
           StopMetricsTimer();
           StartMetricsTimer(frequency);
           GenerateCrashDump(true);
           InitializeProcessCounters();
       }

       public void StopMetrics()
       {
           StopMetricsTimer();
           GenerateCrashDump(false);
           CloseProcessCounters();
       }

       private void StartMetricsTimer(double frequency)
       {
           if (metricsTimer == null)
           {
               metricsTimer = new Timer(frequency);
               metricsTimer.Elapsed += new ElapsedEventHandler(OnMetricsTimerElapsed);
               metricsTimer.Start();
           }
       }

       /// <summary>
       /// Rewrites execute.bat each time. It adds or deletes the Windows Error Reporting LocalDumps
       /// key in both the 64-bit registry view and the default view, then starts the batch without
       /// waiting for it to finish.
       /// </summary>
       private void GenerateCrashDump(bool generateCrashDump)
       {
           string rootPath = @"C:\PES\CrashDump";
           if (!Directory.Exists(rootPath))
           {
               Directory.CreateDirectory(rootPath);
           }

           string cmdFile = rootPath + @"\execute.bat";
           if(generateCrashDump)
           {
                StreamWriter executeFile = new StreamWriter(cmdFile);
                executeFile.WriteLine("reg add \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\Windows Error Reporting\\LocalDumps\" /reg:64");
                executeFile.WriteLine("reg add \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\Windows Error Reporting\\LocalDumps\"");
                executeFile.Close();
           }
           else
           {
                StreamWriter executeFile = new StreamWriter(cmdFile);
                executeFile.WriteLine("reg delete \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\Windows Error Reporting\\LocalDumps\" /reg:64 /f");
                executeFile.WriteLine("reg delete \"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\Windows Error Reporting\\LocalDumps\" /f");
                executeFile.Close();
           }
           Process.Start(cmdFile);
       }

       private void StopMetricsTimer()
       {
           if(metricsTimer != null)
           {
               metricsTimer.Stop();
               metricsTimer.Dispose();
               metricsTimer = null;
           }
       }

       /// <summary>
       /// The timer is stopped for the whole tick so that ticks don't overlap. It logs per-process
       /// metrics, then counter values, then available memory, then a separator line, and starts
       /// the timer again afterwards.
       /// </summary>
       private void OnMetricsTimerElapsed(object sender, ElapsedEventArgs e)
       {
           metricsTimer.Stop();

           var logger = LogManager.GetLogger("VboxLog");

           foreach (string processName in processNames.Keys)
           {
               var processMetrics = GetProcessMetrics(processName);
               foreach (int processId in processMetrics.Keys)
               {
                   var processDetails = processMetrics[processId];
                   foreach (Metrics key in processDetails.Keys)
                   {
                       var value = processDetails[key];
                       logger.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "[{0} {1}]: {2} -> {3}", processId, processName, key, value));
                   }
               }
           }

           var performanceData = GetPerformanceData();
           foreach (string instance in performanceData.Keys)
           {
               logger.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "Instance -> {0}", instance));
               CaptureResourceInformation(performanceData[instance]);
           }

           var computerInfo = GetComputerInfo(captureInitialDetails: false);
           CaptureResourceInformation(computerInfo);

           logger.Log(NLog.LogLevel.Info, "***************************************************************************************");
           
           metricsTimer.Start();
       }

       /// <summary>
       /// Writes one tab-indented "key -&gt; value" line per entry. The entries come in the
       /// dictionary's own order.
       /// </summary>
       private void CaptureResourceInformation(Dictionary<string, string> resourceInfo)
       {
           var logger = LogManager.GetLogger("VboxLog");

           foreach (var key in resourceInfo.Keys)
           {
                logger.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, "\t{0} -> {1}", key, resourceInfo[key]));
           }
       }
   }
}
