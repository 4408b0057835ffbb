namespace JaldeMex.ProcessExpert.VmEssentials
{

    /// <summary>
    /// Process metrics.
    /// </summary>
    public enum Metrics 
    {
        /// <summary>
        ///  Process Id.
        /// </summary>
        PROC_ID,

        /// <summary>
        /// Working Set.
        /// </summary>
        WORKING_SET,

        /// <summary>
        /// Private Memory size.
        /// </summary>
        PRIVATE_MEMORY,

        /// <summary>
        /// Virtula Memory size.
        /// </summary>
        VIRTUAL_MEMORY,

        /// <summary>
        /// Peak paged memory.
        /// </summary>
        PEAK_PAGED_MEMORY,

        /// <summary>
        /// Peak System Memory.
        /// </summary>
        PEAK_SYSTEM_MEMORY,

        /// <summary>
        /// Peak paged system memory.
        /// </summary>
        PAGED_SYSTEM_MEMORY,

        /// <summary>
        /// Peak virtual memory.
        /// </summary>
        PEAK_VIRTUAL_MEMORY,

        /// <summary>
        /// User Process time.
        /// </summary>
        USER_PROCESSOR_TIME,

        /// <summary>
        /// Prilvelevied processor time.
        /// </summary>
        PRIVILEGED_PROCESSOR_TIME,

        /// <summary>
        /// Total processor time.
        /// </summary>
        TOTAL_PROCESSOR_TIME,

        /// <summary>
        /// CPU percentage usage.
        /// </summary>
        CPU_USAGE_PERCENTAGE
    }
}
