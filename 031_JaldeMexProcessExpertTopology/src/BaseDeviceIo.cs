/*
 * Handles a changed instance parameter on a device-IO device, picking the action from the
 * parameter path. Name, description and area are copied from the reference instance onto the
 * device and its root entity. Read/write lengths, the MAC address and the device name are
 * validated. IP address and subnet mask go to the first built-in Ethernet socket. Invalid input
 * sends a notification and then throws, so ApplyTemplate does not run. Unknown paths change
 * nothing and go straight to ApplyTemplate.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Globalization;
using System.ComponentModel;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class BaseDeviceIo : Device
    {
        /// <summary>
        /// Passes identifier and template identity straight to Device; no state of its own is set
        /// here.
        /// </summary>
        protected BaseDeviceIo(string identifier, string templateIdentifier, string templateVersion)
            : base(identifier, templateIdentifier, templateVersion)
        {
        }
        #region Instance Behavior

        /// <summary>
        /// First set of custom parameter values are applied on instance.
        /// Later a copy of the instance is used to update the parameter value of attributes those refer this custom parameter.
        /// So implicit parameter values can be set by this method of override.
        /// </summary>
        protected override void OnInstanceParameterUpdated(string parameterFullPath, string value)
        {
            // The flag stays set while this parameter is handled and is cleared after
            // ApplyTemplate below, even when a case throws.
            this.HasImplicitParameterHandled = true;
            try
            {
                // Matching is exact and case-sensitive, apart from the two subnet spellings
                // handled below.
                switch (parameterFullPath)
                {
                    // The $-prefixed cases ignore the value argument and read the already updated
                    // ReferenceInstance. The result is then mirrored onto RootEntity, so the
                    // device and its root carry the same name, description or area.
                    case "$Name":
                        this.Identifier = this.ReferenceInstance.Identifier;
                        this.RootEntity.Identifier = this.Identifier;
                        break;
                    case "$Description":
                        this.Description = this.ReferenceInstance.Description;
                        this.RootEntity.Description = this.Description;
                        break;
                    case "$Area":
                       this.Area =  this.ReferenceInstance.Area;
                       this.RootEntity.Area = this.Area;
                        break;
                   case "ReadLength":
                           string readLengthErrorMsg;
                           // Each length is checked together with the other length read from
                           // ReferenceInstance, so changing one can fail because of the current
                           // value of the other.
                           if(!ConfigureDeviceHelper.IsValidReadWriteLength(value, "ReadLength", ReferenceInstance.GetParameterValue("WriteLength"), out readLengthErrorMsg ))
                           {
                               NotificationHelper.SendNotification("Update", this.FullPath, string.Format(CultureInfo.InvariantCulture,readLengthErrorMsg), "Device", false);
                               // The notification goes out before the throw, and the throw skips
                               // ApplyTemplate.
                               throw new DataValidationException(string.Format(CultureInfo.InvariantCulture,readLengthErrorMsg));
                           }
                       break;
                    case "WriteLength":
                               string writeLengthErrorMsg;
                           if(!ConfigureDeviceHelper.IsValidReadWriteLength(value, "WriteLength", ReferenceInstance.GetParameterValue("ReadLength"), out writeLengthErrorMsg ))
                           {
                               NotificationHelper.SendNotification("Update", this.FullPath, string.Format(CultureInfo.InvariantCulture,writeLengthErrorMsg), "Device", false);
                               throw new DataValidationException(string.Format(CultureInfo.InvariantCulture,writeLengthErrorMsg));
                           }
                       break;
                    case "IPAddress":
                        // Only the first built-in socket is updated. If there is none or it is not an
                        // EthernetSocket, the value is ignored.
                        var ethernetSocket1 = BuiltInCommunicationSockets.Count > 0 ? BuiltInCommunicationSockets[0] as EthernetSocket : null;
                        if (ethernetSocket1 != null)
                        {
                            ethernetSocket1.Address = value;
                        }
                        break;
                    // Both spellings of the path are treated the same way, and again only the
                    // first built-in socket is touched.
                    case "SubnetMask":
                    case "SubNetMask":
                        var ethernetSocket2 = BuiltInCommunicationSockets.Count > 0 ? BuiltInCommunicationSockets[0] as EthernetSocket : null;
                        if (ethernetSocket2 != null)
                        {
                            ethernetSocket2.SubnetMask = value;
                        }
                        break;
                    case "MACAddress":
                        string errorMsg;
                        if (!ConfigureDeviceHelper.IsValidMacAddress(value, out errorMsg))
                        {
                            // With no detail from the validator, the format hint text is used.
                            // Otherwise the message quotes the rejected value through {0}, so
                            // '00-11 22' appears inside the text.
                            string errorMessage = string.IsNullOrWhiteSpace(errorMsg) ? "'MACAddress' is not valid, please enter the value in format xx-xx-xx-xx-xx-xx" : "'{0}' is not a valid MAC Address, Please remove the empty space(s)";
                            // The notification always carries the format hint, whichever message
                            // the exception gets.
                            NotificationHelper.SendNotification("Update", this.FullPath, string.Format(CultureInfo.InvariantCulture, "'MACAddress' is not valid, please enter the value in format xx-xx-xx-xx-xx-xx", value), "Device", false);
                            throw new AddressNotValidException(string.Format(CultureInfo.InvariantCulture, errorMessage, value));
                        }
                        

                        break;
                    case "DTMDeviceName":
                        // A rejected name raises AddressNotValidException, whose text lists the
                        // naming rules: no spaces, underscore as the only special character, at
                        // most 16 characters.
                        if (!ConfigureDeviceHelper.IsvalidIdentifier(value))
                        {
                            NotificationHelper.SendNotification("Update", this.FullPath, string.Format(CultureInfo.InvariantCulture, "Identifier should be less then 16 character"), "Device", false);
                            throw new AddressNotValidException(string.Format(CultureInfo.InvariantCulture, "The device name\n- Cannot contain space " +
                                                    "or any special character other than underscore (_).\n- Length cannot exceed 16 characters."));
                        }
                        break;
                }
                // Reached only when no case has thrown, including for unrecognised paths.
                ApplyTemplate();
            }
            finally
            {
                HasImplicitParameterHandled = false;
            }
        }

        #endregion
    }
}
