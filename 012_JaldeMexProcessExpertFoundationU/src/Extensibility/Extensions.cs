/*
 * Declares MEF export attributes and plain data types for the extension system. Attributes
 * deriving from ExportAttribute and marked MetadataAttribute make their public properties export
 * metadata that importers can filter on: protection and migration handlers keyed by system and
 * domain type, application-details providers, integrated services and server extension providers.
 * The other attributes are plain markers on methods, properties, classes, interfaces or the
 * assembly, with no behavior here. The data classes are mutable property bags for content, license
 * counts, instance counts and migration results.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

/// <summary>
/// Mutable property bag with no validation; unset members keep their CLR defaults.
/// </summary>
public class ContentData
{
public object scope { get; set; }

public string InputFile { get; set; }

public long ContentKey { get; set; }

public bool IsContentUpdated { get; set; }

public string Identifier { get; set; }

public string EntityFullPath { get; set; }

public string ErrorMessage { get; set; }
}

/// <summary>
/// AllowMultiple lets one class export IProtectData for several system and domain pairs, each as a
/// separate export with its own metadata.
/// </summary>
[MetadataAttribute]
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
[SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments", Justification = "This is not required")]
public sealed class ModifyProtectionAttribute : ExportAttribute
{
public ModifyProtectionAttribute(SystemType systemType, DomainType type)
: base(typeof(IProtectData))
{
DomainType = type;
SystemType = systemType;
}

public SystemType SystemType { get; private set; }

public DomainType DomainType { get; private set; }
}

[MetadataAttribute]
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class AboutDataAccessAttribute : ExportAttribute
{
/// <summary>
/// Exports IApplicationDetails with no metadata values of its own.
/// </summary>
public AboutDataAccessAttribute()
: base(typeof(IApplicationDetails))
{
}
}

/// <summary>
/// Plain pair of counts; nothing here checks that the current count stays at or below the maximum.
/// </summary>
public class ApplicationLicenseData
{
public int CurrentInstanceCount { get; set; }

public int MaximumInstanceCount { get; set; }
}

public class SystemInstanceCountDetails
{
public string SystemName { get; set; }

public int InstanceCount { get; set; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public sealed class OverrideDataAccessSuspensionAttribute : Attribute
{
}

[MetadataAttribute]
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
[SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments", Justification = "This is not required")]
public sealed class MigrateAttribute : ExportAttribute
{
/// <summary>
/// Order defaults to 0 and IsPostMigrate to false when these arguments are not given.
/// </summary>
public MigrateAttribute(SystemType systemType, DomainType type)
: base(typeof(IMigrationData))
{
DomainType = type;
SystemType = systemType;
}

public MigrateAttribute(SystemType systemType, DomainType type, int order)
: this(systemType, type)
{
Order = order;
}

/// <summary>
/// Chains to the two-argument constructor, so Order is assigned here directly.
/// </summary>
public MigrateAttribute(SystemType systemType, DomainType type, int order, bool isPostMigrate)
: this(systemType, type)
{
Order = order;
IsPostMigrate = isPostMigrate;
}

public int Order { get; private set; }

public SystemType SystemType { get; private set; }

public DomainType DomainType { get; private set; }

public bool IsPostMigrate { get; private set; }
}

/// <summary>
/// Value type with equality over Domain, SummaryType and Message, used by Equals and both
/// operators.
/// </summary>
public struct MigrationSummary
{
public DomainType Domain
{
get;
set;
}

public string Message
{
get;
set;
}

public MessageType SummaryType
{
get;
set;
}

public override bool Equals(object obj)
{
// The is test already fails for null; a boxed summary is then compared by its field values.
if (obj == null || !(obj is MigrationSummary))
{
return false;
}

return EqualCheck(this, (MigrationSummary)obj);
}

public static bool operator ==(MigrationSummary obj1, MigrationSummary obj2)
{
return EqualCheck(obj1, obj2);
}

public static bool operator !=(MigrationSummary obj1, MigrationSummary obj2)
{
return !EqualCheck(obj1, obj2);
}

private static bool EqualCheck(MigrationSummary obj1, MigrationSummary obj2)
{
// Message uses string ==, so comparison is ordinal and case-sensitive and two nulls are equal.
if (obj1.Domain == obj2.Domain && obj1.SummaryType == obj2.SummaryType && obj1.Message == obj2.Message)
{
return true;
}

return false;
}

public override int GetHashCode()
{
return base.GetHashCode();
}
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public sealed class OperationPriorityAttribute : Attribute
{
/// <summary>
/// Left unset, Priority is default(ThreadPriority), which is Lowest, not Normal.
/// </summary>
public ThreadPriority Priority
{
get;
set;
}
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public sealed class SkipExecutionContextInitializationAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public sealed class AllowAttribute : Attribute
{
/// <summary>
/// Static, so the attribute's fixed name string can be read without an instance.
/// </summary>
public static string Name { get { return "Allow"; } }
}

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
public sealed class AutoGenerateAttribute : Attribute
{
public static string Name { get { return "AutoGenerate"; } }
}

[MetadataAttribute]
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public sealed class AutoIntegrateAttribute : ExportAttribute
{
/// <summary>
/// A class can export IService through this attribute only once; Name and Description are optional
/// named arguments that become metadata.
/// </summary>
public AutoIntegrateAttribute() : base(typeof(IService))
{
}

public string Name { get; set; }

public string Description { get; set; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public sealed class DisableOutputCachingAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public sealed class ExcludeAutoGenerateAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public sealed class ImmutableAttribute : Attribute
{
public static string Name { get { return "Immutable"; } }
}

[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
public sealed class DataInterfaceAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public sealed class LazyMemberAttribute : Attribute
{
public string Name { get; set; }

public int Order { get; set; }
}

[MetadataAttribute]
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class ServerExtensionProviderAttribute : ExportAttribute, IExtensionMetadata
{
/// <summary>
/// All four values are required and become metadata of the IServerExtensionProvider export;
/// Inherited false means derived classes are not exported through a base class's attribute.
/// </summary>
public ServerExtensionProviderAttribute(string name, string stage, string participant, Type extensionTarget)
: base(typeof(IServerExtensionProvider))
{
Name = name;
Stage = stage;
Participant = participant;
ExtensionTarget = extensionTarget;
}

public string Stage { get; private set; }

public string Participant { get; private set; }

public Type ExtensionTarget { get; private set; }

public string Name { get; private set; }
}
}
