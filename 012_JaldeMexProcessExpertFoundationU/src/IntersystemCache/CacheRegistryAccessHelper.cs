/*
 * Lists configured cache instances from the local machine registry as a map from instance name to
 * install directory.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.IntersystemCache
{
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

public static class CacheRegistryAccessHelper
{
public const string InterSystemsPath = @"SOFTWARE\Intersystems";
public const string InterSystemsConfiguration = @"SOFTWARE\InterSystems\Cache\Configurations";

public const string InterSystemsConfiguration64Bit = @"SOFTWARE\Wow6432Node\InterSystems\Cache\Configurations";

public static Dictionary<string, string> ReadCacheInstances()
{
var registryBaseKey = InterSystemsConfiguration;
var instances = new Dictionary<string, string>();
// On any 64-bit OS the Wow6432Node path is read in place of the native one.
if (Environment.Is64BitOperatingSystem)
{
registryBaseKey = InterSystemsConfiguration64Bit;
}

var configurationsKey = Registry.LocalMachine.OpenSubKey(registryBaseKey);
if (configurationsKey == null)
{
// A missing configurations key gives an empty map, so the start and stop loops do nothing.
return new Dictionary<string, string>();
}

var subkey = configurationsKey.GetSubKeyNames().ToList<string>();
configurationsKey.Close();
foreach (var item in subkey)
{
// The install path is the default value of each instance's Directory subkey; instances without
// that subkey are skipped.
var installationKey = Registry.LocalMachine.OpenSubKey(registryBaseKey + @"\" + item + @"\Directory");
if (installationKey != null)
{
var installationPath = installationKey.GetValue(String.Empty);
// Subkey names under one key are unique, so Add never meets a duplicate instance name.
instances.Add(item, installationPath.ToString());
}
}
return instances;
}
}
}
