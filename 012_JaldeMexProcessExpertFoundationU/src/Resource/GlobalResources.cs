/*
 * Exposes fixed strings as static read-only properties: two labels and message templates for
 * expression, job object and database access errors, whose {0} placeholders are filled with
 * String.Format.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.Resource
{
public static class GlobalResources
{
public static string Folder
{
get { return @"Folder"; }
}

public static string System
{
get { return @"System"; }
}

public static string PropertyExpressionNotFoundMessage
{
get { return @"'propertyExpression' should be a member expression"; }
}

public static string ErrorWhileAttachingProcessToJob
{
get { return @"Error while attaching process to Job Object: {0}"; }
}

public static string DataAccessSuspendedMsg
{
get { return "Database access suspended for {0}"; }
}

public static string DatabaseIsInUserMsg
{
get { return "Database {0} is in use!"; }
}
}
}
