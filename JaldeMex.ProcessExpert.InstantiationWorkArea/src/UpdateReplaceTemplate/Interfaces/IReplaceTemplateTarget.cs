namespace JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces
{
    /// <summary>
    /// An explorer item whose template can be replaced.
    /// </summary>
    public interface IReplaceTemplateTarget
    {
    }
}
