/*
 * Pin that carries a persisted RuleType named Always, set to RuleType.None at construction and
 * written and read under the key "Always" after the base pin fields. ToExposed wraps the pin in a
 * new ExposedElementary, so each call yields a separate wrapper.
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
  public class Elementary : Pin, IElementary, IRuleable, IBindable
  {
    [Persistent]
    private RuleType always;

    [DataMember]
    [Persistent]
    public RuleType Always
    {
      get { return this.always; }
      internal set
      {
        // OnModified fires only on a real change, with the new value first and the previous one
        // second.
        if (this.always != value)
        {
          RuleType previous = this.always;
          this.always = value;
          this.OnModified("Always", value, previous);
        }
      }
    }

    public Elementary()
    {
      // Goes through the setter, so a change event is raised only if the field's initial enum
      // value differs from None.
      Always = RuleType.None;
    }

    public ExposedElementary ToExposed()
    {
      return new ExposedElementary { Target = this };
    }

    public override void Write(JaldeMex.ProcessExpert.Data.Externalization.IWriter writer)
    {
      base.Write(writer);
      writer.Write<RuleType>("Always", Always);
    }

    public override void Read(JaldeMex.ProcessExpert.Data.Externalization.IReader reader)
    {
      base.Read(reader);
      Always = reader.Read<RuleType>("Always");
    }
  }
}
