/*
 * Eleven implicit values running from Undefined at 0 to SaveVersion at 10, so an unset value reads
 * as Undefined.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum SaveOption
    {
        Undefined,
        KeepVersion,
        NewBuild,
        NewMinor,
        NewMajor,
        Other,
        AddToLibrary,
        Save,
        CreateRevision,
        CreateVersion,
        SaveVersion
    }
}
