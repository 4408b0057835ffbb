/*
 * Serializable record of one interface link, arranged so that the instance it was captured for is
 * on the source side when it is one of the link's ends. For both ends it stores instance
 * identifiers, template identifiers, interface identifiers and interface paths. All eight values
 * are externalized as attributes.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords
{
  public class PasteLinkRecord : IExternalizable
  {
    #region Constructors

    /// <summary>
    /// When the given instance is the link's source, the values are copied straight across;
    /// otherwise every source and destination pair is swapped. For example, a link from A to B
    /// captured for B is stored as B to A, with B's interface as SourceInterfaceIdentifier.
    /// </summary>
    public PasteLinkRecord(InterfaceLink interfaceLink, Instance instance)
    {
      // An instance that is on neither end also takes the reversed branch, so the link is recorded
      // backwards.
      if (interfaceLink.SourceInstance == instance)
      {
        DestinationInstanceIdentifier = interfaceLink.DestinationInstance.Identifier;
        SourceInstanceIdentifier = interfaceLink.SourceInstance.Identifier;
        SourceInterfaceIdentifier = interfaceLink.SourceInterface.Identifier;
        DestinationInterfaceIdentifier = interfaceLink.DestinationInterface.Identifier;
        SourceInstanceTemplateIdentifier = interfaceLink.SourceInstance.TemplateIdentifier;
        DestinationInstanceTemplateIdentifier = interfaceLink.DestinationInstance.TemplateIdentifier;
        // The paths come from the link's full-path properties, not from the interface identifiers.
        SourceInterfacePath = interfaceLink.SourceInterfaceFullPath;
        DestinationInterfacePath = interfaceLink.DestinationInterfaceFullPath;
      }
      else
      {
        // invert the link
        DestinationInstanceIdentifier = interfaceLink.SourceInstance.Identifier;
        // Each reversed assignment must stay paired with its mirror in the first branch; swapping
        // only some fields would mix the two ends.
        SourceInstanceIdentifier = interfaceLink.DestinationInstance.Identifier;
        SourceInterfaceIdentifier = interfaceLink.DestinationInterface.Identifier;
        DestinationInterfaceIdentifier = interfaceLink.SourceInterface.Identifier;
        SourceInstanceTemplateIdentifier = interfaceLink.DestinationInstance.TemplateIdentifier;
        DestinationInstanceTemplateIdentifier = interfaceLink.SourceInstance.TemplateIdentifier;
        SourceInterfacePath = interfaceLink.DestinationInterfaceFullPath;
        DestinationInterfacePath = interfaceLink.SourceInterfaceFullPath;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// All setters are private, so after construction only Read can change these values.
    /// </summary>
    public string SourceInterfaceIdentifier { get; private set; }
    public string DestinationInterfaceIdentifier { get; private set; }
    public string SourceInstanceIdentifier { get; private set; }
    public string DestinationInstanceIdentifier { get; private set; }
    public string SourceInstanceTemplateIdentifier { get; private set; }
    public string DestinationInstanceTemplateIdentifier { get; private set; }
    public string SourceInterfacePath { get; private set; }
    public string DestinationInterfacePath { get; private set; }

    #endregion

    #region IExternalizable Implementation

    /// <summary>
    /// Each attribute name read here must match the name used in Write; both methods use the same
    /// eight names in the same order.
    /// </summary>
    public void Read(IReader reader)
    {
      SourceInterfaceIdentifier = reader.Read<string>("SourceInterfaceIdentifier", (OptionCollection)ValueMode.Attribute);
      DestinationInterfaceIdentifier = reader.Read<string>("DestinationInterfaceIdentifier", (OptionCollection)ValueMode.Attribute);
      SourceInstanceTemplateIdentifier = reader.Read<string>("SourceInstanceTemplateIdentifier", (OptionCollection)ValueMode.Attribute);
      DestinationInstanceTemplateIdentifier = reader.Read<string>("DestinationInstanceTemplateIdentifier", (OptionCollection)ValueMode.Attribute);
      SourceInstanceIdentifier = reader.Read<string>("SourceInstanceIdentifier", (OptionCollection)ValueMode.Attribute);
      DestinationInstanceIdentifier = reader.Read<string>("DestinationInstanceIdentifier", (OptionCollection)ValueMode.Attribute);
      SourceInterfacePath = reader.Read<string>("SourceInterfacePath", (OptionCollection)ValueMode.Attribute);
      DestinationInterfacePath = reader.Read<string>("DestinationInterfacePath", (OptionCollection)ValueMode.Attribute);
    }

    /// <summary>
    /// Every value is written as an attribute, none as child content, so each is a single string.
    /// </summary>
    public void Write(IWriter writer)
    {
      writer.Write("SourceInterfaceIdentifier", SourceInterfaceIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("DestinationInterfaceIdentifier", DestinationInterfaceIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("SourceInstanceTemplateIdentifier", SourceInstanceTemplateIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("DestinationInstanceTemplateIdentifier", DestinationInstanceTemplateIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("SourceInstanceIdentifier", SourceInstanceIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("DestinationInstanceIdentifier", DestinationInstanceIdentifier, (OptionCollection)ValueMode.Attribute);
      writer.Write("SourceInterfacePath", SourceInterfacePath, (OptionCollection)ValueMode.Attribute);
      writer.Write("DestinationInterfacePath", DestinationInterfacePath, (OptionCollection)ValueMode.Attribute);
    }

    #endregion
  }
}
