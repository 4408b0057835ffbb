using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// CatalogGenieAttributes, Public Class
    /// </summary>
    [DataContract(Name = "CatalogGenieAttributes", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// CatalogGenieAttributes
    /// </summary>
    public class CatalogGenieAttributes : JaldeMex.ProcessExpert.Templatization.Commands.CatalogHandlerAttributes
    {
    }
}
