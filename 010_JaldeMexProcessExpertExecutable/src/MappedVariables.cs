using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Creates mappings for variable
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    [Persistible]
    public class MappedVariables : BaseEntity
    {
        /// <summary>
        /// Persisted references are indexed, so mappings can be looked up by parent, by block or by
        /// direction.
        /// </summary>
        [DataMember(Name = "Parent")]
        [Persistent(Indexed = true)]
        private Reference<PeerToPeerCommunicationMapping> parent;

        [DataMember(Name = "ClientScannerBlock")]
        [Persistent(Indexed = true)]
        private Reference<ClientIoScannerBlock> clientScannerBlock;

        /// <summary>
        /// Offset is a double, not an integer.
        /// </summary>
        [Persistent]
        private double offset;

        [Persistent]
        private string name;

        [Persistent]
        private string size;

        [Persistent(Indexed = true)]
        private VariableUsage scannerDirection;

        [Persistent]
        private string varType;

        [Persistent]
        private string typeSignature;

        /// <summary>
        /// Not persisted. After a reload it is zero, and the getter then falls back to a default.
        /// </summary>
        private int alignment;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappedVariables"/> class.
        /// </summary>
        /// <param name="parent">The owning peer to peer mapping.</param>
        /// <param name="scannerBlock">The client scanner block.</param>
        /// <param name="index">The position in the mapping holder.</param>
        public MappedVariables(PeerToPeerCommunicationMapping parent, ClientIoScannerBlock scannerBlock, int index)
        {
            // The block must already belong to the parent; otherwise the constructor throws before
            // anything is locked or changed.
            if (!parent.IoScannerItems.Contains(scannerBlock))
            {
                throw new ServerException("Variable information not created");
            }

            // The parent is locked before anything is changed. The mapping is then inserted at the
            // given index in MappingHolder, and order there sets adjacency.
            parent.LockForModification(Utils.GetIdentifier(this));
            ClientScannerBlock = scannerBlock;
            Parent = parent;
            parent.MappingHolder.Insert(index, this);
            // Only this constructor sets IsCurrentlyCreated. It is not persisted, so loaded
            // instances read false.
            IsCurrentlyCreated = true;
            // Adding a mapping marks the owning executable as out of date.
            parent.SetExecutableOutOfDate();
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>Gets or sets the value of Parent.</value>
        [Persistent(Indexed = true)]
        public PeerToPeerCommunicationMapping Parent
        {
            get
            {
                return parent;
            }

            private set
            {
                if (parent != value)
                {
                    PeerToPeerCommunicationMapping current = parent;
                    parent = value;
                    OnModified("Parent", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the client scanner block information.
        /// </summary>
        /// <value>Gets or sets the value of ClientScannerBlock.</value>
        [Persistent(Indexed = true)]
        public ClientIoScannerBlock ClientScannerBlock
        {
            get
            {
                return clientScannerBlock;
            }

            private set
            {
                if (clientScannerBlock != value)
                {
                    ClientIoScannerBlock current = clientScannerBlock;
                    clientScannerBlock = value;
                    OnModified("ClientScannerBlock", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets the position offset.
        /// </summary>
        /// <value>Gets or sets the value of Offset.</value>
        [DataMember]
        [Persistent]
        public double Offset
        {
            get
            {
                return offset;
            }

            set
            {
                if (offset != value)
                {
                    double current = offset;
                    offset = value;
                    OnModified("Offset", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets System Name.
        /// </summary>
        /// <value>Gets or sets the value of Name.</value>
        [DataMember]
        [Persistent]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (name != value)
                {
                    string current = name;
                    name = value;
                    OnModified("Name", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets variable size.
        /// </summary>
        /// <value>Gets or sets the value of Size.</value>
        [DataMember]
        [Persistent]
        public string Size
        {
            get
            {
                return size;
            }

            set
            {
                if (size != value)
                {
                    string current = size;
                    size = value;
                    OnModified("Size", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets variable scanner direction.
        /// </summary>
        /// <value>Gets or sets the value of Direction.</value>
        [DataMember]
        [Persistent(Indexed = true)]
        public VariableUsage VariableUsage
        {
            get
            {
                return scannerDirection;
            }

            set
            {
                if (scannerDirection != value)
                {
                    VariableUsage current = scannerDirection;
                    scannerDirection = value;
                    OnModified("VariableUsage", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets variable varType.
        /// </summary>
        /// <value>Gets or sets the value of VarType.</value>
        [DataMember]
        [Persistent]
        public string VarType
        {
            get
            {
                return varType;
            }

            set
            {
                if (varType != value)
                {
                    string current = varType;
                    varType = value;
                    OnModified("VarType", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets variable TypeName.
        /// </summary>
        /// <value>Gets or sets the value of TypeSignature.</value>
        [DataMember]
        [Persistent]
        public string TypeSignature
        {
            get
            {
                return typeSignature;
            }

            set
            {
                if (typeSignature != value)
                {
                    string current = typeSignature;
                    typeSignature = value;
                    OnModified("TypeSignature", value, current);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is currently created.
        /// </summary>
        /// <value>Gets or sets a value indicating whether this instance is currently created.</value>
        public bool IsCurrentlyCreated { get; set; }

        /// <summary>
        /// Gets or sets the variable alignment.
        /// </summary>
        /// <value>Gets or sets the value of Alignment.</value>
        public int Alignment
        {
            get
            {
                if (alignment == 0)
                {
                    // With no explicit value, a VarType containing BOOL in any case gives 3 and
                    // any other gives 1. For example "Bool" gives 3 and "INT" gives 1. A null
                    // VarType throws here.
                    return VarType.ToUpper(CultureInfo.InvariantCulture).Contains("BOOL") ? 3 : 1;
                }

                return alignment;
            }

            set
            {
                alignment = value;
            }
        }

        /// <summary>
        /// Gets the previous or next adjacent mapping to current mapping
        /// </summary>
        /// <param name="isNext">If true the next mapping else the previous mapping to current mapping.</param>
        /// <returns>The mapping</returns>
        public MappedVariables GetAdjacentMapping(bool isNext)
        {
            // Neighbours are taken only among mappings in the same block with the same direction,
            // in MappingHolder order.
            IEnumerable<MappedVariables> scannerMapping = Parent.MappingHolder.VariableMappings
                                    .Where(p => p.ClientScannerBlock == ClientScannerBlock && p.VariableUsage == VariableUsage);

            IList<MappedVariables> scannerMap = scannerMapping as IList<MappedVariables> ?? scannerMapping.ToList();
            int current = scannerMap.IndexOf(this);

            // When this mapping is not in the list, current is -1. isNext then returns the first
            // element, and the previous direction returns null.
            if ((isNext && current < scannerMap.Count - 1) || (!isNext && current > 0))
            {
                return scannerMap.ElementAt(isNext ? ++current : --current);
            }

            return null;
        }

        /// <summary>
        /// Remove Mapped Variable from configuration.
        /// </summary>
        public override void Evict()
        {
            // The parent is locked before this mapping is locked for deletion. References are then
            // cleared and it is removed from the holder before the parent pointer goes null, since
            // those steps use Parent.
            Parent.LockForModification(Utils.GetIdentifier(this));
            this.LockForDeletion(Utils.GetIdentifier(this), true);
            ClientScannerBlock = null;
            Parent.MappingHolder.Remove(this);
            Parent.SetExecutableOutOfDate();
            Parent = null;
            base.Evict();
        }
    }
}
