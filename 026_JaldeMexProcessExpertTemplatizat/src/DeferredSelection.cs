/*
 * Element that defers to a Selection reached through the first Binding in Owner.Bindings whose
 * Source is this element, and caches it once found. Origin is taken from that Selection and
 * Direction is fixed to Signal. ToExposed wraps this element in a new Selection, and Alias is the
 * only field persisted beyond the base ones.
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
  public sealed class DeferredSelection : Element, IBindable, IDeferred<Selection>
  {
    [Persistent]
    private String alias;
    
    private Selection target;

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
          this.OnModified("Alias", value, previous);
        }
      }
    }
    
    [DataMember]
    public DirectionType Direction
    {
      get { return DirectionType.Signal; }
      set { Helper.Drain(value); }
    }
    
    [DataMember]
    public Selection Target
    {
      // With no owner or no matching binding this returns null and caches nothing, so the lookup
      // runs again on the next read.
      get { return this.target ?? ReloadTarget(); }
      internal set { Helper.Drain(value); }
    }

    public Selection Origin
    {
      get { return null != Target ? Target.Origin : null; }
    }

    internal DeferredSelection()
    {     
    }

    internal Selection ReloadTarget()
    {
      if (null == Owner)
      {
        return null;
      }

      Binding b = Owner.Bindings.FirstOrDefault(delegate(Binding x) {
        return x.Source == this;
      });

      // The cast throws InvalidCastException if the bound destination is not a Selection.
      return null == b ? null : target = ((Selection) b.Destination);
    }

    public Selection ToExposed()
    {
      // Each call builds a new Selection whose Target is this element; no instance is reused.
      return new Selection { Target = this };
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
