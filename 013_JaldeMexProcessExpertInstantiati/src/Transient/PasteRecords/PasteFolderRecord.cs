/*
 * Takes a snapshot of a folder's identifier, alias, description, area and parameters so it can be
 * serialized and applied to another folder. `SetValues` copies these onto a target folder and
 * falls back to the parent's area when none is stored. `Read` and `Write` each run attributes
 * first, then contents, and call virtual hooks so subclasses can add properties before the
 * parameter list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords
{
    public class PasteFolderRecord : IExternalizable
    {
        public string Identifier { get; private set; }
        public string Alias { get; private set; }
        public string Description { get; private set; }
        public string Area { get; private set; }
        public List<PasteFolderParameterRecord> Parameters { get; private set; }

        public PasteFolderRecord(Folder folder)
        {
            this.Identifier = folder.Identifier;
            this.Alias = folder.Alias;
            this.Description = folder.Description;
            this.Area = folder.Area;
            // The parameters are copied into a new list when the record is built, so later changes
            // to the folder's parameters do not affect it.
            this.Parameters = folder.Parameters.Select(parameter => new PasteFolderParameterRecord(parameter)).ToList();
        }

        /// <summary>
        /// The stored `Identifier` is not applied to the target folder; only alias, description,
        /// area and parameters are.
        /// </summary>
        protected virtual void SetValues(Folder parent, Folder folder)
        {
            folder.Alias = this.Alias;
            folder.Description = this.Description;
            // A null, empty or whitespace area inherits the parent folder's area.
            folder.Area = String.IsNullOrWhiteSpace(this.Area)? parent.Area: this.Area;
            foreach (var folderParameter in this.Parameters)
            {
                folderParameter.SetValues(folder);
            }
        }

        public virtual void Read(IReader reader)
        {
            ReadAttributes(reader);
            ReadContents(reader);
        }

        public void ReadAttributes(IReader reader)
        {
            this.Identifier = reader.Read<string>("Identifier", Constants.ValueMode.M);
            this.Alias = reader.Read<string>("Alias", Constants.ValueMode.M);
            this.Description = reader.Read<string>("Description", Constants.ValueMode.M);
            this.Area = reader.Read<string>("Area", Constants.ValueMode.M);
        }

        public void ReadContents(IReader reader)
        {
            ReadAdditionalProperties(reader);
            // A missing Parameters element yields an empty list, so `SetValues` can loop without a
            // null check.
            this.Parameters = reader.Read<List<PasteFolderParameterRecord>>("Parameters") ?? new List<PasteFolderParameterRecord>();
        }

        public virtual void Write(IWriter writer)
        {
            WriteAttributes(writer);
            WriteContents(writer);
        }

        public void WriteAttributes(IWriter writer)
        {
            writer.Write("Identifier", this.Identifier, Constants.ValueMode.M);
            writer.Write("Alias", this.Alias, Constants.ValueMode.M);
            writer.Write("Description", this.Description, Constants.ValueMode.M);
            writer.Write("Area", this.Area, Constants.ValueMode.M);
        }

        public void WriteContents(IWriter writer)
        {
            WriteAdditionalProperties(writer);
            writer.Write("Parameters", this.Parameters);
        }

        /// <summary>
        /// The hooks run before Parameters in both `ReadContents` and `WriteContents`, so subclass
        /// data keeps the same position on read and write.
        /// </summary>
        protected virtual void ReadAdditionalProperties(IReader reader) { }
        protected virtual void WriteAdditionalProperties(IWriter writer) { }
    }
}
