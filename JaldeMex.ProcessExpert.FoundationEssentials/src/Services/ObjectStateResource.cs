namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The states an audit record's job is shown in, as the jobs pass them to the
    /// <see cref="AuditProvider"/>.
    /// </summary>
    public static class ObjectStateResource
    {
        public const string InProgress = "In-Progress";

        public const string Completed = "Completed";

        public const string CompletedWithWarnings = "Completed with warnings";

        public const string NotSuccessful = "Not successful";
    }
}
