namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// An object that can be deleted; IDeletable&lt;T&gt; gives its typed deletor.
    /// </summary>
    public interface IDeletable
    {
    }
}
