/*
 * Copies a folder parameter's identifier, description and value so they can be serialized and
 * later applied to the parameter returned by `CreateFolderParameter` on another folder.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords
{
    public class PasteFolderParameterRecord : IExternalizable
    {
        public string Identifier { get; private set; }
        public string Description { get; private set; }
        public string Value { get; private set; }

        public PasteFolderParameterRecord(FolderParameter folderParameter)
        {
            this.Identifier = folderParameter.Identifier;
            this.Description = folderParameter.Description;
            this.Value = folderParameter.Value;
        }

        public void SetValues(Folder folder)
        {
            // Each call applies the three stored values to whatever `CreateFolderParameter`
            // returns for this folder.
            var folderParameter = folder.CreateFolderParameter(false);
            folderParameter.Identifier = this.Identifier;
            folderParameter.Description = this.Description;
            folderParameter.Value = this.Value;
        }



        public void Read(IReader reader)
        {
            // Reads the same three names in the same order that `Write` uses, so a written record
            // reads back with identical values.
            this.Identifier = reader.Read<string>("Identifier", Constants.ValueMode.M);
            this.Description = reader.Read<string>("Description", Constants.ValueMode.M);
            this.Value = reader.Read<string>("Value", Constants.ValueMode.M);
        }

        public void Write(IWriter writer)
        {
            writer.Write("Identifier", this.Identifier, Constants.ValueMode.M);
            writer.Write("Description", this.Description, Constants.ValueMode.M);
            writer.Write("Value", this.Value, Constants.ValueMode.M);
        }
    }


}
