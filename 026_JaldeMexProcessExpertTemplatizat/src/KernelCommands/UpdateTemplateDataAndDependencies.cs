/*
 * Rewrites template rows directly in the Template table through prepared statements; Execute casts
 * the data provider to Context, which both helpers need. It first renames three fixed identifiers
 * to their dollar-prefixed forms, each with a fresh signature. It then gives every loaded template
 * that has an element identified as HyperLink a new build number and signature, and logs the
 * versions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Facets;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.KernelCommands
{
    [Export(typeof(FoundationEssentials.KernelCommands.Command))]
    public class UpdateTemplateDataAndDependencies : FoundationEssentials.KernelCommands.Command
    {
        #region Public Properties

        public override string GroupName
        {
            get { return "Library"; }
        }

        public override string Name
        {
            get { return "Update Template Properties"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.LocalConnectionOnly; }
        }
        #endregion

        #region Public methods

        public override bool Execute(string[] args)
        {
            var context = (Context)SvcExecutionContext.Current.DataProvider;
            var templates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>();

            UpdateTemplateIdentifierAndSignature(templates, context, "Document_CC", "$Document_CC");
            UpdateTemplateIdentifierAndSignature(templates, context, "URL_CC", "$URL_CC");
            UpdateTemplateIdentifierAndSignature(templates, context, "HyperLink_CC", "$HyperLink_CC");

            // The match ignores case, so "hyperlink" counts too. A template with several such
            // elements is still updated once.
            foreach (var template in templates.Where(x => x.Elements.Any(y => y.Identifier.Equals("HyperLink", StringComparison.OrdinalIgnoreCase))))
            {
                var oldVersion = template.Version;
                UpdateTemplateSignatureAndVersion(template, context);

                SvcExecutionContext.Current.ServiceHub.Logger.Info(string.Format("Template Name: {0} Old version: ={1} new version = {2}", template.Identifier, oldVersion, template.Version));
            }
            return true;
        }

        private static void UpdateTemplateIdentifierAndSignature(IEnumerable<BaseTemplate> templates, Context context, string oldname, string newName)
        {
            // The UPDATE matches rows by the old identifier, so when no row has that name it
            // changes nothing.
            var template = templates.Where(x => x.Identifier == oldname);
            if (template != null)
            {
                using (var statement = context.CreateStatement())
                {
                    // Parameters bind in order: the new identifier, a new signature, and then the
                    // old identifier for the WHERE clause.
                    statement.Prepare(@"
               UPDATE JaldeMex_ProcessExpert_Templatization.Template SET Identifier=?, Signature=? where Identifier = ?");
                    // The returned result is disposed at once, since the UPDATE has nothing to
                    // read.
                    using (statement.Execute(newName, Guid.NewGuid(), oldname)) { }
                }
            }
        }

        private static void UpdateTemplateSignatureAndVersion(BaseTemplate baseTemplate, Context context)
        {
            if (baseTemplate != null)
            {
                using (var statement = context.CreateStatement())
                {
                    statement.Prepare(@"
               UPDATE JaldeMex_ProcessExpert_Templatization.Template SET Version=?, Signature=? where Identifier = ?");
                    using (statement.Execute(new Version(baseTemplate.Version.Major, baseTemplate.Version.Minor, baseTemplate.Version.Build + 1), Guid.NewGuid(), baseTemplate.Identifier)) { }
                }
            }
        }

        #endregion

        #region ICommand Members

        public override ICompletion GetCompletion(IList<string> currents)
        {
            return new CompletionPath();
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("updating the template properties");
        }

        #endregion
    }
}
