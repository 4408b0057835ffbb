using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Encapsulating information about an zip file that needs to be extracted.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class IncludeInfo
    {
        /// <summary>
        /// Gets or sets the name of the extracted libary that is by default also used as the signature for the included library.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the signature for the library to include.
        /// </summary>
        /// <value>The signature.</value>
        [DataMember]
        public Guid Signature { get; set; }

        /// <summary>
        /// Gets or sets the content path for the included include
        /// </summary>
        /// <value>The content path.</value>
        [DataMember]
        public string ContentPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the included include should
        /// be named using the following format $NAME_$SIGNATURE.
        /// </summary>
        /// <value>true if the library should be extracted with the signature else false.</value>
        [DataMember]
        public bool NameWithSignature { get; set; }

        /// <summary>
        /// Gets or Sets a value indicating whether the CTZ is already extracted. 
        /// </summary>
        /// <value>true if the library is already extracted else false</value>
        [DataMember]
        public bool IsCtzExtracted { get; set; }

        /// <summary>
        /// Gets or sets the list of Extracted files.
        /// </summary>
        [DataMember]
        public List<string> CtzExtractedFiles { get; set; }
    }
}
