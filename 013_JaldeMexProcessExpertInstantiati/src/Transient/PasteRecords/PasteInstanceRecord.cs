/*
 * Snapshot of an instance for copy and paste. The constructor captures its identifier, template
 * identity and exposed parameter expressions, and links are added afterwards with AddLinkRecord.
 * Read and Write externalize the record as three attributes plus the Parameters and InterfaceLinks
 * lists. SetValues replays the stored values onto a target instance under a parent folder, and
 * RetrieveName returns the stored name parameter.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords
{
  public class PasteInstanceRecord : IExternalizable
  {
    public string Identifier { get; set; }
    public string TemplateIdentifier { get; set; }
    public string TemplateVersion { get; set; }
    /// <summary>
    /// IsAssigned is not written or read by the externalization methods, so it does not survive a
    /// Write and Read round trip.
    /// </summary>
    public bool IsAssigned { get; set; }

    public IList<PasteParameterRecord> Parameters { get; private set; }
    public IList<PasteLinkRecord> Links { get; private set; }

    #region public Methods

    public PasteInstanceRecord(Instance instance)
    {
      Identifier = instance.Identifier;
      TemplateIdentifier = instance.Template.Identifier;
      // The template version is stored as text, which is the form in which it is externalized.
      TemplateVersion = instance.Template.Version.ToString();
      Links = new List<PasteLinkRecord>();
      Parameters = new List<PasteParameterRecord>();

      // Only exposed parameters are recorded, each as its full path plus its expression.
      foreach (InstanceParameter param in instance.ExposedParameters)
      {
        Parameters.Add(new PasteParameterRecord(param));
      }
    }

    /// <summary>
    /// The link is stored relative to the given instance; PasteLinkRecord reverses it when that
    /// instance is not the link's source.
    /// </summary>
    public void AddLinkRecord(InterfaceLink link, Instance instance)
    {
      PasteLinkRecord pasteLink = new PasteLinkRecord(link, instance);
      Links.Add(pasteLink);
    }

    /// <summary>
    /// Parameters are applied in list order; an IdentifierNotValidException from one parameter is
    /// caught for that parameter alone, so one unknown path does not stop the rest.
    /// </summary>
    protected virtual void SetValues(Folder parent, Instance instance)
    {
      foreach (PasteParameterRecord param in Parameters)
      {
        try
        {
          if (param.FullPath == "$Name")
          {
            // The name property is renamed using the copy operation
            continue;
          }
          else if (param.FullPath == "$Area")
          {
            // A stored $Area that is null, empty or whitespace takes the parent folder's Area; for
            // example, a stored "" or "  " becomes parent.Area.
            instance.SetParameterValue(param.FullPath, string.IsNullOrWhiteSpace(param.Value) ? parent.Area : param.Value);
            continue;
          }
          instance.SetParameterValue(param.FullPath, param.Value);
        }
        catch (ProcessExpert.Core.Exceptions.IdentifierNotValidException)
        {
          //skip invalid parameters in the instance
        }
      }
    }

    //this method is only used by CopyPasteTransientHandler
    public string RetrieveName()
    {
      // Returns the first "$Name" value, or an empty string when Parameters is null or has no such
      // entry.
      var nameParameter = Parameters?.FirstOrDefault(param => param.FullPath == "$Name");
      return nameParameter == null ? string.Empty : nameParameter.Value;
    }
    #endregion
    #region IExternalizable Implementation

    /// <summary>
    /// Attributes are read before contents, the same order Write uses.
    /// </summary>
    public void Read(IReader reader)
    {
      OnReadAttributes(reader);
      ReadContents(reader);
    }

    public void Write(IWriter writer)
    {
      OnWriteAttributes(writer);
      WriteContents(writer);
    }

    protected virtual void OnReadAttributes(IReader reader)
    {
      // Identifier is stored under the attribute "Name" and TemplateVersion under "Version"; these
      // names must match OnWriteAttributes.
      Identifier = reader.Read<string>("Name", (OptionCollection)ValueMode.Attribute);
      TemplateIdentifier = reader.Read<string>("TemplateIdentifier", (OptionCollection)ValueMode.Attribute);
      TemplateVersion = reader.Read<string>("Version", (OptionCollection)ValueMode.Attribute);
    }

    protected virtual void OnWriteAttributes(IWriter writer)
    {
      writer.Write("Name", Identifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("TemplateIdentifier", TemplateIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("Version", TemplateVersion, (OptionCollection)ValueMode.Attribute);
    }

    /// <summary>
    /// Reading replaces both lists entirely with what the reader returns for these element names.
    /// </summary>
    public void ReadContents(IReader reader)
    {
      //Read all parameters in this instance group
      Parameters = reader.Read<IList<PasteParameterRecord>>("Parameters");

      //Read all the connection in this instance group
      Links = reader.Read<IList<PasteLinkRecord>>("InterfaceLinks");
    }

    /// <summary>
    /// The element names "Parameters" and "InterfaceLinks" must match those in ReadContents.
    /// </summary>
    public void WriteContents(IWriter writer)
    {
      //Write this instance group params
      writer.Write("Parameters", Parameters);

      //Write this instance group connections
      writer.Write("InterfaceLinks", Links);

    }

    #endregion
  }
}
