/*
 * Adds page and assignment operations to a supervision project: reporting whether any cluster
 * instance still has unassigned supervision tag facets, checking for a viewing lock, and moving
 * page names and descriptions between the project and CSV files. Import and export each open a
 * transaction record and lock both the project and its Generated part under the project Identifier
 * before working on the pages collection. Each of them records its outcome through the current
 * execution context's audit provider. Import returns a summary result of messages, and export
 * returns the path of the temporary file it wrote.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
	#region Namespaces/Usings.

	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;

	using JaldeMex.ProcessExpert.Application;
	using JaldeMex.ProcessExpert.Core;
	using JaldeMex.ProcessExpert.Core.Helper;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data.Locking;
	using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
	using JaldeMex.ProcessExpert.FoundationEssentials.Services;
	using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
	using JaldeMex.ProcessExpert.Instantiation;
	using JaldeMex.ProcessExpert.Project;
	using JaldeMex.ProcessExpert.Project.Interfaces;
	using JaldeMex.ProcessExpert.Vjc.Project.Commands;
	using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
	using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
	using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;

	#endregion

	#region VjcProject.

	/// <summary>
	/// Provides an implementation for a framework project.
	/// </summary>
	public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable, IMultiContainerGeneratable, IRefinable, IAssignable, ISettings, ISupervisionReportable, IReportable
	{
		/// <summary>
		/// Gets a value indicating whether candidate has (one or more) assignments pending.
		/// </summary>        
		private bool IsHavingPendingAssignments
		{
			get
			{
				// With no entries in clusters there is nothing to assign, so no assignment is pending.
				if (!clusters.Any())
				{
					return false;
				}

				// Holds the last instance checked, so that an instance reached again straight
				// after itself is not checked twice.
				Instance assignInst = null;

				foreach (var entity in clusters)
				{
					foreach (TagContainer tagContainer in entity.Tags)
					{
						foreach (var facet in tagContainer.InstanceFacets)
						{
							if (assignInst != null)
							{
								// Only the previous instance is compared, so an instance that
								// comes back after a different one is checked again.
								if (assignInst.Key == facet.Instance.Key)
								{
									continue;
								}
							}

							assignInst = facet.Instance;
							// The cast assumes every facet instance under a cluster tag is an
							// ApplicationInstance, and throws otherwise.
							ApplicationInstance applicationInst = (ApplicationInstance)facet.Instance;

							// Only enabled facets whose parent path starts with
							// "Supervision|Tags", in any letter case, count as assignable.
							IEnumerable<InstanceFacet> supImportFacets = applicationInst.Facets.Where(f => f.IsEnabled && f.ParentPath.StartsWith("Supervision|Tags", StringComparison.OrdinalIgnoreCase));

							// This is true when every such facet is in use, and All also returns
							// true when there are none, so such an instance counts as fully
							// assigned.
							bool nonAssignedFacets = supImportFacets.All(f => f.InUse);
							if (!nonAssignedFacets)
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Determines whether the specified frame identifier can release.
		/// </summary>
		/// <param name="frameId">The frame identifier.</param>
		/// <returns>True/False.</returns>
		public override bool CanRelease(string frameId)
		{
			// Release is allowed only while a lock on this project is owned by the given frame and
			// carries the remark "Viewing", and any other lock is ignored.
			ILock checkProjectLock = SvcExecutionContext.Current.LockProvider.GetLocks(this).Where(s => s.Owner == frameId && s.Remarks == "Viewing").FirstOrDefault();

			return checkProjectLock != null;
		}

		public Result ImportPagesBasedOnCsvFile(string csvFilePath)
		{
			using (var transaction = new TransactionRecord("Import Empty Pages", EntityFullPath, "Import Empty Pages", EntityType, false))
			{
				PageImportSummaryResult result = new PageImportSummaryResult();
				// Both locks are taken before validation, so they are requested even when the file
				// is rejected.
				this.LockForModification(Identifier);
				Generated.LockForModification(Identifier);

				#region Validations.

				bool isValidationSucceeded = true;
				string validationMessage = string.Empty;

				// The extension test is case-sensitive, so "pages.CSV" fails with "Enter a valid
				// file."
				if (!Path.HasExtension(csvFilePath) || Path.GetExtension(csvFilePath) != ".csv")
				{
					isValidationSucceeded = false;
					validationMessage = "Enter a valid file.";
				}
				else if (!File.Exists(csvFilePath))
				{
					isValidationSucceeded = false;
					validationMessage = string.Format(CultureInfo.InvariantCulture, "The entered file does not exist in the given location. Entered path is: {0}.", csvFilePath);
				}
				else
				{
					try
					{
						// An IOException raised while the file is read for validation is reported
						// as the file being in use by another process.
						isValidationSucceeded = VjcProjectHelper.ValidatePageCsvFile(csvFilePath, ref validationMessage);
					}
					catch (System.IO.IOException)
					{
						validationMessage = "The entered file is being used by another process";
						isValidationSucceeded = false;
					}
				}

				#endregion

				if (isValidationSucceeded)
				{
					#region Importing The Pages Based On Csv File.

					List<PageInformation> pagesInformation = VjcProjectHelper.GetPagesInformationFromCsvFile(csvFilePath);

					foreach (PageInformation pageInformation in pagesInformation)
					{
						// Rows without a page name are skipped silently and add no message.
						if (string.IsNullOrEmpty(pageInformation.PageName))
						{
							continue;
						}

						// Names match existing pages in any letter case, so a row named "main" is
						// refused when a page "Main" exists, which gives a warning rather than an
						// error.
						Page checkPage = pages.FirstOrDefault(x => x.Identifier.Equals(pageInformation.PageName, StringComparison.OrdinalIgnoreCase));

						if (checkPage != null)
						{
							NotificationHelper.SendNotification("Create", pageInformation.PageName, string.Format("{0} cannot be created as it already exists", pageInformation.PageName), "Page", false);
							result.Summary.AddWarningMessages(new List<string> { string.Format("{0} cannot be created as it already exists", pageInformation.PageName) });
						}
						else
						{
							Page createPage = VjcProjectHelper.CreatePage(pageInformation, this);

							result.Summary.AddInformatoryMessages(new List<string> { string.Format(CultureInfo.InvariantCulture, "{0} is created", createPage.Identifier) });
						}
					}

					#endregion
				}
				else
				{
					result.IsSuccess = false;

					result.AddErrorMessages(new List<string> { validationMessage });
				}

				// Only errors fail the import and leave the transaction incomplete, while warnings
				// still give success.
				if (result.Summary.ErrorMessages.Any())
				{
					result.IsSuccess = false;
					SvcExecutionContext.Current.AuditProvider.Failed("Failed");
					transaction.Complete = false;
				}
				else if (result.Summary.WarningMessages.Any())
				{
					// When there are warnings, transaction.Complete is not set here, unlike the
					// clean path.
					result.CompletedWithWarnings = true;
					result.IsSuccess = true;
					SvcExecutionContext.Current.AuditProvider.Progress("Completed with warnings");
				}
				else
				{
					SvcExecutionContext.Current.AuditProvider.Progress("Completed");
					SvcExecutionContext.Current.AuditProvider.Success();
					transaction.Complete = true;
				}

				return result;
			}
		}

		public Result ExportPagesToCsvFile()
		{
			// A random name in the temporary folder is used for the file, and its path is returned
			// to the caller.
			string fileName = string.Format(CultureInfo.InvariantCulture, "{0}.csv", Path.GetRandomFileName());
			string temporaryDirectoryFilePath = Path.Combine(Folders.Temporary, fileName);

			// The path is set before writing, so it is still returned when the export fails and
			// IsSuccess is false.
			var result = new ResultObject<string> { Result = temporaryDirectoryFilePath, IsSuccess = true };

			// Any exception, including one from locking or file access, is caught, audited as a
			// failure and reported only through IsSuccess.
			try
			{
				using (var transaction = new TransactionRecord("Export Empty Pages", EntityFullPath, "Export Empty Pages", EntityType, false))
				{
					this.LockForModification(Identifier);
					Generated.LockForModification(Identifier);

					// Every page in pages is exported, header first, one row per page.
					IEnumerable<PageInformation> pagesInformation = pages.Select(x => new PageInformation(x.Identifier, x.Description));

					using (StreamWriter csvFile = new StreamWriter(temporaryDirectoryFilePath))
					{
						// The header row comes first, and null is passed because the page is not
						// read for a header.
						csvFile.WriteLine(CreatePageRow(null, true));

						foreach (var page in pagesInformation)
						{
							csvFile.WriteLine(CreatePageRow(page, false));
						}
					}

					SvcExecutionContext.Current.AuditProvider.Progress("Completed");
					SvcExecutionContext.Current.AuditProvider.Success();
					transaction.Complete = true;
				}
			}
			catch (Exception)
			{
				SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
				SvcExecutionContext.Current.AuditProvider.Failed();
				result.IsSuccess = false;
			}

			return result;
		}

		/// <summary>
		/// Builds one comma-joined line, either the fixed header or a page's name and description.
		/// </summary>
		private static string CreatePageRow(PageInformation page, bool isHeader)
		{
			StringBuilder csvRow = new StringBuilder();

			if (isHeader)
			{
				//Add headers.

				csvRow.Append("Page Name");
				csvRow.Append(",");
				csvRow.Append("Page Description");
			}
			else
			{
				//Add row data.

				csvRow.Append(page.PageName);
				// Values are appended as they stand with no quoting, so the name "Main" and the
				// description "Overview" give "Main,Overview".
				csvRow.Append(",");
				csvRow.Append(page.PageDescription);
			}

			string pageRow = csvRow.ToString();

			return pageRow;
		}

		/// <summary>
		/// Resets the page pending containers to an empty list.
		/// </summary>
		public void SetDefaultValueForPagePendingContainers()
		{
			PagePendingContainers = new List<PagePendingContainer>();
		}
	}
	#endregion
}
