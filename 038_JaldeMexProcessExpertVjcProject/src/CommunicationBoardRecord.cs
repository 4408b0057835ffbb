/*
 * Mirrors an I/O server's communication board, with its address, protocol type and ports, as a
 * persistable record. GetImportData turns it into a board node with one non-selectable child per
 * port for the import tree. Import creates the board on the destination I/O server when no board
 * with the same Identifier exists, then imports each port into it. Parent is copied from the board
 * but is neither written nor read.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// CommunicationBoardRecord
    /// </summary>
    public class CommunicationBoardRecord : ProjectItemRecord
    {
        public IoServer Parent { get; set; }

        public string ProtocolType { get; set; }

        public int Address { get; set; }

        public IList<CommunicationPortRecord> CommunicationPorts { get; private set; }

        public CommunicationBoardRecord(CommunicationBoard communicationBoard)
            : base(communicationBoard)
        {
            Address = communicationBoard.Address;
            ProtocolType = communicationBoard.ProtocolType;
            Parent = communicationBoard.Parent;
            CommunicationPorts = (from s in communicationBoard.CommunicationPorts select new CommunicationPortRecord(s)).ToList();
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("ProtocolType", ProtocolType);
            writer.Write("Address", Address);
            // CommunicationPorts is not given an empty-list fallback on Read, so it is null when
            // the entry is missing and the loops below would fail.
            writer.Write("CommunicationPorts", CommunicationPorts);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            ProtocolType = reader.Read<string>("ProtocolType");
            Address = reader.Read<int>("Address");
            CommunicationPorts = reader.Read<IList<CommunicationPortRecord>>("CommunicationPorts");
        }

        /// <summary>
        /// tempNodeItem only ever aliases serverNode inside the loop; each port node is added
        /// directly under the board node and carries no children of its own.
        /// </summary>
        internal NodeItem GetImportData()
        {
            NodeItem serverNode, tempNodeItem;

            tempNodeItem = new NodeItem(this);
            tempNodeItem.IsSelectionVisible = false;
            tempNodeItem.TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationBoard));
            serverNode = tempNodeItem;
            foreach (CommunicationPortRecord c in CommunicationPorts)
            {
                NodeItem portNode;
                tempNodeItem = serverNode;

                portNode = new NodeItem(c);
                portNode.IsSelectionVisible = false;
                portNode.TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationPort));
                tempNodeItem.AddChild(portNode);
            }
            return serverNode;
        }

        internal void Import(IoServer ioServer, VjcProjectImportReference importProjectReference)
        {
            var boardToUpdate = (ioServer.CommunicationBoards.FirstOrDefault(s => s.Identifier == this.Identifier));
            // An existing board is reused as is: its description, protocol type and address are
            // not overwritten, and its PES id is not updated. Ports are imported in both cases.
            if (boardToUpdate == null)
            {
                boardToUpdate = (CommunicationBoard)ioServer.CreateBoard(typeof(CommunicationBoard));
                boardToUpdate.Identifier = this.Identifier;
                boardToUpdate.Description = this.Description;
                boardToUpdate.ProtocolType = this.ProtocolType;
                boardToUpdate.Address = this.Address;
                // The board's id options carry the owning server's identifier and the board's own
                // name.
                var optionsForPesIdTemp = new Dictionary<string, string>() { { "SERVER", ioServer.Identifier }, { "NAME", this.Identifier } };
                importProjectReference.UpdatePesId(boardToUpdate.TableName, boardToUpdate.Key, optionsForPesIdTemp);
            }
            foreach (var c in CommunicationPorts)
            {
                c.Import(boardToUpdate, importProjectReference);             
            }
        }
    }
}
