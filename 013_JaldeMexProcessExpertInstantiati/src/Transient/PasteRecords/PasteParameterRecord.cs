/*
 * Serializable pair of a parameter's full path and its expression text, captured from an instance
 * parameter and written as two attributes.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords
{
  public class PasteParameterRecord : IExternalizable
  {
    public PasteParameterRecord(InstanceParameter parameter)
    {
      FullPath = parameter.FullPath;
      // Value holds the parameter's Expression text, which PasteInstanceRecord.SetValues passes
      // back to SetParameterValue when pasting.
      Value = parameter.Expression;
    }

    public string FullPath { get; set; }
    public string Value { get; set; }

    #region IExternalizable Implementation

    /// <summary>
    /// The attribute names "FullPath" and "Value" must match the ones in Write.
    /// </summary>
    public void Read(IReader reader)
    {
      FullPath = reader.Read<string>("FullPath", (OptionCollection)ValueMode.Attribute);
      Value = reader.Read<string>("Value", (OptionCollection)ValueMode.Attribute);
    }

    public void Write(IWriter writer)
    {
      writer.Write("FullPath", FullPath, (OptionCollection)ValueMode.Attribute);
      writer.Write("Value", Value, (OptionCollection)ValueMode.Attribute);
    }

    #endregion
  }
}
