/*
 * Stores the number of folders per row as a persistent setting and lets the generic update
 * mechanism change it. A change raises OnModified only when the value differs.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    public class UserSettings : Entity, IFolderSettings, IUpdatable
    {
		[Persistent]
        private int folderPerRow;
		[Persistent]
		[DataMember]
		public int FolderPerRow {
			get
			{
				return folderPerRow;
			}

			set
			{
				if (folderPerRow != value)
				{
					var previousFolderPerRow = folderPerRow;
					folderPerRow = value;
					OnModified("FolderPerRow", value, previousFolderPerRow, keepDependents: true);
				}
			}
		}

        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
			reasonNotUpdate = string.Empty;
			return true;
		}

		public void Update(UpdateArgs args)
        {
			if (args.Expression == "FolderPerRow")
			{
				// NewValue is unboxed to int, so a value of any other type throws
				// InvalidCastException. Any other expression throws ArgumentException carrying the
				// expression.
				FolderPerRow = (int)args.NewValue;
			}
			else
			{
				throw new ArgumentException(args.Expression);
			}
        }
    }
}
