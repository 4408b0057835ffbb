/*
 * Marks a class as a composition export of IExtensionProvider and attaches its constructor and
 * property values as metadata, which importers read through IMetaExtension, as
 * UiExtensionsRepository does with its lazy imports. Name, Stage and FrameContentType can be given
 * only through a constructor, while OwnerType, Context and Participant can also be set as named
 * attribute arguments.
 */
using System;
using System.ComponentModel.Composition;


// ReSharper disable once CheckNamespace
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
   /// <summary>
   /// Allows one per class and is not inherited, so a derived class must carry its own attribute to
   /// be exported.
   /// </summary>
   [MetadataAttribute]
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
   public sealed class ClientExtensionProviderAttribute : ExportAttribute, IMetaExtension
   {
      public ClientExtensionProviderAttribute(string name, string stage, Type frameContentType)
         : base(typeof(IExtensionProvider))
      {
         this.Name = name;
         this.Stage = stage;
         this.FrameContentType = frameContentType;
      }

      public ClientExtensionProviderAttribute(string name, string stage, Type frameContentType, string participant)
         : base(typeof(IExtensionProvider))
      {
         this.Name = name;
         this.Stage = stage;
         this.FrameContentType = frameContentType;
         this.Participant = participant;
      }

      /// <summary>
      /// Chains to the four-argument overload, so only Context is set here.
      /// </summary>
      public ClientExtensionProviderAttribute(string name, string stage, Type frameContentType, string participant, string context)
         : this(name, stage, frameContentType, participant)
      {
         this.Context = context;
      }

      public string Name { get; private set; }

      public string Stage { get; private set; }

      public Type OwnerType { get; set; }

      public Type FrameContentType { get; private set; }

      public string Context { get; set; }

      public string Participant { get; set; }
   }
}
