/*
 * Groups several template queries: building catalog XML for a set of targets, fetching a base
 * template by identifier and version string, reporting rename locks, validating a new identifier
 * and version before a save, and listing save options. IsTemplateIdentifierValid runs
 * GetSaveOptions directly to propose a version. It then checks uniqueness against the domain and
 * the data provider before it registers the active template for save. Version strings are parsed
 * with System.Version, so null or malformed text throws.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetCatalog : Query<XElement>
    {
        [DataMember]
        public System.Collections.Generic.IList<object> Targets { get; set; }

        /// <summary>
        /// Executes
        /// </summary>
        public override XElement Handle()
        {
            return Domain.GetCatalog(Targets);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetBaseTemplate : Query<BaseTemplate>
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        public override BaseTemplate Handle()
        {
            return Domain.GetBaseTemplate(Identifier, new Version(Version));
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class IsTemplateLockedForEditing : Query<LockDetails>
    {
        public override LockDetails Handle()
        {
            // Only explicit-scope write locks whose remarks are exactly "Rename" count, and any
            // other lock leaves the result null.
            if ((from l in SvcExecutionContext.Current.LockProvider.GetLocks((BaseTemplate)Target, LockScope.Explicit)
                 where l.Mode == LockMode.Write && l.Remarks == "Rename"
                 select l).Any())
            {
                // When a lock like that exists, the lock details come from the template itself,
                // keyed by Helper.Format of the same template.
                return ((BaseTemplate)Target).GetLockInfo(Helper.Format((BaseTemplate)Target));
            }
            return null;
        }
    }

    /// <summary>
    /// Holds the identifier and version that were actually accepted, which can differ from the
    /// request when a version was proposed.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class TemplateValidateResult
    {
        [DataMember]
        public string NewIdentifier { get; set; }
        
        [DataMember]
        public Version NewVersion { get; set; }

        public TemplateValidateResult(string newIdentifier, Version newVersion)
        {
            NewIdentifier = newIdentifier;
            NewVersion = newVersion;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class IsTemplateIdentifierValid : Query<TemplateValidateResult>
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string NewIdentifier { get; set; }

        [DataMember]
        public Version NewVersion { get; set; }

        [DataMember]
        public bool ValidateIdentifierFormat { get; set; }

        [DataMember]
        public bool ProposeNewVersion { get; set; }


        public override TemplateValidateResult Handle()
        {
            // With ProposeNewVersion set, the first version option from GetSaveOptions replaces
            // NewVersion. Location loading is skipped because only the versions are used.
            if (ProposeNewVersion)
            {
                // NewVersion must be non-null even when a version is proposed, because its string
                // is passed on. GetSaveOptions needs that string only for loading locations, which
                // is skipped here.
                GetSaveOptions query = new GetSaveOptions() { Identifier = NewIdentifier, Version = NewVersion.ToString(), SkipLocationLoad = true };
                System.Collections.Generic.List<Version> versions = query.Handle().Versions;
                // An empty list keeps the requested NewVersion. For an identifier with no existing
                // template, GetSaveOptions returns only 1.0.0, so that version becomes the
                // proposal.
                if (versions.Any())
                {
                    NewVersion = new Version(versions[0].ToString());
                }
            }

            // Early exit
            if (!Domain.IsValidIdentifierAndVesion(NewIdentifier, NewVersion))
            {
                throw new TemplateExistsException("A template with same identifier and version already exists.");
            }
            
            //checking if an entity with the combination of Identifier + version has been already saved in the data storer
            if (SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().Any(t => t.Identifier.Equals(NewIdentifier, StringComparison.OrdinalIgnoreCase) && t.Version.Equals(NewVersion)))
            {
                // The identifier comparison ignores case, so "Order" 1.0.0 clashes with a stored
                // "ORDER" 1.0.0.
                throw new TemplateExistsException("A template with same identifier and version already exists.");
            }

            // The return value of CanSaveTemplate is not used, so only an exception thrown by it
            // prevents the registration that follows.
            Root.CanSaveTemplate(Domain.GetBaseTemplate(Identifier, Version), NewIdentifier, NewVersion, true, ValidateIdentifierFormat);
            Domain.AddOrUpdateActiveTemplateForSave(Identifier, Version, NewIdentifier, NewVersion);

            return new TemplateValidateResult(NewIdentifier, NewVersion);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSaveOptions : Query<SaveTemplateInformationResult>
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public bool SkipVersionLoad { get; set; }

        [DataMember]
        public bool SkipLocationLoad { get; set; }

        public override SaveTemplateInformationResult Handle()
        {
            // Finds the newest template with this identifier in any state. When none exists, only
            // version 1.0.0 is offered, with no locations.
            BaseTemplate latest = Domain.GetLatestTemplateIncludingAllTemplateStates(Identifier);
            System.Collections.Generic.List<Version> versionInformation;

            if (latest == null)
            {
                System.Collections.Generic.List<Version> versions = new System.Collections.Generic.List<Version> { new Version(1, 0, 0) };
                return new SaveTemplateInformationResult(false, versions, null);
            }

            versionInformation = null;
            // SkipVersionLoad leaves Versions null in the result, and SkipLocationLoad leaves
            // Locations null.
            if (!SkipVersionLoad)
            {
                versionInformation = Root.GetVersionOptions(latest);
            }

            System.Collections.Generic.List<Group> locations = null;
            if (!SkipLocationLoad)
            {
                // Locations come from the exact Identifier and Version given, not from the latest
                // template, so Version must parse here.
                locations = Root.GetLocations(Domain.GetBaseTemplateIncludingAllStates(Identifier, new Version(Version)));
            }
            // IsUsed is false on every path, unlike GetSaveVersionOptions, which asks the Root.
            return new SaveTemplateInformationResult(false, versionInformation, locations);
        }
    }
}
