/*
 * Keeps the stored description of a templatized parameter: its canonical type, format, validation
 * text, lock flag, default value, category and allowed enumeration values. Each internal setter
 * calls OnModified with the new value and then the old one, and only when the value actually
 * changes, so assigning the same value again reports nothing. UpdateType, UpdateDefaultValue and
 * UpdateEnumerations keep DefaultValue in line with Type and Enumerations. Write and Read move the
 * same fields through named entries; Read keeps the category only as its identifier in
 * CategoryIdentifier and does not resolve Category.
 */
namespace JaldeMex.ProcessExpert.Templatization {

   using JaldeMex.ProcessExpert.Core;
   using System.Collections.Generic;
   using System.Linq;
   using System.Runtime.Serialization;

   using JaldeMex.ProcessExpert.Core.Enums;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.Data.Externalization;
   using StringComparer = System.StringComparer;
   using StringSplitOptions = System.StringSplitOptions;
   
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Persistible(Global = true)]
   public abstract class BaseParameter : Element, IParameter {

      #region Fields

      [Persistent]
      private CanonicalType type;

      [Persistent]
      private string format;

      [Persistent]
      private string validation;

      [Persistent]
      private bool isLocked;

      [Persistent]
      private string defaultValue;

      [DataMember(Name = "Category")]
      [Persistent]
      private Reference<Category> category;

      [Persistent]
      private IList<Enumeration> enumerations;

      /// <summary>
      /// Identifiers that IsImplicit treats as implicit. The match ignores case, so "$instanceid"
      /// counts as well.
      /// </summary>
      private static readonly string[] Implicits = { "$InstanceID", "$Description", "$Area" };

      #endregion

      #region Properties

      public abstract Parameter Origin { get; }

      [DataMember]
      [Persistent]
      public virtual CanonicalType Type {
         get { return this.type; }
         internal set {
            if (this.type != value) {
               var before = this.type;
               this.type = value;
               this.OnModified("Type", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public virtual string Format {
         get { return this.format; }
         internal set {
            if (this.format != value) {
               var before = this.format;
               this.format = value;
               this.OnModified("Format", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public virtual string Validation {
         get { return this.validation; }
         internal set {
            if (this.validation != value) {
               var before = this.validation;
               this.validation = value;
               this.OnModified("Validation", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public virtual bool IsLocked {
         get { return this.isLocked; }
         internal set {
            if (this.isLocked != value) {
               var before = this.isLocked;
               this.isLocked = value;
               this.OnModified("IsLocked", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public virtual string DefaultValue {
         get { return this.defaultValue; }
         set {
            if (this.defaultValue != value) {
               var before = this.defaultValue;
               this.defaultValue = value;
               this.OnModified("DefaultValue", value, before);
            }
         }
      }

      [Persistent]
      public Category Category {
         get { return (Category)this.category; }
         internal set {
            // The stored reference is cast to Category so it can be compared with the incoming
            // value, and the same cast supplies the old value passed to OnModified.
            if (this.category != (Category)value) {
               var before = (Category)this.category;
               this.category = (Category)value;
               this.OnModified("Category", value, before);
            }
         }
      }


      /// <summary>
      /// Set by Read to the category identifier as it was stored, because Read does not set
      /// Category itself.
      /// </summary>
      internal string CategoryIdentifier { get; set; }

      [DataMember]
      [Persistent]
      public virtual IList<Enumeration> Enumerations {
         get { return this.enumerations; }
         internal set {
            if (!ReferenceEquals(this.enumerations, value)) {
               var before = this.enumerations;
               this.enumerations = value;
               this.OnModified("Enumerations", value, before);
            }
         }
      }

      [DataMember]
      public bool IsImplicit {
         // Worked out from Identifier on every read and never stored, so renaming a parameter to
         // "$Area" makes it implicit at once.
         get { return Implicits.Contains(this.Identifier, StringComparer.OrdinalIgnoreCase); }
         // Hands the value to Helper.Drain and changes no state here; the getter's result depends
         // on Identifier alone.
         internal set { Helper.Drain(value); }
      }

      [DataMember]
      public virtual bool IsDeferred {
         get { return false; }
         internal set { Helper.Drain(value); }
      }

      [DataMember]
      public DirectionType Direction {
         // Always Output, whatever value is assigned.
         get { return DirectionType.Output; }
         set { Helper.Drain(value); }
      }

      #endregion

      #region Constructors

      protected internal BaseParameter() {
         this.Enumerations = new List<Enumeration>();
      }

      #endregion

      #region Methods

      /// <summary>
      /// Type is set first, so TryCast converts the current default to the new type rather than the
      /// old one.
      /// </summary>
      public void UpdateType(CanonicalType type) {
         this.Type = type;
         this.DefaultValue = Helper.TryCast(this.Type, this.DefaultValue);
         // Enumerations that were valid for the previous type are replaced by a new empty list.
         this.Enumerations = new List<Enumeration>();
      }

      public void UpdateDefaultValue(string defaultValue) {
         // The result of Cast is thrown away and the call only checks the value against Type. If
         // Cast throws, the assignment below never runs and the old default stays.
         Helper.Cast(this.Type, defaultValue);
         this.DefaultValue = defaultValue;
      }

      public void UpdateEnumerations(IList<Enumeration> enumerations) {
         this.Enumerations = enumerations;
         // Keeps the default if it matches a formatted enumeration value, otherwise uses the first
         // value, otherwise an empty string. With values formatting as "A" and "B", a default of
         // "B" stays, "C" becomes "A", and an empty list gives "".
         this.DefaultValue = this.Enumerations.Any(e => e.Value.Format() == this.DefaultValue)
            ? this.DefaultValue
            : this.Enumerations.Count > 0
               ? this.Enumerations.First().Value.Format()
               : string.Empty;
      }

      public ExposedParameter ToExposed() {
         return new ExposedParameter { Target = this };
      }

      public override void Write(IWriter writer) {
         base.Write(writer);
         writer.Write("Type", this.Type);
         writer.Write("Format", this.Format);
         writer.Write("Validation", this.Validation);
         writer.Write("Locked", this.IsLocked);
         writer.Write("DefaultValue", this.DefaultValue);
         // Only the identifier is written, which is what Read puts into CategoryIdentifier.
         writer.Write("Category", this.Category.Identifier);
         // Enumerations are joined with ',' and Read splits them on ','. A null list is written as
         // null.
         writer.Write("Enumerations", this.Enumerations != null ? string.Join(",", this.Enumerations.Select(e => e.ToString())) : null);
      }

      public override void Read(IReader reader) {
         base.Read(reader);
         this.Type = reader.Read<CanonicalType>("Type");
         this.Format = reader.Read<string>("Format");
         this.Validation = reader.Read<string>("Validation");
         this.IsLocked = reader.Read<bool>("Locked");
         this.DefaultValue = reader.Read<string>("DefaultValue");
         this.CategoryIdentifier = reader.Read<string>("Category");
         // Empty pieces are dropped and each remaining piece goes to Enumeration.Parse. A missing
         // entry reads as an empty string and so gives an empty list.
         this.Enumerations = reader.Read("Enumerations", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Core.Enumeration.Parse).ToList();
      }
      #endregion
   }
}
