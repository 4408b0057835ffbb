/*
 * Initializes a wrap from WrapParameters and returns a Result.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface ITemplatizable
    {
        Result InitializeWrap(WrapParameters wrapParameters);
    }
}
