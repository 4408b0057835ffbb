namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    // Enum holds the different templates validity
    public enum TemplateValidity
    {
        /// <summary>
        /// Only Valid has a fixed value; Invalid and PartialValid follow as 1 and 2.
        /// </summary>
        Valid = 0,
        Invalid,
        PartialValid
    }
}
