/*
 * Describes how to show a VM through the VBoxWrap display: address, port, screen, window position
 * and size. Every one of these properties reads and writes the wrapped ConnectionInfo, and only
 * the properties are data members. Before use, PostProcess changes the address to "localhost" when
 * the VM is on this machine or on the calling client's machine.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using VBoxWrap;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class WrapInfo : DisplayInfo
    {
        private ConnectionInfo info;

        public WrapInfo()
        {
        }

        /// <summary>
        /// Copies field by field, not by reference, so PostProcess can change the address on the
        /// copy and leave this instance as it was.
        /// </summary>
        public WrapInfo(WrapInfo wrapInfo)
        {
            if (wrapInfo == null)
            {
                throw new ArgumentNullException("wrapInfo");
            }

            info.Address = wrapInfo.info.Address;
            info.Screen = wrapInfo.info.Screen;
            info.Port = wrapInfo.info.Port;
            info.Left = wrapInfo.info.Left;
            info.Top = wrapInfo.info.Top;
            info.Width = wrapInfo.info.Width;
            info.Height = wrapInfo.info.Height;
            MinWidth = wrapInfo.MinWidth;
            MinHeight = wrapInfo.MinHeight;
            IsMockupMode = wrapInfo.IsMockupMode;
        }

        [DataMember]
        public string Address
        {
            get
            {
                return info.Address;
            }

            set
            {
                info.Address = value;
            }
        }

        [DataMember]
        public int Port
        {
            get
            {
                return info.Port;
            }
            
            set
            {
                info.Port = value;
            }
        }

        [DataMember]
        public int Screen
        {
            get
            {
                return info.Screen;
            }
            
            set
            {
                info.Screen = value;
            }
        }

        [DataMember]
        public int Left
        {
            get
            {
                return info.Left;
            }
            
            set
            {
                info.Left = value;
            }
        }
       
        [DataMember]
        public int Top
        {
            get
            {
                return info.Top;
            }
            
            set
            {
                info.Top = value;
            }
        }
        
        [DataMember]
        public int Width
        {
            get
            {
                return info.Width;
            }
            
            set
            {
                info.Width = value;
            }
        }
       
        [DataMember]
        public int Height
        {
            get
            {
                return info.Height;
            }

            set
            {
                info.Height = value;
            }
        }

        [DataMember]
        public bool IsMockupMode { get; set; }

        public override string ToString()
        {
            return info.ToString();
        }

        /// <summary>
        /// Works on a copy and returns it. For a VM that is not for remote use, an address equal to
        /// this host's name becomes "localhost", and any other address that isn't "localhost"
        /// throws. For example, on host "PC1", an Address of "PC1" becomes "localhost", and "PC2"
        /// throws. A null vmInfo skips this check.
        /// </summary>
        public override DisplayInfo PostProcess(VmInfo vmInfo)
        {
            var clone = new WrapInfo(this);

            if (vmInfo != null && !vmInfo.RemoteUsage)
            {
                if (Dns.GetHostName() == clone.Address)
                {
                    clone.Address = Constants.LocalhostAgent;
                }
                else if (clone.Address != Constants.LocalhostAgent)
                {
                    throw new InvalidOperationException("Cannot display remote vm which doesn't accept remote usage");
                }
            }

            // Runs even when vmInfo is null. If the service call came from the machine named in
            // the address, that machine is local to the client, so the address becomes
            // "localhost".
            if (SvcExecutionContext.Current.Info != null && SvcExecutionContext.Current.Info.ClientMachineName == clone.Address)
            {
                clone.Address = Constants.LocalhostAgent;
            }

            return clone;
        }

        /// <summary>
        /// Hands the raw fields straight to the wrapped ConnectionInfo to parse, so the order and
        /// count of the fields are set by that type.
        /// </summary>
        public void Parse(string[] data)
        {
            info.Parse(data);
        }
    }
}
