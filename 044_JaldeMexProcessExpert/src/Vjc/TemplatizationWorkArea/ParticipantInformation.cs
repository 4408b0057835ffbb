namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Contains Templatization Workarea PI
    /// </summary>
    public static class ParticipantInformation
    {
        /// <summary>
        /// This Participant's name
        /// </summary>
        public const string Name = "Vjc";
    }
}
