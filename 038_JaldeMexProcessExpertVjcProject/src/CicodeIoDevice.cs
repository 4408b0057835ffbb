using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// CicodeIoDevice entity
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class CicodeIoDevice : IoDevice
    {
        /// <summary>
        /// number property backing field
        /// </summary>
        [Persistent]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Runtime", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "number")]
        private long number;

        /// <summary>
        /// Initializes a new instance of the <see cref="CicodeIoDevice"/> class.
        /// </summary>
        /// <param name="identifier">Identifier of the device</param>
        public CicodeIoDevice(String identifier)
            : base(identifier) 
        {
        }

        /// <summary>
        /// Number index
        /// </summary>
        [Persistent]
        public long Number
        {
            get
            {
                return this.number;
            }

            set
            {
                // Setting the same value again raises no modification, so the entity does not
                // become dirty for nothing.
                if (this.number != value)
                {
                    long oldValue = this.number;
                    this.number = value;
                    this.OnModified("Number", value, oldValue);
                }
            }
        }

        public override void Evict()
        {
            base.Evict();
        }

        /// <summary>
        /// Generate the contribution of the item to the specified configuration 
        /// </summary>
        /// <param name="updates">Table of database updates</param>
        /// <param name="ipAddress"> ip address of the server project </param>
        /// <param name="tcpListeningPort"> TCP port number of the server project </param>
        public override void Generate(VjcBulkUpdate updates, string ipAddress, string tcpListeningPort)
        {
            //Get the tags table in the project memory run-time database
            UpdateTable cicodeTable = updates.GetUpdateTable(this.TableName);

            // add one record in the table
            this.CreateUpdateRecords();

            // A script device always gets this fixed protocol, whatever the tag container says,
            // and unlike the disk device it sets no PORT or PERSIST fields.
            this.UpdateIoDeviceRecord("PROTOCOL", "CICODE");

            // The invariant culture keeps the number free of group separators, for example 1234
            // stays "1234" on any machine.
            this.UpdateIoDeviceRecord("NUMBER", this.Number.ToString(CultureInfo.InvariantCulture));
            // Script devices have no address, so an empty field is written.
            this.UpdateIoDeviceRecord("ADDR", String.Empty);

            //Add the updated IO device tag record to update list.
            cicodeTable.UpdateRecords.Add(this.IoDeviceRecord);

            // set IsModified flag to false.
            this.IsModified = false;
        }

        /// <summary>
        /// Write the instance of this entity to specified writer
        /// </summary>
        /// <param name="writer">Serialization writer</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Number is written after the base fields, and Read must take them back in the same
            // order.
            writer.Write<long>("Number", this.Number);
        }

        /// <summary>
        /// Read the instance of this entity from specified reader
        /// </summary>
        /// <param name="reader">Serialization reader</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading goes through the property, so a value that differs from the current one
            // raises a modification event.
            this.Number = reader.Read<long>("Number");
        }
    }
}
