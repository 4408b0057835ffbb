/*
 * Loads an application configuration file, merges a per-user override file into it with an
 * embedded XSLT stylesheet, and can make ConfigurationManager read the merged result. The
 * constructor works out three paths (origin, override and result) and then calls
 * LoadConfiguration. LoadConfiguration writes origin plus override into the result file and loads
 * whichever file applies into configDocument. Getters read attributes and parameter elements from
 * that document by XPath and pass values through NLog layout evaluation, where the registered
 * "constant" renderer resolves names through Constants.Get. Save methods edit only the override
 * file, creating missing elements along the path, and then reload so the merged view shows the
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using NLog;
using NLog.Config;
using NLog.LayoutRenderers;
using NLog.Layouts;
using JaldeMex.ProcessExpert.FoundationUtils.Service;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.FoundationUtils.Configuration
{
#region Custom renderer

    /// <summary>
    /// Constant renderer.
    /// </summary>
    [LayoutRenderer("constant")]
    public class ConstantLayoutRenderer : LayoutRenderer
    {
      /// <summary>
      /// DefaultParameter lets a layout give the name without "Value=", e.g. ${constant:Product}.
      /// </summary>
      [DefaultParameter]
      public string Value { get; set; }

      #region Method Overrides

      /// <summary>
      /// Append constant.
      /// </summary>
      /// <param name="builder">builder</param>
      /// <param name="logEvent">logEvent</param>
      protected override void Append(StringBuilder builder, LogEventInfo logEvent)
      {
          if (builder == null)
          {
              throw new ArgumentNullException("builder");
          }

          // Constants.Get returns null for an unknown name, and appending a null string adds
          // nothing, so an unknown name renders as empty text.
          builder.Append(Constants.Get(Value));
      }

      #endregion
    }

#endregion
    /// <summary>
    /// This class reads custom configuration file
    /// </summary>
    public class ConfigurationFile :IConfiguration
    {
      /// <summary>
      /// Gets XmlConfigFile.
      /// </summary>
      public string XmlConfigFile { get; private set; }

      /// <summary>
      /// Full path of the base configuration file; it is always loaded first and is the input to
      /// the merge.
      /// </summary>
      private readonly string xmlOrigin;
      /// <summary>
      /// Per-user file holding only changed elements; the save methods write here, and its
      /// existence decides whether a merge happens at all.
      /// </summary>
      private readonly string xmlOverride;
      /// <summary>
      /// Merged output written by ApplyOverride and then loaded in place of the origin.
      /// </summary>
      private readonly string xmlResult;
      /// <summary>
      /// When false, the merged document is only read here and ConfigurationManager is left
      /// pointing at its old file.
      /// </summary>
      private readonly bool apply;
      private XmlDocument configDocument;

      /// <summary>
      /// Initializes a new instance of the <see cref="ConfigurationFile" /> class.
      /// </summary>
      public ConfigurationFile()
         : this(true, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ConfigurationFile" /> class.
      /// </summary>
      /// <param name="apply">Identify whether we need to apply the result configuration file.</param>
      public ConfigurationFile(bool apply)
         : this(apply, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ConfigurationFile" /> class.
      /// </summary>
      /// <param name="configFile">Configuration file.</param>
      public ConfigurationFile(string configFile)
         : this(true, configFile)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="ConfigurationFile" /> class.
      /// </summary>
      /// <param name="apply">Identify whether we need to apply the result configuration file.</param>
      /// <param name="configFile">Configuration file.</param>
      public ConfigurationFile(bool apply, string configFile)
      {
         // Checked before Path.GetFullPath, which would otherwise fail with a less specific
         // exception.
         if (configFile == null)
         {
            throw new ArgumentNullException("configFile");
         }

         // A relative path is resolved against the current directory, so later Contains and
         // Replace checks see an absolute path.
         configFile = Path.GetFullPath(configFile);
         Type type;

         // The "constant" renderer is registered once per process and before LoadConfiguration, so
         // ${constant:...} in values resolves when Evaluate runs.
         var factory = ConfigurationItemFactory.Default.LayoutRenderers;
         if (!factory.TryGetDefinition("constant", out type))
         {
            factory.RegisterDefinition("constant", typeof(ConstantLayoutRenderer));
         }

         this.apply = apply;

         // The first executable's name is swapped for the second so both share one set of
         // configuration files; the Contains test is case-sensitive while the Replace ignores
         // case.
         if (configFile.Contains("ServerAsService.exe"))
         {
            configFile = Regex.Replace(configFile,"ServerAsService.exe","SystemServer.exe",RegexOptions.IgnoreCase);
         }

         // A ".result" path means an already merged file was given, so the origin and override
         // paths are derived back from it.
         if (configFile.IndexOf(".result", StringComparison.OrdinalIgnoreCase) >= 0)
         {
            // When this xml used as parent (to be able to save properties).
            var name = Regex.Replace(new FileInfo(configFile).Name, "\\.result", string.Empty, RegexOptions.IgnoreCase);
            // E.g. "C:\app\X.exe.result.config" gives override "C:\app\X.exe.override.config", the
            // result is the given file, and the origin is "X.exe.config" in the base directory.
            this.xmlOverride = Regex.Replace(configFile, "\\.result", ".override", RegexOptions.IgnoreCase);
            this.xmlResult = configFile;
            this.xmlOrigin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
         }
         else
         {
            // When this xml used in its own process.
            var name = Regex.Replace(new FileInfo(configFile).Name, "\\.vshost", string.Empty, RegexOptions.IgnoreCase);
            // E.g. "App.vshost.exe.config" becomes name "App.exe.config", result
            // "App.exe.result.config" and override "App.exe.override.config".
            var resultName = Regex.Replace(name, "\\.config", ".result.config", RegexOptions.IgnoreCase);
            var override2Name = Regex.Replace(name, "\\.config", ".override.config", RegexOptions.IgnoreCase);

            // Compared case-sensitively; only this exact name puts the override and result into
            // the folder given by Folders.CommonApplicationData, shared by all users.
            if (override2Name.Equals("SystemServer.exe.override.config"))
            {

                this.xmlOverride = Path.Combine(Folders.CommonApplicationData, override2Name);
                this.xmlResult = Path.Combine(Folders.CommonApplicationData, resultName);
            }
            else
            {
                // Every other name keeps its override and result in the per-user folder given by
                // Folders.ApplicationData.
                this.xmlOverride = Path.Combine(Folders.ApplicationData, override2Name);
                this.xmlResult = Path.Combine(Folders.ApplicationData, resultName);
            }
            // The origin keeps the full given path, including any ".vshost" part.
            this.xmlOrigin = configFile;
         }

         // Runs last because it needs all three paths set.
         this.LoadConfiguration();
      }

      /// <summary>
      /// Gets information about last modification date of our XML configuration sources.
      /// </summary>
      public DateTime ConfigLastModification
      {
        get
        {
          // The newer of the origin and override write times is reported; the result file is not
          // considered, since it is regenerated from those two.
          var lastModification = File.GetLastWriteTime(this.xmlOrigin);
          if (File.Exists(this.xmlOverride) && File.GetLastWriteTime(this.xmlOverride) > lastModification)
          {
            lastModification = File.GetLastWriteTime(this.xmlOverride);
          }

          return lastModification;
        }
      }

      /// <summary>
      /// Restore origin xml config file.
      /// </summary>
      public void Reset()
      {
         // Without an override file there is nothing to reset and no reload happens.
         if (File.Exists(this.xmlOverride))
         {
            // Only one backup is kept: an earlier ".bak" is deleted because File.Move fails when
            // the target exists.
            string backupFile = this.xmlOverride + ".bak";
            if (File.Exists(backupFile))
            {
               File.Delete(backupFile);
            }
            // After the move the override is absent, so LoadConfiguration ignores the stale result
            // file and loads the origin alone.
            File.Move(this.xmlOverride, backupFile);
            this.LoadConfiguration();
         }
      }
      /// <summary>
      /// Save user parameter for this node.
      /// </summary>
      /// <param name="path">XML Path. e.g. /configuration/node</param>
      /// <param name="name">Parameter name.</param>
      /// <param name="value">Value to be saved.</param>
      public void SaveUserParameterValue(string path, string name, string value)
      {
         // Stores the value as a "parameter" element keyed by its name attribute, the same shape
         // GetParameterValue reads.
         this.SaveUserNodeValue(path, "parameter", name, value);
      }

      /// <summary>
      /// Gets xml node by given xpath.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <returns>XmlNode</returns>
      public XmlNode GetNode(string path)
      {
         // configDocument is null only if loading never finished; the constructor otherwise always
         // fills it.
         if (this.configDocument == null)
         {
            throw new FileNotFoundException("No config file");
         }

         // The path is relative to the root element, e.g. "nlog/variable" rather than
         // "/configuration/nlog/variable".
         return this.configDocument.DocumentElement != null ? this.configDocument.DocumentElement.SelectSingleNode(path) : null;
      }

      /// <summary>
      /// Gets xml attribute based on given xml path.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="attribute">attribute name</param>
      /// <returns>attribute value</returns>
      public string GetAttributeValue(string path, string attribute)
      {
         // A missing node, a node without attributes or a missing attribute all give null, which
         // callers treat as "not found".
         XmlNode node = this.GetNode(path);
         if (node != null && node.Attributes != null)
         {
            XmlNode xmlAttribute = node.Attributes.GetNamedItem(attribute);
            if (xmlAttribute != null)
            {
               return xmlAttribute.Value;
            }
         }

         return null;
      }

      /// <summary>
      /// Gets parameter value by given xpath and parameter name.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <returns>parameter value</returns>
      public string GetParameterValue(string path, string name)
      {
        // E.g. path "app" and name "port" give "app/parameter[@name='port']"; the value attribute
        // of that element is read.
        string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}/parameter[@name='{1}']", path, name);
        string result = this.GetAttributeValue(fullPath, "value");
        if (result == null)
        {
          // Unlike the overload with a default, a missing parameter is an error here.
          throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Path not found:{0}",fullPath));
        }
        // The stored text is rendered as an NLog layout, so ${...} renderers in it are expanded.
        return this.Evaluate(result);
      }
      /// <summary>
      /// Gets parameter value by given xpath and parameter name.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <param name="defaultValue">default value</param>
      /// <returns>parameter value</returns>
      public string GetParameterValue(string path, string name, string defaultValue)
      {
        string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}/parameter[@name='{1}']", path, name);
        string result = this.GetAttributeValue(fullPath, "value");
        // The default is returned as given and is not evaluated as a layout.
        return result == null ? defaultValue : this.Evaluate(result);
      }

      /// <summary>
      /// Gets parameter value by given xpath and parameter name. Return absolute path.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <returns>parameter value</returns>
      public string GetParameterValuePath(string path, string name)
      {
        // A relative value is resolved against the current directory, not the configuration file's
        // folder.
        return Path.GetFullPath(this.GetParameterValue(path, name));
      }

      /// <summary>
      /// Gets parameter value by given xpath and parameter name. Return absolute path.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <param name="defaultValue">default value</param>
      /// <returns>parameter value</returns>
      public string GetParameterValuePath(string path, string name, string defaultValue)
      {
        return Path.GetFullPath(this.GetParameterValue(path, name, defaultValue));
      }

      /// <summary>
      /// Gets parameter value by given xpath and parameter name. Return integer value.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <returns>parameter value</returns>
      public int GetParameterValueInt(string path, string name)
      {
        // Parsed with the invariant culture; a non-numeric value throws FormatException.
        return int.Parse(this.GetParameterValue(path, name), CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Gets parameter value by given xpath and parameter name. Return integer value.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <param name="defaultValue">default value</param>
      /// <returns>parameter value</returns>
      public int GetParameterValueInt(string path, string name, int defaultValue)
      {
        // The default is turned into text so both cases share one parse; a present but non-numeric
        // value still throws.
        return int.Parse(this.GetParameterValue(path, name, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Tries to get parameter value by given xpath and parameter name.
      /// </summary>
      /// <param name="path">xpath</param>
      /// <param name="name">parameter name</param>
      /// <param name="value">parameter value</param>
      /// <returns>true if parameter was found, else false</returns>
      public bool TryGetParameterValue(string path, string name, out string value)
      {
        // Same lookup as GetParameterValue, but "not found" is reported through the return value
        // instead of an exception.
        string fullPath = string.Format(CultureInfo.InvariantCulture, "{0}/parameter[@name='{1}']", path, name);
        value = this.GetAttributeValue(fullPath, "value");
        if (value == null)
        {
          return false;
        }

        // Evaluated only after a value was found, so value stays null on failure.
        value = this.Evaluate(value);
        return true;
      }

      /// <summary>
      /// Save user value for this node attribute.
      /// </summary>
      /// <param name="path">XML Path. e.g. /configuration/node</param>
      /// <param name="attribute">Attribute name.</param>
      /// <param name="value">New atribute value to be saved.</param>
      public void SaveUserAttributeValue(string path, string attribute, string value)
      {
         if (path == null)
         {
            throw new ArgumentNullException("path");
         }

         // Only the override file is edited, never the merged document, so the override keeps just
         // the user's changes.
         XmlDocument configFile = new XmlDocument();
         configFile.XmlResolver = null;
         if (File.Exists(this.xmlOverride))
         {
            configFile.Load(this.xmlOverride);
         }

         // A missing or empty override file starts as an XML declaration with a bare
         // "configuration" root.
         if (configFile.DocumentElement == null)
         {
            XmlDeclaration declaration = configFile.CreateXmlDeclaration("1.0", "utf-8", null);
            configFile.AppendChild(declaration);

            XmlElement configNode = configFile.CreateElement("configuration");
            configFile.AppendChild(configNode);
         }

         // A rooted path is taken to begin with "/configuration/" and that prefix is dropped, e.g.
         // "/configuration/app/x" becomes "app/x", so it is relative to the root.
         if (path.StartsWith("/", StringComparison.OrdinalIgnoreCase))
         {
            path = path.Substring("/configuration/".Length);
         }

         // Missing elements along the path are created, so the target node exists after this call.
         XmlNode xmlNode = this.CreateXPath(configFile, configFile.DocumentElement, path);
         if (xmlNode != null && xmlNode.Attributes != null)
         {
            var attributeNode = xmlNode.Attributes.GetNamedItem(attribute);
            // An existing attribute is overwritten in place, and a new one is appended otherwise.
            if (attributeNode != null)
            {
               attributeNode.Value = value;
            }
            else
            {
               XmlAttribute attributeValue = configFile.CreateAttribute(attribute);
               attributeValue.Value = value;
               xmlNode.Attributes.Append(attributeValue);
            }
         }

         // Without saving and reloading, the merged document and the result file would not show
         // the change.
         configFile.Save(this.xmlOverride);

         this.LoadConfiguration();
      }

      /// <summary>
      /// Save user value for this node.
      /// </summary>
      /// <param name="path">XML Path. e.g. /configuration/node</param>
      /// <param name="node">Node name.</param>
      /// <param name="name">Parameter name.</param>
      /// <param name="value">Value to be saved.</param>
      /// <para>If value is set to null it is removed from the override file.</para>
      public void SaveUserNodeValue(string path, string node, string name, string value)
      {
         if (path == null)
         {
            throw new ArgumentNullException("path");
         }

         XmlDocument configFile = new XmlDocument();
         configFile.XmlResolver = null;
         if (File.Exists(this.xmlOverride))
         {
            configFile.Load(this.xmlOverride);
         }

         if (configFile.DocumentElement == null)
         {
            XmlDeclaration declaration = configFile.CreateXmlDeclaration("1.0", "utf-8", null);
            configFile.AppendChild(declaration);

            XmlElement configNode = configFile.CreateElement("configuration");
            configFile.AppendChild(configNode);
         }

         if (path.StartsWith("/", StringComparison.OrdinalIgnoreCase))
         {
            path = path.Substring("/configuration/".Length);
         }

         XmlNode xmlNode = this.CreateXPath(configFile, configFile.DocumentElement, path);
         // The existing entry is matched by node name and name attribute, e.g.
         // "parameter[@name='port']".
         XmlNode updateNode = xmlNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}[@name='{1}']", node, name));
         // A new entry gets name, value and overrideMode="update" in that order; the merge keys on
         // the first attribute and, in update mode, takes this element's attributes in place of
         // the original's.
         if (updateNode == null && value != null)
         {
            updateNode = xmlNode.AppendChild(configFile.CreateElement(node));
            XmlAttribute nameAttribute = configFile.CreateAttribute("name");
            nameAttribute.Value = name;
            XmlAttribute valueAttribute = configFile.CreateAttribute("value");
            valueAttribute.Value = value;
            XmlAttribute modeAttribute = configFile.CreateAttribute("overrideMode");
            modeAttribute.Value = "update";

            if (updateNode.Attributes != null)
            {
              updateNode.Attributes.Append(nameAttribute);
              updateNode.Attributes.Append(valueAttribute);
              updateNode.Attributes.Append(modeAttribute);
            }
         }
         else if (updateNode != null && value == null)
         {
            // A null value removes the entry from the override, so the merge falls back to the
            // origin's value.
            xmlNode.RemoveChild(updateNode);
         }
         else if (updateNode != null && updateNode.Attributes != null)
         {
            // Any other case updates the value attribute of the existing entry.
            updateNode.Attributes["value"].Value = value;
         }

         configFile.Save(this.xmlOverride);

         this.LoadConfiguration();
      }

      /// <summary>
      /// Get full xpth for Xml node.
      /// </summary>
      /// <param name="node">Xml node.</param>
      /// <returns>Xpath for node.</returns>
      public string GetPath(XmlNode node)
      {
         string element = node.Name;

         if (node.Attributes != null && node.Attributes["name"] != null)
         {
            element += string.Format(CultureInfo.InvariantCulture, "[@name='{0}']", node.Attributes["name"].Value);
         }

         // The document node has no parent and contributes an empty string, which makes the
         // outermost part start with "/".
         if (node.ParentNode == null)
         {
            return String.Empty;
         }

         return string.Format(CultureInfo.InvariantCulture, "{0}/{1}", this.GetPath(node.ParentNode), element);
      }

      /// <summary>
      /// Evaluate value.
      /// </summary>
      /// <param name="value">Value to be evaluated.</param>
      /// <returns>Evaluated value.</returns>
      public string Evaluate(string value)
      {
        // Renders the text with NLog's SimpleLayout, expanding renderers such as
        // ${constant:Product}.
        return SimpleLayout.Evaluate(value);
      }

      /// <summary>
      /// Gets log path.
      /// </summary>
      public string LogPath
      {
        get
        {
          // Read from the merged document relative to the root, then evaluated and turned into an
          // absolute path.
          string result = this.GetAttributeValue("nlog/variable[@name='logPath']", "value");
          return Path.GetFullPath(this.Evaluate(result));
        }
      }

      private XmlNode CreateXPath(XmlDocument doc, XmlNode parent, string xpath)
      {
        // Leading and trailing slashes are trimmed, so an empty path gives a single empty segment.
        string[] elements = xpath.Trim(new char[] { '/' }).Split(new char[] { '/' });

        string element = elements.First();
        // Recursion ends here when no segments are left, returning the deepest node reached.
        if (string.IsNullOrEmpty(element))
        {
          return parent;
        }

        var xmlElement = parent.SelectSingleNode(element);
        if (xmlElement == null)
        {
          // E.g. "parameter[@name='port']" splits into "parameter", "name", "port", giving the
          // element name, attribute name and attribute value.
          string[] splittedName = element.Split(new char[] { '[', ']', '@', '=', '\'' }, StringSplitOptions.RemoveEmptyEntries);

          xmlElement = parent.AppendChild(doc.CreateElement(splittedName[0]));
          // Only an exact three-part split adds an attribute; a bare segment like "app" gives one
          // part and gets just an element.
          if (splittedName.Length == 3)
          {
            XmlAttribute attribute = doc.CreateAttribute(splittedName[1]);
            attribute.Value = splittedName[2];

            if (xmlElement.Attributes != null)
            {
              xmlElement.Attributes.Append(attribute);
            }
          }
        }

        // The remaining segments are passed down with the found or created element as the new
        // parent.
        string newPath = string.Join("/", elements.Skip(1).ToArray());
        return this.CreateXPath(doc, xmlElement, newPath);
      }

      private void LoadConfiguration()
      {
        // Starts from the origin; it is switched to the result only when a merge really happens.
        this.XmlConfigFile = this.xmlOrigin;
        this.configDocument = new XmlDocument();
        this.configDocument.XmlResolver = null;
        // The origin is loaded first because ApplyOverride transforms configDocument as its input.
        this.configDocument.Load(this.xmlOrigin);

        if (File.Exists(this.xmlOverride))
        {
          // Rewrites the result file from the freshly loaded origin and the current override on
          // every load, so both files always take part.
          this.ApplyOverride();

          // configDocument is reloaded from the merged file so getters see the overridden values.
          this.configDocument.Load(this.xmlResult);
          this.XmlConfigFile = this.xmlResult;
        }

        // With apply false the merged document is still available here, but the process-wide
        // configuration is left alone.
        if (!this.apply)
        {
          return;
        }

        // Points the AppDomain at the chosen file for the configuration system to use.
        AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", this.XmlConfigFile);

        // Clearing ConfigurationManager's static init state and cached configuration system makes
        // its next access initialize again from the path set above.
        typeof(ConfigurationManager).GetField("s_initState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(ConfigurationManager).GetField("s_configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        // The cached client configuration paths are cleared as well, so the new file path is used
        // instead of the one remembered from startup.
        Type t = typeof(ConfigurationManager).Assembly.GetTypes().First(x => x.FullName == "System.Configuration.ClientConfigPaths");
        t.GetField("s_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      }

      /// <summary>
      /// Merges the override file into configDocument and writes the merged document to the result
      /// file.
      /// </summary>
      private void ApplyOverride()
      {
        var xsltProc = new XslCompiledTransform();
        // document() must be enabled for the stylesheet to read the override file through the
        // overrideFile parameter.
        var settings = new XsltSettings(true, true);

        // Elements pair up by local name and by the value of their first attribute; an original
        // with no match is copied, and a match with overrideMode "delete" or more than one match
        // is left out. A matched override with no children or in "update" mode takes the place of
        // the original's attributes; "replace" copies the override's children as they are,
        // "update" merges them, and other modes keep the original's attributes and merge the
        // children. Override elements with no match in the original are appended.
        string xsltText = @"<?xml version=""1.0"" encoding=""UTF-8""?>
            <xsl:stylesheet version=""2.0""
                 xmlns:xsl=""http://www.w3.org/1999/XSL/Transform""
                 xmlns:xs=""http://www.w3.org/2001/XMLSchema"">
              <xsl:output indent=""yes""/>
              <xsl:param name=""overrideFile""/>

              <xsl:template match=""/"">
                <xsl:call-template name=""merge"">
                  <xsl:with-param name=""std"" select="".""/>
                  <xsl:with-param name=""ovrd"" select=""document($overrideFile)""/>
                </xsl:call-template>
              </xsl:template>

              <xsl:template name=""merge"">
                <xsl:param name=""std""/>
                <xsl:param name=""ovrd""/>
                <xsl:for-each select=""$std/*"">
                  <xsl:variable name=""key"" select=""@*[1]""/>
                  <xsl:variable name=""ovr""
                     select=""$ovrd/*[local-name() = local-name(current()) 
                             and (not($key) or @*[1] = $key)]""/>
                  <xsl:if test=""count($ovr) = 0"">
                    <xsl:copy-of select="".""/>
                  </xsl:if>
                  <xsl:if test=""count($ovr) = 1 and (not($ovr/@overrideMode) 
                                or $ovr/@overrideMode != 'delete')"">
                    <xsl:choose>
                      <xsl:when test=""count($ovr/*) = 0 or $ovr/@overrideMode = 'update' 
                                      or $ovr/@overrideMode = 'replace'"">
                        <xsl:variable name=""current"" select="".""/>
                        <xsl:for-each select=""$ovr"">
                          <xsl:copy>
                            <xsl:for-each select=""@*[name() != 'overrideMode']|
                                                  text()[string-length(normalize-space(.))>0]"">
                              <xsl:copy/>
                            </xsl:for-each>
                            <xsl:choose>
                              <xsl:when test=""$ovr/@overrideMode = 'replace'"">
                                <xsl:copy-of select=""*""/>
                              </xsl:when>
                              <xsl:otherwise>
                                <xsl:call-template name=""merge"">
                                  <xsl:with-param name=""std"" select=""$current""/>
                                  <xsl:with-param name=""ovrd"" select="".""/>
                                </xsl:call-template>
                              </xsl:otherwise>
                            </xsl:choose>
                          </xsl:copy>
                        </xsl:for-each>
                      </xsl:when>
                      <xsl:otherwise>
                        <xsl:copy>
                          <xsl:for-each select=""@*|text()[string-length(normalize-space(.))>0]"">
                            <xsl:copy/>
                          </xsl:for-each>
                          <xsl:call-template name=""merge"">
                            <xsl:with-param name=""std"" select="".""/>
                            <xsl:with-param name=""ovrd"" select=""$ovr""/>
                          </xsl:call-template>
                        </xsl:copy>
                      </xsl:otherwise>
                    </xsl:choose>
                  </xsl:if>
                </xsl:for-each>
                <xsl:for-each select=""$ovrd/*"">
                  <xsl:variable name=""key"" select=""@*[1]""/>
                  <xsl:if test=""count($std/*[local-name() = local-name(current()) 
                                and (not($key) or @*[1] = $key)]) = 0"">
                    <xsl:copy-of select="".""/>
                  </xsl:if>
                </xsl:for-each>
              </xsl:template>
            </xsl:stylesheet>";

        using (XmlReader xsltReader = XmlReader.Create(new StringReader(xsltText)))
        {
          // The URL resolver lets document() open the override file by its path.
          xsltProc.Load(xsltReader, settings, new XmlUrlResolver());

          XsltArgumentList xslParams = new XsltArgumentList();
          // Passes the override path into the stylesheet's overrideFile parameter with no
          // namespace.
          xslParams.AddParam("overrideFile", string.Empty, this.xmlOverride);

          string output = this.xmlResult;
          XmlWriterSettings ss = new XmlWriterSettings();
          ss.CloseOutput = true;
          ss.Encoding = Encoding.UTF8;
          ss.Indent = true;

          // CloseOutput makes disposing the writer close the result file, so LoadConfiguration can
          // read it right away.
          using (XmlWriter ostr = XmlWriter.Create(output, ss))
          {
            xsltProc.Transform(this.configDocument, xslParams, ostr);
          }
        }
      }
  }
}
