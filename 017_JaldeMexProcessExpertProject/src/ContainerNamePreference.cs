/*
 * Holds one persistable preference entry: an identifier, a description, a selection flag, an
 * ordered list of Token entities, a saved expression string and a flag for whether that expression
 * is enabled. Each property setter stores a new value only when it differs from the current one.
 * It then reports the change through the inherited OnModified with the property name, the new
 * value and the previous value. Write and Read move the same six values through the writer and
 * reader under matching keys, after the base entity handles its own state first.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Project
{
    [Persistible, DataContract(Namespace= "JaldeMex.ProcessExpert.Project")]
    public class ContainerNamePreference : Data.Entity
    {
        [Persistent] private string _identifier;
        [DataMember]
        [Persistent]
        public string Identifier
        {
            get
            {
                return this._identifier;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises no change
                // notification; only a real change calls OnModified.
                if (this._identifier != value)
                {
                    var previousValue = this._identifier;
                    this._identifier = value;
                    this.OnModified("Identifier", value, previousValue);
                }
            }
        }
        [Persistent] private string _description;
        [DataMember]
        [Persistent]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                if (this._description != value)
                {
                    var previousValue = this._description;
                    this._description = value;
                    this.OnModified("Description", value, previousValue);
                }
            }
        }
        [Persistent] private bool isSelected;
        [DataMember]
        [Persistent]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // For example, setting true while already true does nothing, while going from
                // false to true calls OnModified("IsSelected", true, false).
                if (this.isSelected != value)
                {
                    var previousValue = this.isSelected;
                    this.isSelected = value;
                    this.OnModified("IsSelected", value, previousValue);
                }
            }
        }
        /// <summary>
        /// The list lives in this References&lt;Token&gt; field, and it is this field, not the
        /// property, that carries the DataMember name Tokens.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Tokens")]
        private References<Token> _tokens;
        [Persistent]
        public IList<Token> Tokens
        {
            get
            {
                return this._tokens;
            }
            set
            {
                // The check is by reference, so assigning another list with the same tokens still
                // counts as a change. The incoming list is then wrapped in a new References<Token>
                // bound to this entity under the name Tokens, while OnModified receives the
                // unwrapped list.
                if (!ReferenceEquals(this._tokens, value))
                {
                    var previousValue = this._tokens;
                    this._tokens = new References<Token>(value, this, "Tokens");
                    this.OnModified("Tokens", value, previousValue);
                }
            }
        }
        [Persistent] private string _savedExpression;
        [DataMember]
        [Persistent]
        public string SavedExpression
        {
            get
            {
                return _savedExpression;
            }
            set
            {
                if (_savedExpression != value)
                {
                    var oldValue = _savedExpression;
                    _savedExpression = value;
                    this.OnModified("SavedExpression", value, oldValue);
                }
            }
        }
        [Persistent] private bool _isExpressionEnabled; 
        [DataMember]
        [Persistent]
        public bool IsExpressionEnabled
        {
            get
            {
                return this._isExpressionEnabled;
            }
            set
            {
                if (this._isExpressionEnabled != value)
                {
                    var oldValue = this._isExpressionEnabled;
                    this._isExpressionEnabled = value;
                    this.OnModified("IsExpressionEnabled", value, oldValue);
                }
            }
        }
        #region Persistence : Write to Storage/ (Read from Storage)
        /// <summary>
        /// Write the current set of control expression settings to the persistance
        /// </summary>
        /// <param name="writer"></param>
        public override void Write(IWriter writer)
        {
            // The base entity writes its state first, and Read calls base.Read first too, so both
            // sides follow the same order.
            base.Write(writer);
            writer.Write("Identifier", this.Identifier);
            writer.Write("Description", this.Description);
            writer.Write("IsSelected", this.IsSelected);
            // Tokens goes through WriteCollectionByType, which Read matches with
            // ReadCollectionByType under the same key.
            writer.WriteCollectionByType("Tokens", this.Tokens);
            writer.Write("SavedExpression", this.SavedExpression);
            writer.Write("IsExpressionEnabled", this.IsExpressionEnabled);
        }
        /// <summary>
        /// Read the persisted control expression information
        /// </summary>
        /// <param name="reader"> Reader reference to read the settings </param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Values are assigned through the setters, so loading raises OnModified for each field
            // whose stored value differs from what was read.
            this.Identifier = reader.Read<string>("Identifier");
            this.Description = reader.Read<string>("Description");
            this.IsSelected = reader.Read<bool>("IsSelected");
            // If the reader returns no collection, an empty List<Token> is used, so a read does
            // not leave Tokens null.
            this.Tokens = reader.ReadCollectionByType<IList<Token>>("Tokens") ?? new List<Token>();
            this.SavedExpression = reader.Read<string>("SavedExpression");
            this.IsExpressionEnabled = reader.Read<bool>("IsExpressionEnabled");
        }
        #endregion
    }
}
