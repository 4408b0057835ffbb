/*
 * Models the client side of an IO scanner exchange: it points to a server block and holds local
 * addresses, free sizes, hold-last-value, scan rate and timeout. Each persisted setter calls
 * OnModified with the property name, new value and old value, but only when the value really
 * changes. GetIoScannerLines turns the inherited read/write address and size lists into
 * IoScannerLine entries. Any size above the given maximum is split into several consecutive lines
 * whose addresses advance. Read and Write handle the base class first, then the same named entries
 * in the same sequence. Read assigns through the setters, so loading raises notifications for
 * values that differ.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Core;
    using Core.Enums;
    using Data;
    using Data.Attribute;
    using Data.Externalization;
    using FoundationUtils;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ClientIoScannerBlock : IoScannerBlock
    {
        #region Fields
        /// <summary>
        /// Stored as a Reference wrapper. The Source property converts it to and from
        /// ServerIoScannerBlock implicitly, and the DataMember name fixes the serialized key to
        /// Source.
        /// </summary>
        [DataMember(Name = "Source")]
        [Persistent]
        private Reference<ServerIoScannerBlock> source;
        /// <summary>
        /// The addresses and free sizes are kept as raw strings, and nothing in this class parses
        /// or validates them.
        /// </summary>
        [Persistent]
        private string localReadAddress;
        [Persistent]
        private string localWriteAddress;
        [Persistent]
        private string freeReadSize;
        [Persistent]
        private string freeWriteSize;
        [Persistent]
        private bool holdLastValue;
        [Persistent]
        private int scanRate;
        [Persistent]
        private int timeout;
        #endregion Field

        /// <summary>
        /// Assigning through the private Source setter means the change check and OnModified also
        /// run during construction.
        /// </summary>
        public ClientIoScannerBlock(LogicalConfigurationElement owner, ServerIoScannerBlock source)
            : base(owner)
        {
            this.Source = source;
        }

        #region Properties

        [Persistent]
        public ServerIoScannerBlock Source
        {
            get
            {
                return this.source;
            }
            private set
            {
                // Targets are compared with HasReferenceToSameTargetAs rather than plain equality,
                // so reassigning the same server block raises no notification.
                if (!this.source.HasReferenceToSameTargetAs(value))
                {
                    var old = this.source;
                    this.source = value;
                    this.OnModified(NameOf(() => this.Source), value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the local read address.
        /// </summary>
        [Persistent]
        [DataMember]
        public string LocalReadAddress
        {
            get
            {
                return this.localReadAddress;
            }

            set
            {
                // String inequality compares by value, so assigning an equal string is a no-op.
                // Null and empty string still count as different values and do notify.
                if (this.localReadAddress != value)
                {
                    var old = this.localReadAddress;
                    this.localReadAddress = value;
                    this.OnModified(NameOf(() => this.LocalReadAddress), value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the local write address.
        /// </summary>
        [Persistent]
        [DataMember]
        public string LocalWriteAddress
        {
            get
            {
                return this.localWriteAddress;
            }

            set
            {
                if (this.localWriteAddress != value)
                {
                    var old = this.localWriteAddress;
                    this.localWriteAddress = value;
                    this.OnModified(NameOf(() => this.LocalWriteAddress), value, old);
                }
            }
        }

        /// <summary>
        /// Free reading size in M340 network
        /// </summary>
        [DataMember]
        [Persistent]
        public string FreeReadSize
        {
            get
            {
                return this.freeReadSize;
            }

            set
            {
                if (this.freeReadSize != value)
                {
                    var old = this.freeReadSize;
                    this.freeReadSize = value;
                    this.OnModified(NameOf(() => this.FreeReadSize), value, old);
                }
            }
        }

        /// <summary>
        /// Free writing size in M340 network
        /// </summary>
        [Persistent]
        [DataMember]
        public string FreeWriteSize 
        {
            get
            {
                return this.freeWriteSize;
            }

            set
            {
                if (this.freeWriteSize != value)
                {
                    var old = this.freeWriteSize;
                    this.freeWriteSize = value;
                    this.OnModified(NameOf(() => this.FreeWriteSize), value, old);
                }
            }
        } 

        /// <summary>
        /// The address of the bit which can disable the ioScanner communication
        /// </summary>
        [DataMember]
        public string DisablingAddress
        {
            // A plain auto-property, so unlike the persisted properties above, changing it raises
            // no OnModified notification. Read and Write still carry its value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the diagnostic address.
        /// </summary>
        [DataMember]
        public string DiagnosticAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device hold the last value or not in case of exception.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool HoldLastValue
        {
            get
            {
                return this.holdLastValue;
            }

            set
            {
                if (this.holdLastValue != value)
                {
                    var old = this.holdLastValue;
                    this.holdLastValue = value;
                    this.OnModified(NameOf(() => this.HoldLastValue), value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the scan rate in ms.
        /// </summary>
        [DataMember]
        [Persistent]
        public int ScanRate
        {
            get
            {
                return this.scanRate;
            }

            set
            {
                if (this.scanRate != value)
                {
                    var old = this.scanRate;
                    this.scanRate = value;
                    this.OnModified(NameOf(() => this.ScanRate), value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the timeout in ms.
        /// </summary>
        [DataMember]
        [Persistent]
        public int Timeout
        {
            get
            {
                return this.timeout;
            }

            set
            {
                if (this.timeout != value)
                {
                    var old = this.timeout;
                    this.timeout = value;
                    this.OnModified(NameOf(() => this.Timeout), value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        public string DeviceName { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the IO scanner lines.
        /// </summary>
        /// <param name="maxReadSize">The maximum size that is supported by the target device.</param>
        /// <param name="maxWriteSize">The maximum write size that is supported by the device.</param>
        /// <returns>
        /// The IoScanner lines
        /// </returns>
        public IList<IoScannerLine> GetIoScannerLines(uint maxReadSize, uint maxWriteSize)
        {
            // One outer pass runs per entry in the longer of the two size lists. For example, 3
            // read sizes and 1 write size give 3 passes, and passes two and three use write size
            // 0.
            var maxSize = Math.Max(this.ReadSizes.Count, this.WriteSizes.Count);

            var ioScannerLines = new List<IoScannerLine>();

            for (var index = 0; index < maxSize; index++)
            {
                // When there are fewer addresses than sizes, the missing address continues from
                // the end of the last line produced: that line's address plus its size.
                var readAddress = this.ReadAddresses.Count > index ? this.ReadAddresses[index].ToUInt() : ioScannerLines[ioScannerLines.Count - 1].ReadAddress.ToUInt() + ioScannerLines[ioScannerLines.Count - 1].ReadSize;
                // A missing size counts as 0, so that side contributes nothing on this pass.
                var readSize = this.ReadSizes.Count > index ? this.ReadSizes[index].ToUInt() : 0;
                var writeAddress = this.WriteAddresses.Count > index ? this.WriteAddresses[index].ToUInt() : ioScannerLines[ioScannerLines.Count - 1].WriteAddress.ToUInt() + ioScannerLines[ioScannerLines.Count - 1].WriteSize;
                var writeSize = this.WriteSizes.Count > index ? this.WriteSizes[index].ToUInt() : 0;

                // A do-while ensures every pass yields at least one line, even when both sizes are
                // 0. Example: readSize 250 and maxReadSize 100 at address A, with writeSize 0,
                // gives lines of 100, 100 and 50 at A, A+100 and A+200, each with write size 0.
                do
                {
                    // The read and write quantities are clamped to the device maximum
                    // independently, so a line may carry a full read chunk and a partial write
                    // chunk together.
                    var currentQuantityToRead = (readSize > maxReadSize) ? maxReadSize : readSize;
                    var currentQuantityToWrite = (writeSize > maxWriteSize) ? maxWriteSize : writeSize;

                    // Creates an line.
                    var ioScannerLine = new IoScannerLine
                    {
                        ReadDescription = this.ReadDescription,
                        WriteDescription = this.WriteDescription,
                        ReadAddress = readAddress.ToString(CultureInfo.InvariantCulture),
                        ReadSize = currentQuantityToRead,
                        WriteAddress = writeAddress.ToString(CultureInfo.InvariantCulture),
                        WriteSize = currentQuantityToWrite,
                        HoldLastValue = this.HoldLastValue,
                        Timeout = this.Timeout,
                        ScanRate = this.ScanRate,
                        DeviceId = this.DeviceId,
                        DeviceAddress = this.DeviceAddress,
                        DeviceName = this.Source.Owner.Target.Parent.RootEntity.Identifier,
                        EnableDHCP = this.EnableDHCP,
                        MacAddress = this.MacAddress,
                        IdentifyByDeviceName = this.IdentifyByDeviceName,
                        DtmDeviceName = this.DtmDeviceName
                    };
                    // Each quantity is at most the remaining size, so the remaining size reaches
                    // exactly 0 and the loop ends. The addresses advance by the same amounts, so
                    // the next chunk starts where this one ended.
                    readSize -= currentQuantityToRead;
                    writeSize -= currentQuantityToWrite;
                    readAddress += currentQuantityToRead;
                    writeAddress += currentQuantityToWrite;

                    // The line is added only after the counters are updated. It already holds this
                    // chunk's address and size as strings and numbers.
                    ioScannerLines.Add(ioScannerLine);
                }
                while (readSize > 0 || writeSize > 0);
            }

            // The list length is the sum, over all passes, of the number of chunks each pass
            // needed. With the example above that is 3 lines from one entry.
            return ioScannerLines;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Deserializes the current instance using the specified reader.
        /// </summary>
        /// <param name="reader">The defines the serialization context and provides serialization methods.</param>
        public override void Read(IReader reader)
        {
            // The base state is read first, mirroring Write. Source is read with the
            // IgnoreReferenceDescriptor option, the same option Write passes.
            base.Read(reader);
            // The read order must match Write exactly.
            this.Source = reader.Read<ServerIoScannerBlock>(NameOf(() => this.Source), new OptionCollection { ItemSpecs.IgnoreReferenceDescriptor });
            this.LocalReadAddress = reader.Read<string>(NameOf(() => this.LocalReadAddress));
            this.LocalWriteAddress = reader.Read<string>(NameOf(() => this.LocalWriteAddress));
            this.FreeReadSize = reader.Read<string>(NameOf(() => this.FreeReadSize));
            this.FreeWriteSize = reader.Read<string>(NameOf(() => this.FreeWriteSize));
            this.DisablingAddress = reader.Read<string>(NameOf(() => this.DisablingAddress));
            this.DiagnosticAddress = reader.Read<string>(NameOf(() => this.DiagnosticAddress));
            // ReadDescription, WriteDescription and DeviceAddress are not declared in this class,
            // yet they are externalized here at this fixed position, not by the base call.
            this.ReadDescription = reader.Read<string>(NameOf(() => this.ReadDescription));
            this.WriteDescription = reader.Read<string>(NameOf(() => this.WriteDescription));
            // These assignments go through the setters, so each value that differs from the
            // current one raises OnModified during loading.
            this.HoldLastValue = reader.Read<bool>(NameOf(() => this.HoldLastValue));
            this.DeviceAddress = reader.Read<string>(NameOf(() => this.DeviceAddress));
            this.ScanRate = reader.Read<int>(NameOf(() => this.ScanRate));
            // Timeout is the last entry and must stay last in Write too, or every later key would
            // be out of step.
            this.Timeout = reader.Read<int>(NameOf(() => this.Timeout));
        }

        /// <summary>
        /// Every value is taken through its property getter. The keys come from NameOf on the same
        /// property expressions that Read uses, so the names match on both sides.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // The same option collection as in Read, so the reference is written and read back in
            // the same form.
            writer.Write(NameOf(() => this.Source), this.Source, new OptionCollection { ItemSpecs.IgnoreReferenceDescriptor });
            writer.Write(NameOf(() => this.LocalReadAddress), this.LocalReadAddress);
            writer.Write(NameOf(() => this.LocalWriteAddress), this.LocalWriteAddress);
            writer.Write(NameOf(() => this.FreeReadSize), this.FreeReadSize);
            writer.Write(NameOf(() => this.FreeWriteSize), this.FreeWriteSize);
            writer.Write(NameOf(() => this.DisablingAddress), this.DisablingAddress);
            writer.Write(NameOf(() => this.DiagnosticAddress), this.DiagnosticAddress);
            writer.Write(NameOf(() => this.ReadDescription), this.ReadDescription);
            writer.Write(NameOf(() => this.WriteDescription), this.WriteDescription);
            writer.Write(NameOf(() => this.HoldLastValue), this.HoldLastValue);
            writer.Write(NameOf(() => this.DeviceAddress), this.DeviceAddress);
            writer.Write(NameOf(() => this.ScanRate), this.ScanRate);
            writer.Write(NameOf(() => this.Timeout), this.Timeout);
        }
        #endregion
    }
}
