// The stored routines of class System.ImportHardwareMappingCsv (see Context.app.cs) and the staging
// table they fill, created with each database: ImportCSV reads a hardware mapping CSV file of this
// machine (pg_read_file: the role needs pg_read_server_files) into one row per line for an
// executable, the reading stopping at the first line it refuses (its FailedReason set), and answers
// "0"; CleanImportData deletes the executable's rows.
namespace JaldeMex.ProcessExpert.Data
{
    /// <summary>
    /// Holds one SQL script that creates the staging table, a schema of its own and three routines
    /// in that schema. Every statement uses IF NOT EXISTS or CREATE OR REPLACE, so the script can
    /// run again on a database that already has them. importcsv clears the executable's earlier
    /// rows, strips carriage returns, and splits the file into lines and each line into trimmed
    /// comma fields. It checks the first line as the header and stores it only when it is refused,
    /// and passes each later line to storerow. Both importcsv and cleanimportdata answer '0'
    /// whether or not a line was refused.
    /// </summary>
    internal static class ImportRoutines
    {
        /// <summary>
        /// storerow writes field 1 to hardwareinstance through field 9 to facetinterfacetype, and
        /// coalesce turns an absent element into an empty string, so a refused line with too few
        /// fields still stores. The checks run in order: a single field, then not nine fields, then
        /// header names repeated case-insensitively, then header names out of place. Example: the
        /// data line 'a,b' has two fields, so a row with 'a', 'b' and reason
        /// 'incorrectnumberofcolumns' is stored and the loop exits, dropping every later line. A
        /// trailing newline leaves an empty last line, which the blank-line skip passes over.
        /// </summary>
        public const string Sql =
            "CREATE SCHEMA IF NOT EXISTS system_importhardwaremappingcsv;" +
            "CREATE TABLE IF NOT EXISTS public.importhardwaremappingdata (keyid serial PRIMARY KEY, executableid text NOT NULL DEFAULT '', facetinterface text NOT NULL DEFAULT ''," +
            " facetinterfacetype text NOT NULL DEFAULT '', failedreason text NOT NULL DEFAULT '', hardwareinstance text NOT NULL DEFAULT '', hardwaremappingif text NOT NULL DEFAULT ''," +
            " hardwaremappingtype text NOT NULL DEFAULT '', hardwaretemplate text NOT NULL DEFAULT '', projectfacet text NOT NULL DEFAULT '', projectfacetinstance text NOT NULL DEFAULT ''," +
            " projectfacettype text NOT NULL DEFAULT '');" +
            "CREATE OR REPLACE FUNCTION system_importhardwaremappingcsv.storerow(p_executable text, f text[], p_reason text) RETURNS void LANGUAGE sql AS $f$" +
            " INSERT INTO public.importhardwaremappingdata (executableid, hardwareinstance, hardwaretemplate, hardwaremappingif, hardwaremappingtype, projectfacetinstance, projectfacet," +
            " projectfacettype, facetinterface, facetinterfacetype, failedreason) VALUES (p_executable, coalesce(f[1], ''), coalesce(f[2], ''), coalesce(f[3], ''), coalesce(f[4], '')," +
            " coalesce(f[5], ''), coalesce(f[6], ''), coalesce(f[7], ''), coalesce(f[8], ''), coalesce(f[9], ''), coalesce(p_reason, '')) $f$;" +
            "CREATE OR REPLACE FUNCTION system_importhardwaremappingcsv.importcsv(p_path text, p_executable text) RETURNS text LANGUAGE plpgsql AS $f$" +
            " DECLARE" +
            "  expected text[] := ARRAY['HWInstance', 'HWTemplate', 'HWMappingInterface', 'HWInterfaceType', 'AppInstance', 'AppFacet', 'AppTemplate', 'AppMappingInterface', 'AppInterfaceType'];" +
            "  lines text[] := string_to_array(replace(pg_read_file(p_path), E'\\r', ''), E'\\n');" +
            "  f text[];" +
            "  reason text;" +
            " BEGIN" +
            "  DELETE FROM public.importhardwaremappingdata WHERE executableid = p_executable;" +
            "  FOR i IN 1 .. coalesce(array_length(lines, 1), 0) LOOP" +
            "   CONTINUE WHEN i > 1 AND btrim(lines[i]) = '';" +
            "   SELECT array_agg(btrim(v) ORDER BY n) INTO f FROM unnest(string_to_array(lines[i], ',')) WITH ORDINALITY AS c(v, n);" +
            "   reason := CASE WHEN cardinality(f) = 1 THEN 'of missing comma separators'" +
            "    WHEN cardinality(f) <> 9 THEN 'incorrectnumberofcolumns'" +
            "    WHEN i = 1 AND (SELECT count(DISTINCT lower(v)) FROM unnest(f) v) <> 9 THEN 'Duplicatecolumns'" +
            "    WHEN i = 1 AND EXISTS (SELECT 1 FROM unnest(f, expected) AS h(v, e) WHERE lower(v) <> lower(e)) THEN 'Headerinvalid' END;" +
            "   IF i > 1 OR reason IS NOT NULL THEN" +
            "    PERFORM system_importhardwaremappingcsv.storerow(p_executable, f, reason);" +
            "   END IF;" +
            "   EXIT WHEN reason IS NOT NULL;" +
            "  END LOOP;" +
            "  RETURN '0';" +
            " END $f$;" +
            "CREATE OR REPLACE FUNCTION system_importhardwaremappingcsv.cleanimportdata(p_executable text) RETURNS text LANGUAGE plpgsql AS $f$" +
            " BEGIN DELETE FROM public.importhardwaremappingdata WHERE executableid = p_executable; RETURN '0'; END $f$;";
    }
}
