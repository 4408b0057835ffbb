/*
 * A cachable project contract exposing a read-only safe signature string and a safety-protection
 * flag, both marked as data members.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Project.Interfaces
{
  public interface ISafeProject : ICachable
  {
    [DataMember(Name = "SafeSignature")]
    string SafeSignature
    {
      get;
    }

    [DataMember(Name = "IsSafetyProtected")]
    bool IsSafetyProtected
    {
      get;
    }
  }
}
