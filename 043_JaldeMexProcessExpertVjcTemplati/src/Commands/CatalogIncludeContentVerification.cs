using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// CatalogIncludeContentVerification, Public Class
    /// </summary>
    [DataContract(Name = "CatalogIncludeContentVerification", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// CatalogIncludeContentVerification
    /// </summary>
    public class CatalogIncludeContentVerification : JaldeMex.ProcessExpert.Templatization.Commands.CatalogHandlerVerification
    {
    }
}
