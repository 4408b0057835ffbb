/*
 * Converts configData XML elements into VmInfo objects and writes clone definitions back as XML.
 * GetToolsConfiguration and GetVm walk the same shape: configData elements hold parameter elements
 * and tool elements, and each tool element holds its own parameter elements. Every value is
 * evaluated through IConfiguration before it is stored. GetToolsConfiguration stamps every VmInfo
 * with the fixed VmId and filters or adjusts tools according to the caller flags and the server
 * start mode. GetVm names each VmInfo from its name attribute and attaches origin info from the
 * host agent service. GenerateClone produces a one-element document that records only the
 * parameters that differ from an origin VmInfo.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;
using System.Xml;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Config
{
	/// <summary>
	/// Reads the XML representing the ToolSlotManager.xml file (GetToolsConfiguration, GetVm).
	/// Generates a XML representing a clone vm (GenerateClone).
	/// </summary>
    internal static class Reader
    {
        // XML markers
        private const string ConfigData = "configData";
        /// <summary>
        /// Element and attribute names shared by both readers and GenerateClone, so generated clone
        /// XML uses exactly the names the readers look up.
        /// </summary>
        private const string Name = "name";
        private const string Value = "value";
        private const string Clone = "clone";
        private const string Parameter = "parameter";
        private const string Tool = "tool";

		#region 2020R1 (any 2019 releases) DfR-SH: To support DfR and SH in a single build.
		/// <summary>
		/// Every VmInfo built by GetToolsConfiguration gets this one id, whatever its configData
		/// name attribute says. The tool ids below are compared with a tool's name attribute by
		/// exact ordinal equality, except VersionLessControlExpertToolId, which is matched
		/// case-insensitively as a substring.
		/// </summary>
		private const string VmId = "MockupVm.4.4";
		private const string ScadaToolId = "AVEVA Plant Scada 2020R2";
		private const string VersionLessControlExpertToolId = "ControlExpert";
		private const string AdvantysToolId = "Advantys.12.00";
		#endregion

		/// <summary>
		/// Gets the tools configuration of the whole machine to setup the tool slots.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		/// <param name="xmlConfig">The XML config.</param>
		public static List<VmInfo> GetToolsConfiguration(IConfiguration configuration, XmlNode xmlConfig, bool requestFromClient, bool remoteClient,bool isStartedViaService, bool isRequestFromOC)
        {
            List<VmInfo> listReturn = new List<VmInfo>();
            // Selects direct child elements named configData; with none, an empty list is
            // returned.
            foreach (XmlNode configDataNode in xmlConfig.SelectNodes(ConfigData))
            {
                var vmInfo = new VmInfo(VmId);

                // Parameters
                foreach (XmlNode parameterNode in configDataNode.SelectNodes(Parameter))
                {
                    string cle = parameterNode.AttributeValue(Name);
                    string valeur = configuration.Evaluate(parameterNode.AttributeValue(Value));
                    // Assigning through the indexer means a repeated parameter name keeps the last
                    // value read.
                    vmInfo.Parameters[cle] = valeur;
                }

                // Tools specifics parameters 
                foreach (XmlNode toolNode in configDataNode.SelectNodes(Tool))
                {
                    // Reset for each tool, so the maxInstances override below applies only to a
                    // tool whose own checks set it.
                    bool UnlimitedScadaInstancesFlag = false;
                    string toolId = toolNode.AttributeValue(Name);

					// DfR doesn't have OEMC or Advantys license, hence for DfR OC or Advantys is not supported (ie disabled). 
					// So prevent OC from adding entries for non-existing OEMC or Advantys license to the ToolSlotManager.xml file.
					if (isRequestFromOC && (toolId == ScadaToolId || toolId == AdvantysToolId))
					{
						continue;
					}

					// The next checks apply only when neither flag is set and the server runs
					// in-process. In that case the ScadaToolId tool is skipped and every other
					// tool gets the override flag. In any other start mode, or with either flag
					// set, tools pass through unchanged.
					if (
						//if license file is not set , means it is a client 
						!requestFromClient
						//Check is the Ishared cs server or client
						&& !remoteClient
						) 
					{
						if(PlatformServiceHub.Instance.ModeOfServerStart == ServerStartMode.InProc)
						{
							if (toolId == ScadaToolId)
							{
							continue;
							}
							UnlimitedScadaInstancesFlag = true;
						}
					}
					#region 2020R1 (any 2019 releases) DfR-SH: To support DfR and SH in a single build.
					// A tool listed twice in the same configData merges into one ToolInfo, and
					// parameters from the later element overwrite same-named ones from the
					// earlier.
					var toolInfo = vmInfo.Tools.ContainsKey(toolId) ? vmInfo.Tools[toolId] : new ToolInfo(toolId);
					#endregion

					foreach (XmlNode parameterNode in toolNode.SelectNodes(Parameter))
                    {
                        string cle = parameterNode.AttributeValue(Name);
                        string valeur = configuration.Evaluate(parameterNode.AttributeValue(Value));
                        // Forces the value to "1" only for flagged tools whose id contains the
                        // ControlExpert constant ignoring case. The key check also ignores case,
                        // so "MaxInstances" and "maxinstances" both match.
                        if (((toolId.ToLower().Contains(VersionLessControlExpertToolId.ToLower()) && cle.Equals("maxInstances", System.StringComparison.OrdinalIgnoreCase)) && UnlimitedScadaInstancesFlag))
                        {
                            valeur = "1";
                        }
                        toolInfo.Parameters[cle] = valeur;
                    }

					#region 2020R1 (any 2019 releases) DfR-SH: To support DfR and SH in a single build.
					vmInfo.Tools[toolId] = toolInfo;
					#endregion
				}

                // The VmInfo is added even if every tool in it was skipped.
                listReturn.Add(vmInfo);
            }

            return listReturn;
        }




		/// <summary>
		/// Gets the Tools Configuration XML of a single vm .
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		/// <param name="xmlConfig">The XML config.</param>
		public static List<VmInfo> GetVm(IConfiguration configuration, XmlNode xmlConfig, IHostAgentService hostAgentService)
        {
            List<VmInfo> listReturn = new List<VmInfo>();
            foreach (XmlNode configDataNode in xmlConfig.SelectNodes(ConfigData))
            {
                string name = configDataNode.AttributeValue(Name);
                string cloneParameter = configDataNode.AttributeValue(Clone);

                // Parameters
                var origin = hostAgentService.GetVmInfo(string.Empty);
                // Origin info is requested with an empty id for each configData element and handed
                // to the VmInfo constructor together with the element's name.
                var vmInfo = new VmInfo(name, origin);
                foreach (XmlNode parameterNode in configDataNode.SelectNodes(Parameter))
                {
                    string parameterName = parameterNode.AttributeValue(Name);
                    string value = configuration.Evaluate(parameterNode.AttributeValue(Value));
                    vmInfo.Parameters[parameterName] = value;
                }

                // Tools specifics parameters 
                foreach (XmlNode toolNode in configDataNode.SelectNodes(Tool))
                {
                    string toolId = toolNode.AttributeValue(Name);
                    // Same merge rule as in GetToolsConfiguration, but without any tool filtering
                    // or maxInstances override.
                    var vmToolInfo = vmInfo.Tools.ContainsKey(toolId) ? vmInfo.Tools[toolId] : new ToolInfo(toolId);

                    foreach (XmlNode parameterNode in toolNode.SelectNodes(Parameter))
                    {
                        string cle = parameterNode.AttributeValue(Name);
                        string valeur = configuration.Evaluate(parameterNode.AttributeValue(Value));
                        vmToolInfo.Parameters[cle] = valeur;
                    }

                    vmInfo.Tools[toolId] = vmToolInfo;
                }

                listReturn.Add(vmInfo);
            }

            return listReturn;
        }

        /// <summary>
        /// Builds an XML declaration followed by a configData root whose name attribute is
        /// cloneName and whose clone attribute is origin.Name; these are the same attributes GetVm
        /// reads.
        /// </summary>
        public static System.Xml.XmlDocument GenerateClone(
            string cloneName,
            JaldeMex.ProcessExpert.VmEssentials.Info.VmInfo origin,
            Dictionary<string, string> parameters)
        {
            var xmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.AppendChild(dec);

            var configDatanode = xmlDoc.CreateElement(ConfigData);
            xmlDoc.AppendChild(configDatanode);

            var nameattribute = xmlDoc.CreateAttribute(Name);
            nameattribute.Value = cloneName;

            var cloneattribute = xmlDoc.CreateAttribute(Clone);
            cloneattribute.Value = origin.Name;

            configDatanode.Attributes.Append(nameattribute);
            configDatanode.Attributes.Append(cloneattribute);
            
            // Writes a parameter element only for entries that VmInfo.EqualParameter reports as
            // different from the origin value stored under the same key. For example, with
            // parameters {a=1, b=2} and origin {a=1, b=3}, if a compares equal and b does not,
            // only b is written.
            foreach (var parameter in parameters.Where(parameter => !VmInfo.EqualParameter(parameter.Key, parameter.Value, origin.Parameters[parameter.Key])))
            {
                var parameterNode = configDatanode.AppendChild(xmlDoc.CreateElement(Parameter));

                var nameParameterAttribute = xmlDoc.CreateAttribute(Name);
                nameParameterAttribute.Value = parameter.Key;

                var valueParameterAttribute = xmlDoc.CreateAttribute(Value);
                valueParameterAttribute.Value = parameter.Value;

                parameterNode.Attributes.Append(nameParameterAttribute);
                parameterNode.Attributes.Append(valueParameterAttribute);
            }

            return xmlDoc;
        }
    }
}
