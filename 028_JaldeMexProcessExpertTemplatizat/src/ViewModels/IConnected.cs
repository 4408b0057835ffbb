/*
 * Single query reporting whether the object has a connection.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IConnected
    {
        bool HasConnected();
    }
}
