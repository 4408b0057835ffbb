namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository
{
    /// <summary>
    /// A command run on one object of the given type (the node picked in a location tree).
    /// </summary>
    public interface IIndividualCommand<in T>
    {
        void Execute(T target);
    }
}
