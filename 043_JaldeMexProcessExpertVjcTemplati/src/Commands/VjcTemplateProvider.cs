using System.CodeDom.Compiler;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// VjcTemplateProvider, Public Class
    /// </summary>
    [DataContract(Name = "VjcTemplateProvider", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// VjcTemplateProvider
    /// </summary>
    public class VjcTemplateProvider : JaldeMex.ProcessExpert.Templatization.Commands.Generic.BaseTemplateTypesProvider
    {
    }
}
