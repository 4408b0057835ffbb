/*
 * Data contract carrying one integer Id for a hardware mapping import task.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Executable.Source.Feedback
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Source.Feedback")]  
  public class ImportHardwareMappingTask
  {
    [DataMember]
    public int Id { get; set; }
  }
}
