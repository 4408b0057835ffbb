namespace JaldeMex.ProcessExpert.CachingBase
{
    /// <summary>Marks an object the client keeps in its cache of server objects.</summary>
    public interface ICachable
    {
    }
}
