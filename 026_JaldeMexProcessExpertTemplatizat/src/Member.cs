/*
 * Abstract base for entities that belong to an Element and optionally to a Complex, and that carry
 * an identifier and a hidden flag. Each setter raises OnModified with the new and previous value
 * only when the value changes. Write and Read handle only the identifier and the hidden flag;
 * Owner and Complex are not written by these methods.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
  [Persistible(Global = true)]
  public abstract class Member : Entity, IMember
  {
    [DataMember(Name = "Owner")]
    [Persistent]
    private Reference<Element> owner;
    [Persistent]
    [DataMember(Name = "Complex")]
    private Reference<Complex> complex;
    [Persistent]
    private string identifier;
    [Persistent]
    private Boolean hidden;

    [Persistent]
    public virtual Element Owner
    {
      get { return this.owner; }
      internal set
      {
        if (this.owner != value)
        {
          Element previous = this.owner;
          this.owner = value;
          this.OnModified("Owner", value, previous);
        }
      }
    }

    [Persistent]
    public Complex Complex
    {
      get { return this.complex; }
      internal set
      {
        if (this.complex != value)
        {
          Complex previous = this.complex;
          this.complex = value;
          this.OnModified("Complex", value, previous);
        }
      }
    }

    [DataMember]
    [Persistent]
    public virtual string Identifier
    {
      get { return this.identifier; }
      internal set
      {
        if (this.identifier != value)
        {
          String previous = this.identifier;
          this.identifier = value;
          this.OnModified("Identifier", value, previous);
        }
      }
    }

    [Persistent]
    [DataMember]
    public Boolean IsHidden
    {
      get { return this.hidden; }
      set
      {
        if (this.hidden != value)
        {
          Boolean previous = this.hidden;
          this.hidden = value;
          this.OnModified("IsHidden", value, previous);
        }
      }
    }

    protected internal Member()
    {
    }

    public virtual void Delete()
    {
      // Deletion at this level is only eviction.
      Evict();
    }
    
    /// <summary>
    /// Empty hook: at this level rebinding to a target does nothing, so calling it on any member is
    /// harmless.
    /// </summary>
    internal virtual void Rebind(object target)
    {

    }

    public override void Write(IWriter writer)
    {
      base.Write(writer);
      writer.Write("Identifier", this.Identifier);
      // The flag is stored under "Hidden" rather than the property name, and Read looks up the
      // same key.
      writer.Write("Hidden", IsHidden);
    }

    public override void Read(IReader reader)
    {
      base.Read(reader);
      Identifier = reader.Read<string>("Identifier");
      IsHidden = reader.Read<Boolean>("Hidden");
    }

  }  
}
