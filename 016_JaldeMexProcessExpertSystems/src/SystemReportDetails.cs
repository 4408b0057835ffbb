/*
 * Data contract holding the page layout, header and footer, customer and site, logo, output file
 * name and format, version, system name and author for a system report; every property is a
 * serialized string.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Systems
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class SystemReportDetails
    {
        /// <summary>
        /// Nothing here checks or defaults a value: any string, null included, is kept exactly as
        /// given.
        /// </summary>
        [DataMember]
        public string PageOrientation { get; set; }

        [DataMember]
        public string PageSize { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Footer { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerSiteName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ImageLogo { get; set; }

        [DataMember]
        public string LogoClientPath { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string FileFormat { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public string Author { get; set; }
    }
}
