/*
 * A concrete I/O scanner block that mirrors the parameters of a TopologyElement into the base
 * class's properties. A block is built either around a given element, with DeviceId set to 255, or
 * from its owner alone, taking DeviceId from the owner's exposed "$MBTCPService" server interface.
 * Update pulls device, network, address and size parameters from the element and recomputes both
 * totals, while the Resolve methods push computed addresses back onto the element. Persistence
 * stores the element as its full path, and Read keeps only that path string in
 * IoScannerElementPath.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Exceptions;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Topology
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]    
    public class ServerIoScannerBlock : IoScannerBlock
    {
        #region ServerIoScannerBlock implementation

        #region Constants

        /// <summary>
        /// A comma splits parameter strings into list items and joins lists back for comparison,
        /// e.g. "100,200" becomes ["100", "200"] and back.
        /// </summary>
        private const string LineSeparator = ",";
        #endregion

        public ServerIoScannerBlock(MbTcpServerLogicalConfiguration owner, TopologyElement ioScannerElement)
            : base(owner)
        {
            this.IoScannerElement = ioScannerElement;
            // Update replaces this value whenever the element has a DeviceID parameter.
            this.DeviceId = 255;
        }

        /// <summary>
        /// This constructor does not assign IoScannerElement; Update and the Resolve methods read
        /// it, so it must be set first. DeviceId keeps the int default 0 unless both interface
        /// searches find a match.
        /// </summary>
        public ServerIoScannerBlock(MbTcpServerLogicalConfiguration owner)
            : base(owner)
        {
            var searchIoProvider = owner.Target.Parent.ReferenceInstance.ExposedInterfaces.FirstOrDefault(intf => intf.TemplateIdentifier == "$MBTCPService" && intf.Role == RoleType.Provided);
            if (searchIoProvider != null)
            {
                // The second search runs on the SolverInstance's interfaces and matches by the
                // role identifier "Server" rather than by RoleType.
                var ioAdvertiser = owner.Target.Parent.ReferenceInstance.SolverInstance.ExposedInterfaces.FirstOrDefault(intf => ((ReferenceType)intf).TemplateIdentifier == "$MBTCPService"
                                                                                                      && intf.RoleIdentifier == "Server");
                if (ioAdvertiser != null)
                {
                    this.DeviceId = ioAdvertiser.GetParameterValue("DeviceID").ToInt();
                }
            }
        }

        #region Properties

        /// <summary>
        /// The reference to an I/O scanner block.
        /// </summary>
        [Persistent]
        public TopologyElement IoScannerElement
        {
            get
            {
                return ioScannerElement;
            }
            internal set
            {
                if (ioScannerElement != value)
                {
                    var temp = ioScannerElement;
                    ioScannerElement = value;
                    OnModified("IoScannerElement", value, temp, false);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Requires IoScannerElement to be set. A parameter missing on the element (null) leaves
        /// the matching property unchanged, except DeviceAddress and Description, which take
        /// whatever comes back, null included.
        /// </summary>
        public void Update()
        {
            char[] lineSeparatorChar = LineSeparator.ToCharArray();

            var devidId = IoScannerElement.GetParameterValue("DeviceID");
            if (devidId != null)
            {
                DeviceId = devidId.ToInt();
            }

            var dhcpEnabled = IoScannerElement.GetParameterValue("EnableDHCP");
            // The DHCP, MAC, identify-by-name and DTM name values are refreshed only when
            // EnableDHCP exists on the element. Boolean.Parse accepts true or false in any case
            // with surrounding spaces, throws FormatException for other text, and throws
            // ArgumentNullException if IdentifyByDeviceName is missing.
            if (dhcpEnabled != null)
            {
                EnableDHCP = Boolean.Parse(dhcpEnabled);
                MacAddress = IoScannerElement.GetParameterValue("MacAddress");
                IdentifyByDeviceName = Boolean.Parse(IoScannerElement.GetParameterValue("IdentifyByDeviceName"));
                DtmDeviceName = IoScannerElement.GetParameterValue("DTMDeviceName".Replace(" ", String.Empty));
            }
            DeviceAddress = IoScannerElement.GetParameterValue("DeviceAddress");
            Description = IoScannerElement.GetParameterValue("Description");

            ServiceType = IoScannerElement.ServiceType;
            var readAdd = IoScannerElement.GetParameterValue("ReadAdress");
            // Comparing the joined current list with the raw string skips the assignment when the
            // contents match, so the reference-compared setter raises nothing for an unchanged
            // list; e.g. ["100","200"] joins to "100,200". An empty parameter string splits into a
            // single empty item.
            if (readAdd != null && String.Join(LineSeparator, ReadAddresses) != readAdd)
            {
                ReadAddresses = readAdd.Split(lineSeparatorChar).ToList();
            }

            var writeAdd = IoScannerElement.GetParameterValue("WriteAddress");
            if (writeAdd != null && String.Join(LineSeparator, WriteAddresses) != writeAdd)
            {
                WriteAddresses = writeAdd.Split(lineSeparatorChar).ToList();
            }

            var readLength = IoScannerElement.GetParameterValue("ReadLength");
            if (readLength != null && String.Join(LineSeparator, ReadSizes) != readLength)
            {
                ReadSizes = readLength.Split(lineSeparatorChar).ToList();
            }

            var writeLength = IoScannerElement.GetParameterValue("WriteLength");
            if (writeLength != null && String.Join(LineSeparator, WriteSizes) != writeLength)
            {

                WriteSizes = writeLength.Split(lineSeparatorChar).ToList();
            }
            // Both totals are recomputed on every call from the current size lists, whether or not
            // those changed; e.g. ReadSizes "10","20" give 30.
            TotalReadSize = ReadSizes.Sum(readSize => readSize.ToInt());
            TotalWriteSize = WriteSizes.Sum(writeSize => writeSize.ToInt());
        }
        #endregion

        /// <summary>
        /// Each Resolve method writes its result back as a parameter on the element under a fixed
        /// name; none of them change this block's own properties.
        /// </summary>
        public void ResolveLocalAddresses(string localReadAddress, string localWriteAddress)
        {
            IoScannerElement.SetParameterValue("LocalReadAddress", localReadAddress);
            IoScannerElement.SetParameterValue("LocalWriteAddress", localWriteAddress);
        }

        public void ResolveDisablingAddress(string disablingAddress)
        {
            IoScannerElement.SetParameterValue("DisablingAddress", disablingAddress);
        }

        public void ResolveDiagnosticAddress(string diagnosticAddress)
        {            
            IoScannerElement.SetParameterValue("DiagnosisAddress", diagnosticAddress);            
        }
        #endregion

        #region Fields

        [Persistent]
        Reference<TopologyElement> ioScannerElement;        

        #endregion

        internal string IoScannerElementPath { get; set; }
        
        #region Reading
        
        /// <summary>
        /// IoScannerElement itself is not restored here; only the stored path is kept in
        /// IoScannerElementPath, so the element must be looked up from that path and assigned
        /// separately.
        /// </summary>
        public override void Read(JaldeMex.ProcessExpert.Data.Externalization.IReader reader)
        {
            base.Read(reader);
            IoScannerElementPath = reader.Read<string>(NameOf(() => IoScannerElement));
        }
        #endregion

        #region Writing

        public override void Write(Data.Externalization.IWriter writer)
        {
            base.Write(writer);

            // Stores the element's FullPath, or null when no element is set, under the same key
            // that Read uses.
            writer.Write(NameOf(() => IoScannerElement), this.IoScannerElement == null ? null : this.IoScannerElement.FullPath);
        }
        #endregion
    }


}
