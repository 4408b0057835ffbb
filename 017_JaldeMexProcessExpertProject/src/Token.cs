/*
 * Describes one persistable token entity: its type, text value, position index, start index, an
 * end value held as a string, and two condition values. Each setter stores a new value only when
 * it differs under != and then calls the inherited OnModified with the property name, the new
 * value and the old one. Write and Read copy all seven values to and from storage after the base
 * entity's own state. Because Read assigns through the setters, loading also raises change
 * notifications for fields that differ.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    [Persistible, DataContract(Namespace= "JaldeMex.ProcessExpert.Project")]
    public class Token : Data.Entity
    {
        [Persistent] private TokenType tokenType;
        [DataMember]
        [Persistent]
        public TokenType TokenType
        {
            get
            {
                return this.tokenType;
            }
            set
            {
                // Only a value that differs under != is stored and reported; reassigning the same
                // TokenType raises nothing.
                if (this.tokenType != value)
                {
                    var previousValue = this.tokenType;
                    this.tokenType = value;
                    this.OnModified("TokenType", value, previousValue);
                }
            }
        }
        [Persistent] private string _tokenValue;
        [DataMember]
        [Persistent]
        public string TokenValue
        {
            get
            {
                return this._tokenValue;
            }
            set
            {
                if (this._tokenValue!=value)
                {
                    var oldValue = this._tokenValue;
                    this._tokenValue = value;
                    this.OnModified("TokenValue", value, oldValue);
                }
            }
        }
        [Persistent] private int tokenIndex;
        [DataMember]
        [Persistent]
        public int TokenIndex
        {
            get
            {
                return this.tokenIndex;
            }
            set
            {
                // For example, changing TokenIndex from 2 to 3 calls OnModified("TokenIndex", 3,
                // 2), and setting 3 again does nothing.
                if (this.tokenIndex != value)
                {
                    var previousValue = this.tokenIndex;
                    this.tokenIndex = value;
                    this.OnModified("TokenIndex", value, previousValue);
                }
            }
        }

        [Persistent] private int _startIndex;
        [Persistent]
        [DataMember]
        public int StartIndex
        {
            get
            {
                return this._startIndex;
            }
            set
            {
                // StartIndex follows the same rule: moving from 0 to 5 reports
                // OnModified("StartIndex", 5, 0).
                if (this._startIndex != value)
                {
                    var oldValue = this._startIndex;
                    this._startIndex = value;
                    this.OnModified("StartIndex", value,oldValue);
                }
            }
        }
        /// <summary>
        /// EndIndex is a string, unlike the int StartIndex, so it is compared with string equality
        /// and persisted as text.
        /// </summary>
        [Persistent] private string _endIndex;
        [DataMember]
        [Persistent]
        public string EndIndex
        {
            get
            {
                return this._endIndex;
            }
            set
            {
                if (this._endIndex!=value)
                {
                    var oldValue = this._endIndex;
                    this._endIndex = value;
                    this.OnModified("EndIndex", value, oldValue);
                }
            }
        }
        [Persistent] private FirstCondition firstCondition;
        [Persistent]
        [DataMember]
        public FirstCondition FirstCondition
        {
            get
            {
                return this.firstCondition;
            }
            set
            {
                if (this.firstCondition != value)
                {
                    var previousValue = this.firstCondition;
                    this.firstCondition = value;
                    this.OnModified("FirstCondition", value, previousValue);
                }
            }
        }
        [Persistent] private SecondCondition secondCondition;
        [Persistent]
        [DataMember]
        public SecondCondition SecondCondition
        {
            get
            {
                return this.secondCondition;
            }
            set
            {
                if (this.secondCondition != value)
                {
                    var previousValue = this.secondCondition;
                    this.secondCondition = value;
                    this.OnModified("SecondCondition", value, previousValue);
                }
            }
        }

        // For persistence
        public override void Write(IWriter writer)
        {
            // The base entity's fields are written before the token's own, mirroring the order
            // used in Read.
            base.Write(writer);
            writer.Write("TokenType", this.TokenType);
            writer.Write("TokenValue", this.TokenValue);
            writer.Write("TokenIndex", this.TokenIndex);
            writer.Write("StartIndex", this.StartIndex);
            // EndIndex is stored under the key Length, and Read looks it up under that same key,
            // so renaming the key on only one side would stop the value from loading back.
            writer.Write("Length", this.EndIndex);
            writer.Write("FirstCondition", this.FirstCondition);
            writer.Write("SecondCondition", this.SecondCondition);
        }

        // For persistence
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Each key read here matches one written in Write, including Length for EndIndex.
            this.TokenType = reader.Read<TokenType>("TokenType");
            this.TokenValue = reader.Read<string>("TokenValue");
            this.TokenIndex = reader.Read<int>("TokenIndex");
            this.StartIndex = reader.Read<int>("StartIndex");
            this.EndIndex = reader.Read<string>("Length");
            // FirstCondition and SecondCondition are read with their own types as the generic
            // argument, matching the typed values Write passed to the writer.
            this.FirstCondition = reader.Read<FirstCondition>("FirstCondition");
            this.SecondCondition = reader.Read<SecondCondition>("SecondCondition");
        }
    }
}
