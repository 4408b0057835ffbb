namespace JaldeMex.ProcessExpert.RepositoryCache
{
    /// <summary>
    /// Defines the behavior when release the content.
    /// </summary>
    public enum Behavior
    {
        /// <summary>
        /// The behavior is not defined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// It will be removed the content from the cache.
        /// </summary>
        Abort = 1,

        /// <summary>
        /// It will save the content to the cache.
        /// </summary>
        Continue = 2,

        /// <summary>
        /// Save the work change to the remote server.
        /// </summary>
        SaveAndContinue = 3,

        /// <summary>
        /// Names some commands use: Read keeps the copy without saving, ReadWrite saves it.
        /// </summary>
        Read = Continue,

        ReadWrite = SaveAndContinue,

        /// <summary>
        /// Names the supervision connector's commands use, each the release it asks for: the copy
        /// is kept without saving (None, Cache, CacheOnly, Unknown, MarkRetained, and a release
        /// that must not count as a change: IgnoreDatabaseCounter, IgnoreContentCounter), saved
        /// (RemoveAll, DeclareDeleteFolderContent, OverrideExisting) or dropped (RemoveAndRevert).
        /// Names of one release share its value, so combining them keeps that release.
        /// </summary>
        None = Continue,

        Cache = Continue,

        CacheOnly = Continue,

        Unknown = Continue,

        MarkRetained = Continue,

        IgnoreDatabaseCounter = Continue,

        IgnoreContentCounter = Continue,

        RemoveAll = SaveAndContinue,

        DeclareDeleteFolderContent = SaveAndContinue,

        OverrideExisting = SaveAndContinue,

        RemoveAndRevert = Abort
    }
}
