/*
 * Graphical position contract extended with a read-only exclusion flag.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphElement : IGraphicalPosition
    {
        bool IsExcluded { get; }        
    }
}
