/*
 * Starts and stops local cache instances and temporarily installs a license key file for them.
 * Instances come from the registry through CacheRegistryAccessHelper and are matched to an install
 * folder by exact path; each match is driven through its control executable with a start or stop
 * command plus the instance name. The key is copied from an embedded resource into the install's
 * mgr folder and the instance is restarted; removal deletes that file and optionally restarts.
 * UpdateLicenseAndStartCache chains these: apply the key, start, then remove the key without
 * restarting.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.IntersystemCache
{
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

public static class CacheControlHelper
{
private static string CacheInstallName = "install";

private static string cacheKeyRemoval = "Removing cache key file";
private static string applyCacheKey = "Adding cache key file.";
private static string unableToRemoveCacheKey = "Unable to Remove Cache license file due to {0}.";
private static string unableToApplyCacheKey = "Unable to apply Cache License. Please Contact Zallanex Support Team. Exception is {0}.";

private static string cacheMgrFolder = "mgr";
private static string CacheBinCcontrolExe = @"bin\Ccontrol.exe";
private static string StartConsole = "start ";
private static string StopConsole = "stop ";
private static string cacheKey = "cache.key";

public static void StartCache(string installFolderPath)
{
// get info to start cache from registry
var instances = CacheRegistryAccessHelper.ReadCacheInstances();
// For an install folder D this gives D\bin\Ccontrol.exe; it is quoted below so spaces in the
// folder keep the path whole.
var ccontrolPath = Path.Combine(installFolderPath, CacheBinCcontrolExe);
foreach (var instance in instances)
{
// Exact, case-sensitive match, so a registry path differing only by case or a trailing backslash
// starts nothing.
if (instance.Value == installFolderPath)
{
ShellProcHelper.ExecProcAndWait(
String.Format(CultureInfo.InvariantCulture, "\"{0}\"", ccontrolPath),
StartConsole + instance.Key,
false);
}
}
}

/// <summary>
/// Returns false only when deletion or restart throws; a missing key file still counts as success.
/// </summary>
private static bool RemoveCacheLicenseFile(string cacheInstallLocation, bool isCacheRestart)
{
var cacheLicenseFolderPath = Path.Combine(cacheInstallLocation, cacheMgrFolder);

try
{
var cacheKeyFilePath = Path.Combine(cacheLicenseFolderPath, cacheKey);
if (File.Exists(cacheKeyFilePath))
{
Loggers.Server.Trace(String.Format(CultureInfo.InvariantCulture, cacheKeyRemoval));
File.Delete(cacheKeyFilePath);
}
if (isCacheRestart)
{
RestartCacheService(cacheInstallLocation);
}
return true;
}
catch (Exception e)
{
Loggers.Server.Trace(String.Format(CultureInfo.InvariantCulture, unableToRemoveCacheKey, e.Message));
return false;
}
}

private static void RestartCacheService(string cacheInstallLocation)
{
StopCache(cacheInstallLocation);
StartCache(cacheInstallLocation);
}

private static bool CopyCacheLicenseFile(string cacheInstallLocation)
{
System.IO.Stream stream = null;
try
{
// First attempt; access and security errors give up at once and are logged at Info level.
return CopyCacheLicenseFile(cacheInstallLocation, out stream);
}
catch (UnauthorizedAccessException ua)
{
Loggers.Server.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, unableToApplyCacheKey, ua.Message));
return false;
}
catch (System.Security.SecurityException se)
{
Loggers.Server.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, unableToApplyCacheKey, se.Message));
return false;
}
catch (Exception e)
{
Loggers.Server.Log(NLog.LogLevel.Info, String.Format(CultureInfo.InvariantCulture, unableToApplyCacheKey, e.Message));
var flag = false;
try
{
// Any other exception gets exactly one more attempt, whose failure is logged and returns false.
flag = CopyCacheLicenseFile(cacheInstallLocation, out stream);
}
catch (Exception ex)
{
flag = false;
Loggers.Server.Trace(String.Format(CultureInfo.InvariantCulture, unableToApplyCacheKey, ex.Message));
}
return flag;
}
finally
{
// Closes the resource stream from the last attempt, after success or failure.
if (stream != null)
{
stream.Close();
}
}
}

private static bool CopyCacheLicenseFile(string cacheInstallLocation, out System.IO.Stream stream)
{
var fileToCopy = @"JaldeMex.ProcessExpert.FoundationUtils.CacheLicenseKey.cache.key";
// If this resource name is not embedded the stream is null, so the copy below throws and the
// caller's catch handles it.
stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(String.Format(CultureInfo.InvariantCulture, fileToCopy));
// Write file to destination
using (var destinationFile = new System.IO.FileStream(Path.Combine(Path.Combine(cacheInstallLocation, cacheMgrFolder), cacheKey), System.IO.FileMode.Create, System.IO.FileAccess.Write))
{
Loggers.Server.Trace(String.Format(CultureInfo.InvariantCulture, applyCacheKey));
stream.CopyTo(destinationFile);
}
// Restarts by stopping then starting every registered instance installed at that folder.
RestartCacheService(cacheInstallLocation);
return true;
}

public static bool ReadCacheInstallFolder(IConfiguration configurationFile, out string result)
{
result = configurationFile.GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, CacheInstallName);
// True only for a non-blank path; the callers below pass the value on without checking this
// result.
return !String.IsNullOrWhiteSpace(result);
}

public static bool CheckForCacheLicense(IConfiguration configuration)
{
string cacheInstallLocation = null;
ReadCacheInstallFolder(configuration, out cacheInstallLocation);
return CopyCacheLicenseFile(cacheInstallLocation);
}

public static bool RemoveCacheLicense(IConfiguration configuration, bool isCacheRestart = true)
{
string cacheInstallLocation = null;
ReadCacheInstallFolder(configuration, out cacheInstallLocation);
return RemoveCacheLicenseFile(cacheInstallLocation, isCacheRestart);
}

public static void StopCache(string installFolderPath)
{
// get info to stop cache from registry
var instances = CacheRegistryAccessHelper.ReadCacheInstances();
var ccontrolPath = Path.Combine(installFolderPath, CacheBinCcontrolExe);
foreach (var instance in instances)
{
if (instance.Value == installFolderPath)
{
ShellProcHelper.ExecProcAndWait(
String.Format(CultureInfo.InvariantCulture, "\"{0}\"", ccontrolPath),
StopConsole + instance.Key,
false);
}
}
}

public static void UpdateLicenseAndStartCache(ConfigurationFile configurationFile, string installFolder)
{
CheckForCacheLicense(configurationFile);
StartCache(installFolder);
// Passing false removes the key file without restarting the instance just started.
RemoveCacheLicense(configurationFile, false);
}
}
}
