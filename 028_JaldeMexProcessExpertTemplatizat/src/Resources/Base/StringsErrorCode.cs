namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base
{
    /// <summary>
    /// The error codes of the work area's texts; the editor's commands name the class.
    /// </summary>
    public static class StringsErrorCode
    {
    }
}
