/*
 * Generates code for an executable's target project and then builds the executable, using two
 * separate transactions inside one multi-commit scope. The first transaction runs generation and
 * records whether validation errors occurred and whether the project has compile errors. If there
 * are validation errors, Execute returns early. If there are compile errors, the client is asked
 * whether to continue. PerformBuild then runs the second transaction, which either records a final
 * audit status for a declined build or builds the executable. Build-phase exceptions are wrapped
 * together with the generation result, and the executable's validity is set in a finally block.
 * GenerateAndBuildResult carries both results back to the caller.
 */
namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Core;
    using Project;
    using Project.Commands;
    using Project.Feedback;
    using Project.Interfaces;

    /// <summary>
    /// Generate and build command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class GenerateAndBuild : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the Executable key
        /// </summary>
        [DataMember]
        public long ExecutableKey { get; set; }

        /// <summary>
        /// Gets or sets the boolean value indicating whether or not to indicate Auto assignment
        /// </summary>
        [DataMember]
        public bool IsAutoAssignment { get; set; }

        /// <summary>
        /// Execute
        /// </summary>
        /// <returns>Generation Result</returns>
        public override Result Execute()
        {
            // The constructor fills in an empty GenerateResult and BuildResult, so an early return
            // still gives the caller non-null parts.
            var generateAndBuildResult = new GenerateAndBuildResult();
            // These flags are set inside the transaction lambda and read after it, because the
            // lambda cannot return values.
            var generateFailed = false;
            var compileErrors = false;
            using (IMultiCommitContextScope scope = 
                SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(
                    SvcExecutionContext.Current.DataProvider.Database,
                    SvcExecutionContext.Current.Info))
            {
                scope.ExecuteTransaction(() =>
                {
                    try
                    {
                        // The executable is reopened by ExecutableKey rather than taken from
                        // Target, and PerformBuild reopens it again in its own transaction.
                        var executable = SvcExecutionContext.Current.DataProvider.Open<Executable>(ExecutableKey);
                        //// For applications scenario, exec must be locked for modification as it is modified during build.
                        executable.LockForModification(executable.Identifier);
                        NotificationHelper.SendNotification(
                            "Generate and Build",
                            executable.EntityFullPath,
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", "Generate and Build", executable.NotificationEntity),
                            executable.EntityType,
                            true);
                        SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                        var project = executable.Parent.TargetProject;
                        // The command's auto-assignment flag is copied onto the project before
                        // Generate runs.
                        project.IsAutoAssignment = IsAutoAssignment;

                        var result = ((IGeneratable) project).Generate(true);

                        generateAndBuildResult.GenerateResult = result;
                        // CompileErrors is captured here so the decision about asking the client
                        // can be made after this transaction ends.
                        compileErrors = project.CompileErrors;

                        // Though analyze comes before build, we need to disable the long operations here because we
                        // do not want Analyze warning status to be overwritten by the subsequent build operation.
                        if (generateAndBuildResult.GenerateResult.ValidationResults.Any()
                        && generateAndBuildResult.GenerateResult.ValidationResults.First().ValidationErrorMessages.Any())
                        {
                            // Only the first validation result's error messages are checked. For
                            // example, results [A without errors, B with errors] do not stop the
                            // build.
                            generateFailed = true;
                            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                            SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                        }

                        // These two calls run on both the failed and the normal path, after any
                        // warning above has been recorded.
                        SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    }
                    catch (Exception)
                    {
                        // Any exception during generation ends the long operation, marks the audit
                        // failed and propagates, so no build is attempted.
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        throw;
                    }
                });

                if (generateFailed)
                {
                    // The returned result holds the generation output, while the BuildResult is
                    // still the empty one from the constructor.
                    return generateAndBuildResult;
                }

                // Build should proceed in the (non-cowboy) case when there are analyze errors but no compile errors.
                bool proceedBuild = true;
                // Without compile errors the client is not asked and proceedBuild stays true.
                if (compileErrors)
                {
                    try
                    {
                        SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                        var feedback = new GenerateFeedback();

                        var feedbackReply = 
                            (GenerateFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback);

                        // The client's reply alone decides whether the build runs.
                        proceedBuild = feedbackReply.Result;
                    }
                    catch (OperationTimedOutException)
                    {
                        // A timeout waiting for the reply is recorded as a failure; other
                        // exceptions propagate without an audit update here.
                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        throw;
                    }
                }

                // PerformBuild runs even when the build is declined, because it records the final
                // audit status for that case.
                PerformBuild(scope, proceedBuild, generateAndBuildResult);
            }

            return generateAndBuildResult;
        }

        /// <summary>
        /// PerformBuild method separated out from generate to prevent long running transaction.
        /// </summary>
        /// <param name="scope">MultiCommit Scope to be used to perform the transaction.</param>
        /// <param name="proceedBuild">Flag indicating whether or not to proceed with build.</param>
        /// <param name="result">Result of the command execution.</param>
        private void PerformBuild(IMultiCommitContextScope scope, bool proceedBuild, GenerateAndBuildResult result)
        {
            // This flag is set in the catch blocks and read in finally to choose how validity is
            // recorded.
            var isBuildException = false;
            scope.ExecuteTransaction(() =>
            {
                var executable = SvcExecutionContext.Current.DataProvider.Open<Executable>(ExecutableKey);

                try
                {
                    // For a declined build, the status is chosen as follows. Any analyze error on
                    // any result marks the audit failed with analyze errors. Otherwise, warnings
                    // on the first result give a warning. Otherwise, or when there are no results
                    // at all, the audit is marked not successful.
                    if (!proceedBuild)
                    {
                        if (result.GenerateResult.ValidationResults.Any())
                        {
                            if (result.GenerateResult.ValidationResults.Any(
                                (v) => !string.IsNullOrEmpty(v.AnalyzeErrorMessage)))
                            {
                                SvcExecutionContext.Current.AuditProvider.Failed("Completed with analyze errors");
                            }
                            else if (result.GenerateResult.ValidationResults.First().ValidationWarningMessages.Any())
                            {
                                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                            }
                            else
                            {
                                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            }
                        }
                        else
                        {
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        }

                        // Returning still runs the finally block, which sets validity from the
                        // constructor's empty BuildResult.
                        return;
                    }

                    SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                    NotificationHelper.SendNotification(
                        "Generate and Build",
                        executable.EntityFullPath,
                        string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Starting build operation..."),
                        "Executable");


                    // The long operation is enabled for the build and disabled again on success or
                    // in the first two catch blocks.
                    SvcExecutionContext.Current.AuditProvider.EnableLongOperation();

                    bool canBuild = executable.CanBuild(out string reason);
                    // When CanBuild reports false, BuildAll is called instead of Build.
                    result.BuildResult = canBuild ? executable.Build() : executable.BuildAll();

                    // A warning comes from any of three sources: generation flagged warnings,
                    // warnings on the first validation result, or warnings in the build summary.
                    if (result.GenerateResult.CompletedWithWarnings
                        || (result.GenerateResult.ValidationResults.Any()
                        && result.GenerateResult.ValidationResults.First().ValidationWarningMessages.Any())
                        || result.BuildResult.Summary.WarningMessages.Any())
                    {
                        SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                    }
                    else
                    {
                        SvcExecutionContext.Current.AuditProvider.Success("Completed");
                    }

                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                }
                catch (BuildException ex)
                {
                    isBuildException = true;
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
                    // The exception message is added to the summary record, which travels inside
                    // the wrapping exception together with the generation result.
                    ex.SummaryRecord.AddErrorMessages(new List<string> { ex.Message });
                    throw new GenerateAndBuildException(ex.Message, result.GenerateResult, ex.SummaryRecord);
                }
                catch (ConcurrentUsageException)
                {
                    isBuildException = true;
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    string notificationMessage =
                        string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Build for {0} is skipped - locked for modification.",
                            executable.Identifier);
                    NotificationHelper.SendNotification(
                        "Generate and Build",
                        executable.EntityFullPath,
                        notificationMessage,
                        executable.EntityType);
                    // Notification queueing is switched off before the warning status is recorded,
                    // and the original exception is then rethrown unchanged.
                    SvcExecutionContext.Current.AuditProvider.QueueNotifications = false;
                    SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                    throw;
                }
                catch (AbortException)
                {
                    isBuildException = true;
                    if (BrandingResourceMapper.IsInstalledProductLite)
                    {
                        executable.CleanupGeneratedFilesOnAbort();
                    }
                    // The wrapping exception keeps the generation result, since generation
                    // finished before the abort.
                    throw
                        new GenerateAndBuildAbortException("Generation is completed but only the build is aborted!", result.GenerateResult);
                }
                finally
                {
                    // The status when generate and build, generation succeed, while build has error are error
                    if (isBuildException)
                    {
                        // Only the three caught exception types set this flag. Any other exception
                        // leaves it false, so SetValidityStatus runs with whatever BuildResult
                        // holds at that point.
                        executable.SetErrorValidity();
                    }

                    if (!isBuildException)
                    {
                        executable.SetValidityStatus(result.BuildResult);
                    }
                }
            });
        }

        /// <summary>
        /// Indicates whether or not a command can execute
        /// </summary>
        /// <returns>Boolean that indicates whether or not command can execute</returns>
        public override bool CanExecute()
        {
            var canGenerateAndBuild = (Target as Executable).CanGenerateAndBuild(out string reason);
            // The reason is kept for display whether or not the command is enabled.
            ReasonIfDisabled = reason;
            return canGenerateAndBuild;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Generate and Build";
        }
    }

    /// <summary>
    /// Represents a Generate and Build Result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class GenerateAndBuildResult : Result
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateAndBuildResult"/> class.
        /// </summary>
        public GenerateAndBuildResult()
        {
            // Both parts are created up front so callers never see null results when generation
            // fails or the build is skipped.
            GenerateResult = new GenerationResult();
            this.BuildResult = new BuildResult();
        }

        /// <summary>
        /// Gets or sets the generate result for generate and build.
        /// </summary>
        [DataMember]
        public GenerationResult GenerateResult { get; set; }

        /// <summary>
        /// Gets or sets the build result for generate and build.
        /// </summary>
        [DataMember]
        public BuildResult BuildResult { get; set; }
    }
}
