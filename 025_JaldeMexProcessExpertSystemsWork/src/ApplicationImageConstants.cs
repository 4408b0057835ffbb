namespace JaldeMex.ProcessExpert.SystemsWorkArea
{
    /// <summary>
    /// The icon keys of the systems work area's commands.
    /// </summary>
    public static class ApplicationImageConstants
    {
        public const string IxSystemsMainBarKey = @"IxSystemsxMainBar";
        public const string Export = @"IxExport";
        public const string Import = @"IxImport";
    }
}
