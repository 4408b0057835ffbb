/*
 * Abstract template that owns one private GlobalContent and a list of shared
 * GlobalContentReference links, and keeps the private content's Identifier and Version in step
 * with its own. Write stores both as fragments keyed by formatted content signatures. Read reopens
 * them, lets an "Override" setting redirect a shared signature, and gives the private content its
 * own clone when another stored Facet already points at it. Which Interface templates are accepted
 * depends on the facet's TemplateType.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
using JaldeMex.ProcessExpert.Repository;
using Index = JaldeMex.ProcessExpert.Data.Attribute.PersistibleAttribute;
using NLog;

namespace JaldeMex.ProcessExpert.Templatization
{
  [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public abstract class Facet : Template
  {
    [Persistent]
    [DataMember(Name = "PrivateContent")]
    private Reference<GlobalContent> privateContent;
    [Persistent]
    [DataMember(Name = "SharedContents")]
    private References<GlobalContentReference> sharedContents;

    /// <summary>
    /// Settings key whose value is read as a dictionary mapping a stored signature to a replacement
    /// signature.
    /// </summary>
    internal const string OverrideOption = "Override";

    [Persistent]
    public GlobalContent PrivateContent
    {
      get { return this.privateContent; }
      set
      {
        if (this.privateContent != value)
        {
          GlobalContent previous = this.privateContent;
          this.privateContent = value;
          this.OnModified("PrivateContent", value, previous);
        }
      }
    }

    [Persistent]
    public IList<GlobalContentReference> SharedContents
    {
      get { return this.sharedContents; }
      internal set
      {
        if (this.sharedContents != value)
        {
          IList<GlobalContentReference> previous = this.sharedContents;
          // The incoming list is wrapped in a References collection tied to this facet under the
          // "SharedContents" name, while OnModified receives the unwrapped list.
          this.sharedContents = new References<GlobalContentReference>(value, this, "SharedContents");
          this.OnModified("SharedContents", value, previous);
        }
      }
    }

    public override string Identifier
    {
      internal set
      {
        // Copied onto the private content only when it differs, and before the base value changes;
        // with no private content only the facet's own identifier is set.
        if (null != PrivateContent && PrivateContent.Identifier != value)
        {
          PrivateContent.Identifier = value;
        }

        base.Identifier = value;
      }
    }

    public override Version Version
    {
      internal set
      {
        // The content holds its version as a formatted string, so both the comparison and the
        // assignment go through Value.Format.
        if (null != PrivateContent && PrivateContent.Version != Value.Format(value))
        {
          PrivateContent.Version = Value.Format(value);
        }

        base.Version = value;
      }
    }

    protected internal Facet()
    {
      this.SharedContents = new List<GlobalContentReference>();
    }

    public override void Delete()
    {
      if (PrivateContent != null)
      {
        // The private content is deleted through the domain root, while shared contents are only
        // evicted as references; the base deletion runs last.
        DomainRoot.DeleteGlobalContent(PrivateContent);
      }

      SharedContents.ForEach(delegate(GlobalContentReference member) { member.Evict(); });
      base.Delete();
    }

    public T CreateConstituent<T>(string identifier, string type) where T : Constituent
    {
      return CreateConstituent<T>(identifier, type, false);
    }

    public T CreateConstituent<T>(string identifier, string type, bool exclude) where T : Constituent
    {
      return CreateConstituent<T>(identifier, type, null, exclude);
    }

    public T CreateConstituent<T>(string identifier, string type, string version, bool exclude) where T : Constituent
    {
      T child = CreateElement<T>(identifier);
      child.Type = type;
      child.Version = version;
      child.IsExcluded = exclude;
      return child;
    }

    protected override bool IsSupportedBaseTemplate(BaseTemplate sender)
    {
      // Rejects any sender that the base rejects or that is not an Interface, before checking the
      // interface type.
      var support = base.IsSupportedBaseTemplate(sender);
      Interface child = sender as Interface;

      if (!support || null == child)
      {
        return false;
      }

      return IsSupportedInterface(child);
    }

    protected bool IsSupportedInterface(Interface sender)
    {
      // Application facets accept None or Extension interfaces, Topological ones accept Setting,
      // Extension or Logic, and any other template type accepts every interface.
      switch (this.Type)
      {
        case TemplateType.Application:
          return sender.Type == InterfaceType.None || sender.Type == InterfaceType.Extension;
        case TemplateType.Topological:
          return sender.Type == InterfaceType.Setting || sender.Type == InterfaceType.Extension ||
          sender.Type == InterfaceType.Logic;
        default:
          return true;
      }
    }

    protected virtual bool CanDeleteConstituent(Constituent constituent)
    {
      return true;
    }

    protected override Block GenerateInclude(Interface template, RoleType role, Entity Aggregate = null)
    {
      // Aggregate is not used; the include is built from the interface with true and a null third
      // argument.
      return template.ToInclude(role, true, null);
    }
    
    public override void Write(IWriter writer)
    {
      base.Write(writer);
      WritePrivateContent(writer);
      
      if(null != SharedContents)
      {
      	// Both lists are projected from the same SharedContents sequence, so the n-th signature
      	// belongs to the n-th content.
      	writer.WriteFragmentCollection("SharedContents", SharedContents.Select(delegate(GlobalContentReference s) { return Value.Format(s.Content.Signature); }).ToList(), SharedContents.Select(delegate(GlobalContentReference s) { return s.Content; }).ToList());
      }
    }

    public override void Read(IReader reader)
    {
      base.Read(reader);
      ReadPrivateContent(reader);
      // Each shared fragment is opened by its signature, or by the replacement Overriden finds,
      // and wrapped in a new reference owned by this facet. Locations are updated only after the
      // whole list is assigned.
      SharedContents = reader.ReadFragmentCollection<GlobalContent>("SharedContents").Select(delegate(IFragment<GlobalContent> f) { return f.Open("Signature = ?", Overriden(reader, f.Signature)); }).Select(delegate(GlobalContent c) { return new GlobalContentReference(this, c); }).ToList();

      foreach (GlobalContentReference link in SharedContents)
      {
        Helper.UpdateLocation(link.Content);
      }
    }
    
    private static Guid Overriden(ISetting settings, string signature)
    {
      // If the dictionary maps signature S1 to S2, a fragment stored as S1 is opened by S2. With
      // no dictionary or no matching key, the stored signature is used as is, and Guid.Parse
      // throws FormatException if the chosen string is not a GUID.
      IDictionary<string, string> entry = settings.GetValue<IDictionary<string, string>>(OverrideOption);
      string value;

      if (null == entry || !entry.TryGetValue(signature, out value))
      {
        value = signature;
      }
      
      return Guid.Parse(value);
    }

    protected virtual void WritePrivateContent(IWriter writer)
    {
      if (null != PrivateContent)
      {
        writer.WriteFragment("PrivateContent", Value.Format(PrivateContent.Signature), PrivateContent);
      }
    }

    protected virtual void ReadPrivateContent(IReader reader)
    {
      IFragment<GlobalContent> f = reader.ReadFragment<GlobalContent>("PrivateContent");

      // A missing fragment leaves PrivateContent as it was.
      if (f != null)
      {
        GlobalContent value = f.Open("Signature = ?", Guid.Parse(f.Signature));
        value.Identifier = Identifier;
        value.Version = Value.Format(Version);

        // If any stored Facet already references this content, this facet gets a clone added to
        // the same parent, so the two facets do not share one private content.
        if (SvcExecutionContext.Current.DataProvider.Any<Facet>("PrivateContent = ?", value))
        {
          PrivateContent = (GlobalContent) value.Clone();
          value.Parent.Add(PrivateContent);
        }
        else
        {
          PrivateContent = value;
        }
        
        Helper.UpdateLocation(PrivateContent);
      }
    }
    
  }

}
