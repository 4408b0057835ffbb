using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
    /// <summary>
    /// Finds the folder an instance or folder of the application lies in, for the paths the work area shows.
    /// </summary>
    public static class FullPathCalculator
    {
        public static Folder GetParent(BaseEntity item)
        {
            return (item as Instance)?.Parent ?? (item as Folder)?.Parent;
        }
    }
}
