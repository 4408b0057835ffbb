/*
 * Included port that derives its direction from its role and, during default-property setup, adds
 * a single Boolean input Property pin.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using Attribute = JaldeMex.ProcessExpert.Data.Attribute.PersistibleAttribute;
using Index = JaldeMex.ProcessExpert.Data.Attribute.PersistibleAttribute;
using NLog;

namespace JaldeMex.ProcessExpert.Templatization
{
  [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public sealed class ExtendedPort : IncludedPort, IBindable
  {
    [DataMember]
    public DirectionType Direction
    {
      // Input whenever Role is anything but RoleType.None, otherwise Signal; the setter has no
      // effect on this value.
      get { return Role != RoleType.None ? DirectionType.Input : DirectionType.Signal; }
      internal set { Helper.Drain(value); }
    }

    internal ExtendedPort()
    {
    }

    protected override void InitializeDefaultProperties()
    {
      // Does not call the base implementation, so this pin is the only default one created here.
      // It is built from an empty string, Input direction, Boolean type and "$Disable".
      CreatePin<Property>(string.Empty, DirectionType.Input, CanonicalType.Boolean, "$Disable");
    }
  }
}
