/*
 * Holds a cluster service's record for project import, built from a VjcService and stored through
 * the writer and reader pair. The constructor copies both ports, Write and Read persist them after
 * the base fields, and subclasses supply Import, where UpdatePesId can re-key the service.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region usings

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Vjc.Repository;

    #endregion

    public abstract class VjcServiceRecord : PeServiceRecord
    {
        #region Constructor

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected VjcServiceRecord(VjcService vjcService)
            : base(vjcService)
        {
            // The ports come from the service once. Afterwards only Read can change them, since
            // their setters are private.
            Port = vjcService.Port;
            LegacyPort = vjcService.LegacyPort;
        }

        #endregion

        #region Import Methods

        public abstract void Import(Cluster cluster, VjcProjectImportReference importProjectReference);

        #endregion

        #region Properties

        public Cluster Parent { get; set; }

        public int Port { get; private set; }

        public int LegacyPort { get; private set; }

        #endregion

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // These keys must match the ones Read uses.
            writer.Write("Port", Port);
            writer.Write("LegacyPort", LegacyPort);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            Port = reader.Read<int>("Port");
            LegacyPort = reader.Read<int>("LegacyPort");
        }

        /// <summary>
        /// Create NodeItem for serviceRecord in ProjectImportHierarchy
        /// </summary>
        public override NodeItem CreateImportHierarchy()
        {
            var nodeItem = new NodeItem(this);
            // The node can't be selected, and its type id is that of VjcService rather than this
            // record type.
            nodeItem.IsSelectionEnable = false;
            nodeItem.TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcService));
            return nodeItem;
        }

        protected void UpdatePesId(VjcService service, VjcProjectImportReference importProjectReference)
        {
            // The key pairs the service's parent cluster identifier with this record's Identifier.
            var key = new Dictionary<string, string>
                          { { "CLUSTER", service.Parent.Identifier }, { "NAME", Identifier } };

            var newId = importProjectReference.UpdatePesId(service.TableName, service.Key, key);
            // The id returned above is passed on so the network address table gets the same new
            // id.
            importProjectReference.UpdatePesIdForNetworkAddressTable(service, importProjectReference, newId);
        }
    }
}
