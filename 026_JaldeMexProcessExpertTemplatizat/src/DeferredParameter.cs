/*
 * Stands in for an ExposedParameter reached through a Binding on the owning element: Target finds
 * the first binding in Owner.Bindings whose Source is this parameter and caches its Destination.
 * Type, Description, IsLocked and Origin come from that target. Format, Validation, DefaultValue
 * and Enumerations use a local value when one is set and fall back to the target otherwise. Only
 * Alias is persisted beyond the base fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationUtils;
using NLog;

namespace JaldeMex.ProcessExpert.Templatization
{
  [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public sealed class DeferredParameter : BaseParameter, IDeferred<ExposedParameter>
  {
    [Persistent]
    private string alias;
    
    private ExposedParameter target;

    public override CanonicalType Type
    {
      get { return Target != null ? Target.Type : default(CanonicalType); }
    }

    public override string Description
    {
      get { return Origin != null ? Origin.Description : null; }
    }

    public override string Format
    {
      // A non-empty local format wins; otherwise the target's format is used, or null when no
      // target is bound. Validation below falls back the same way.
      get { return String.IsNullOrEmpty(base.Format) ? Target != null ? Target.Format : null : base.Format; }
      internal set { base.Format = value; }
    }

    public override string Validation
    {
      get { return String.IsNullOrEmpty(base.Validation) ? Target != null ? Target.Validation : null : base.Validation; }
      internal set { base.Validation = value; }
    }

    public override bool IsLocked
    {
      get { return Target != null ? Target.IsLocked : default(bool); }
      internal set { base.IsLocked = value; }
    }

    public override string DefaultValue
    {
      get { return string.IsNullOrEmpty(base.DefaultValue) ? Target != null ? Target.DefaultValue : null : base.DefaultValue; }
      // Stores only a value that differs from the target's default, so the getter keeps following
      // the target. With a target default of "5", setting "5" stores null and reads back "5",
      // while setting "7" stores and reads "7".
      set { base.DefaultValue = Target == null || Target.DefaultValue != value ? value : null; }
    }

    public override IList<Enumeration> Enumerations
    {
      get
      {
        // A local list counts only when it is non-null and has entries. Otherwise the target's
        // list is used, and with no target the local list is returned even if it is null or empty.
        return (null == base.Enumerations || !base.Enumerations.Any()) ? Target != null ? Target.Enumerations : base.Enumerations : base.Enumerations;
      }
    }

    public override bool IsDeferred
    {
      get { return true; }
    }

    [DataMember]
    [Persistent]
    public string Alias
    {
      get { return this.alias; }
      internal set
      {
        if (this.alias != value)
        {
          String previous = this.alias;
          this.alias = value;
          this.OnModified("Alias", value, previous);
        }
      }
    }

    [DataMember]
    public ExposedParameter Target
    {
      // Uses the cached target or looks it up again; while no matching binding exists, the lookup
      // repeats on every read.
      get { return this.target ?? ReloadTarget(); }
      internal set { Helper.Drain(value); }
    }

    public override Parameter Origin
    {
      get { return null != Target ? Target.Origin : null; }
    }
    
    [DataMember]
    public Parameter XOrigin
    {
      get { return Origin; }
      internal set { Helper.Drain(value); }
    }

    internal DeferredParameter()
    {
      Type = CanonicalType.Ref;
    }  
    
    internal ExposedParameter ReloadTarget()
    {
      if (null == Owner)
      {
        return null;
      }
      
      Binding b = Owner.Bindings.FirstOrDefault(delegate (Binding x) {
        return x.Source == this;
      });

      // Caches the destination only when a binding is found. The cast throws InvalidCastException
      // if the destination is not an ExposedParameter.
      return null == b ? null : target = ((ExposedParameter) b.Destination);
    }

    public override void Write(IWriter writer)
    {
      base.Write(writer);
      writer.Write("Alias", Alias);
    }

    public override void Read(IReader reader)
    {
      base.Read(reader);
      Alias = reader.Read<string>("Alias");
    }
  }
}
