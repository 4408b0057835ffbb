/*
 * Port counterpart of the deferred parameter: it resolves an ExposedPort through the first Binding
 * in Owner.Bindings whose Source is this port. Origin, Role, Cardinality and Interface come from
 * that target, or from defaults when none is bound. Assigning Role, Cardinality or Interface
 * throws InvalidOperationException, Direction is fixed, and only Alias is persisted beyond the
 * base fields.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationUtils;
using NLog;

namespace JaldeMex.ProcessExpert.Templatization
{
  [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public sealed class DeferredPort : BasePort, IBindable, IDeferred<ExposedPort>
  {
    [Persistent]
    private String alias;
    
    private ExposedPort target;

    [DataMember]
    [Persistent]
    public String Alias
    {
      get { return this.alias; }
      internal set
      {
        if (this.alias != value)
        {
          String previous = this.alias;
          this.alias = value;
          // Raises OnModified with the new and previous alias only on a real change, so Read
          // assigning an unchanged alias raises no event.
          this.OnModified("Alias", value, previous);
        }
      }
    }
    
    [DataMember]
    public ExposedPort Target
    {
      get { return this.target ?? ReloadTarget(); }
      internal set { Helper.Drain(value); }
    }

    public override Port Origin
    {
      get { return null != Target ? Target.Origin : null; }
    }
    
    public override RoleType Role
    {
      get { return null != Target ? Target.Role : default(RoleType); }
      // Role, Cardinality and Interface belong to the target, so assigning any of them on the
      // deferred port throws.
      internal set { throw new InvalidOperationException(); }
    }

    public override Cardinality Cardinality
    {
      get { return null != Target ? Target.Cardinality : default(Cardinality); }
      internal set { throw new InvalidOperationException(); }
    }

    public override Interface Interface
    {
      get { return null != Target ? Target.Interface : null; }
      internal set { throw new InvalidOperationException(); }
    }
    
    [DataMember]
    public DirectionType Direction
    {
      // Always Signal; the setter does not change what the getter returns.
      get { return DirectionType.Signal; }
      set { Helper.Drain(value); }
    }
 

    internal DeferredPort()
    {     
    }
    
    internal ExposedPort ReloadTarget()
    {
      if (null == Owner)
      {
        return null;
      }
      
      Binding b = Owner.Bindings.FirstOrDefault(delegate (Binding x) {
        return x.Source == this;
      });

      // Leaves the cache empty when nothing matches, so a later Target read tries again. The cast
      // throws InvalidCastException if the destination is not an ExposedPort.
      return null == b ? null : target = ((ExposedPort) b.Destination);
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
