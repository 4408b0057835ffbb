/*
 * Keeps the column names as constants whose values equal their identifiers; being const, they are
 * copied into callers, so changing a value needs those assemblies rebuilt.
 */
namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Field names of the project's server configuration tables.
    /// </summary>
    public static class ProjectConfiguration
    {
        public const string CLUSTER = "CLUSTER";
        public const string NAME = "NAME";
        public const string COMMENT = "COMMENT";
        public const string NETADDR = "NETADDR";
        public const string PORT = "PORT";
        public const string PFPORT = "PFPORT";
        public const string SOCOID = "SOCOID";
        public const string ALLOW_RPC = "ALLOW_RPC";
    }
}
