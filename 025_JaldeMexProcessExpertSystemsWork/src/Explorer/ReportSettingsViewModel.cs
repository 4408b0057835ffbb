/*
 * Backs a report settings dialog. It holds the cover-page text, page layout, logo and output path,
 * fills them first with defaults and then with any stored report template for the parent system,
 * and checks them through IDataErrorInfo. Each validation lookup also works out whether the OK
 * button may be enabled and reports that through OnEnableOkButton. Commands bound to the view open
 * file dialogs for the logo and the output file, switch the output extension between pdf and doc,
 * and record the chosen orientation and page size. GetCoverPage draws the current settings as a
 * PDF cover page with iTextSharp in the temporary folder, converts it to XPS with Spire.Pdf and
 * returns the XPS path.
 */
namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
   using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
   using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
   using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
   using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
   using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
   using JaldeMex.ProcessExpert.Systems;
   using JaldeMex.ProcessExpert.Systems.Queries;
   using JaldeMex.ProcessExpert.Systems.ReportGeneration;
   using System;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Windows.Controls;
   using Microsoft.Win32;
   using iTextSharp.text;
   using iTextSharp.text.pdf;
   using Source.Resources;
   using System.Drawing;
   using Spire.Pdf;
   using JaldeMex.ProcessExpert.Utilities.MVVM;

   /// <summary>
   /// Every bound string and flag below uses the same setter pattern: it stores the value and
   /// raises a change only when the value differs, so setting an equal value triggers no
   /// notification or re-validation.
   /// </summary>
   public class ReportSettingsViewModel : ViewModelBase, IDataErrorInfo
   {
      #region Properties used

      /// <summary>
      /// Supplies the Frame for the base class, the Identifier used in the default file name, and
      /// the Model that serves as the template query target and whose Identifier is the cover-page
      /// subtitle.
      /// </summary>
      public PeSystemViewModel ParentViewModel
      {
         get;
         set;
      }

      string customerName;
      [RaisePropertyChanged]
      public string CustomerName
      {
         get { return this.customerName; }
         set
         {
            if (this.customerName != value)
            {
               this.customerName = value;
               this.RaiseViewModelPropertyChanged("CustomerName");
            }
         }
      }

      string siteName;
      [RaisePropertyChanged]
      public string SiteName
      {
         get { return this.siteName; }
         set
         {
            if (this.siteName != value)
            {
               this.siteName = value;
               this.RaiseViewModelPropertyChanged("SiteName");
            }
         }
      }

      string reportDescription;
      [RaisePropertyChanged]
      public string ReportDescription
      {
         get { return this.reportDescription; }
         set
         {
            if (this.reportDescription != value)
            {
               this.reportDescription = value;
               this.RaiseViewModelPropertyChanged("ReportDescription");
            }
         }
      }

      string reportHeader;
      [RaisePropertyChanged]
      public string ReportHeader
      {
         get { return this.reportHeader; }
         set
         {
            if (this.reportHeader != value)
            {
               this.reportHeader = value;
               this.RaiseViewModelPropertyChanged("ReportHeader");
            }
         }
      }

      string reportFooter;
      [RaisePropertyChanged]
      public string ReportFooter
      {
         get { return this.reportFooter; }
         set
         {
            if (this.reportFooter != value)
            {
               this.reportFooter = value;
               this.RaiseViewModelPropertyChanged("ReportFooter");
            }
         }
      }

      /// <summary>
      /// The code treats this flag as the switch for output type: SelectReportType,
      /// SetDefaultReportPath and SetSelectedPath read only IsPdfReport and take false to mean
      /// Word.
      /// </summary>
      bool isPdfReport;
      [RaisePropertyChanged]
      public bool IsPdfReport
      {
         get { return this.isPdfReport; }
         set
         {
            if (this.isPdfReport != value)
            {
               this.isPdfReport = value;
               this.RaiseViewModelPropertyChanged("IsPdfReport");
            }
         }
      }

      /// <summary>
      /// Set directly only when a stored template is loaded; every other path reads IsPdfReport
      /// alone.
      /// </summary>
      bool isWordReport;
      [RaisePropertyChanged]
      public bool IsWordReport
      {
         get { return this.isWordReport; }
         set
         {
            if (this.isWordReport != value)
            {
               this.isWordReport = value;
               this.RaiseViewModelPropertyChanged("IsWordReport");
            }
         }
      }

      string reportAuthor;
      [RaisePropertyChanged]
      public string ReportAuthor
      {
         get { return this.reportAuthor; }
         set
         {
            if (this.reportAuthor != value)
            {
               this.reportAuthor = value;
               this.RaiseViewModelPropertyChanged("ReportAuthor");
            }
         }
      }


      string logoPath;
      [RaisePropertyChanged]
      public string LogoPath
      {
         get { return this.logoPath; }
         set
         {
            if (this.logoPath != value)
            {
               this.logoPath = value;
               this.RaiseViewModelPropertyChanged("LogoPath");
            }
         }
      }

      /// <summary>
      /// Holds "pdf" or "doc", the extension last applied to ReportPath, so SelectReportType can
      /// tell whether the selected type has actually changed.
      /// </summary>
      string fileFormat;
      [RaisePropertyChanged]
      public string FileFormat
      {
         get { return this.fileFormat; }
         set
         {
            if (this.fileFormat != value)
            {
               this.fileFormat = value;
               this.RaiseViewModelPropertyChanged("FileFormat");
            }
         }
      }

      /// <summary>
      /// The logo file that is handed to the cover page's page event and checked for existence and
      /// pixel size by the LogoClientPath validation.
      /// </summary>
      string logoClientPath;
      [RaisePropertyChanged]
      public string LogoClientPath
      {
         get { return this.logoClientPath; }
         set
         {
            if (this.logoClientPath != value)
            {
               this.logoClientPath = value;
               this.RaiseViewModelPropertyChanged("LogoClientPath");
            }
         }
      }

      string reportPath;
      [RaisePropertyChanged]
      public string ReportPath
      {
         get { return this.reportPath; }
         set
         {
            if (this.reportPath != value)
            {
               this.reportPath = value;
               this.RaiseViewModelPropertyChanged("ReportPath");
            }
         }
      }

      string orientation;
      [RaisePropertyChanged]
      public string Orientation
      {
         get { return this.orientation; }
         set
         {
            if (this.orientation != value)
            {
               this.orientation = value;
               this.RaiseViewModelPropertyChanged("Orientation");
            }
         }
      }

      /// <summary>
      /// The option strings here must match the case labels in SetPageSizeAndOrientation exactly,
      /// or the page layout stays at its constructor default.
      /// </summary>
      ObservableCollection<string> orientations;
      [RaisePropertyChanged]
      public ObservableCollection<string> Orientations
      {
         get { return this.orientations; }
         set
         {
            if (this.orientations != value)
            {
               this.orientations = value;
               this.RaiseViewModelPropertyChanged("Orientations");
            }
         }
      }

      string pageSize;
      [RaisePropertyChanged]
      public string PageSize
      {
         get { return this.pageSize; }
         set
         {
            if (this.pageSize != value)
            {
               this.pageSize = value;
               this.RaiseViewModelPropertyChanged("PageSize");
            }
         }
      }

      /// <summary>
      /// As with Orientations, "A3" and "A4" must match the case labels in
      /// SetPageSizeAndOrientation.
      /// </summary>
      ObservableCollection<string> pageSizes;
      [RaisePropertyChanged]
      public ObservableCollection<string> PageSizes
      {
         get { return this.pageSizes; }
         set
         {
            if (this.pageSizes != value)
            {
               this.pageSizes = value;
               this.RaiseViewModelPropertyChanged("PageSizes");
            }
         }
      }

      #endregion

      private RelayCommand<SelectionChangedEventArgs> orientationSelectionChangedCommand;

      public RelayCommand<SelectionChangedEventArgs> OrientationSelectionChangedCommand
      {
         get
         {
            // Built on first access and then reused, so every binding that reads the property gets
            // the same command instance.
            orientationSelectionChangedCommand = orientationSelectionChangedCommand ?? new RelayCommand<SelectionChangedEventArgs>(OnOrientationSelectionChangedCommand);
            return orientationSelectionChangedCommand;
         }
      }

      /// <summary>
      /// Takes the first newly selected item from the event. The Any check only looks at the option
      /// list, not at args.AddedItems.
      /// </summary>
      private void OnOrientationSelectionChangedCommand(SelectionChangedEventArgs args)
      {
         if (Orientations.Any())
         {
            this.Orientation = args.AddedItems[0]?.ToString();
         }
      }

      private RelayCommand<SelectionChangedEventArgs> pageSizeSelectionChangedCommand;

      public RelayCommand<SelectionChangedEventArgs> PageSizeSelectionChangedCommand
      {
         get
         {
            // Lazily created and cached, in the same way as the orientation command.
            pageSizeSelectionChangedCommand = pageSizeSelectionChangedCommand ?? new RelayCommand<SelectionChangedEventArgs>(OnPageSizeSelectionChangedCommand);
            return pageSizeSelectionChangedCommand;
         }
      }

      /// <summary>
      /// Copies the first newly selected page size string into PageSize.
      /// </summary>
      private void OnPageSizeSelectionChangedCommand(SelectionChangedEventArgs args)
      {
         if (PageSizes.Any())
         {
            this.PageSize = args.AddedItems[0]?.ToString();
         }
      }

      private RelayCommand logoPathCommand;

      public RelayCommand SelectLogoPathCommand
      {
         get
         {
            this.logoPathCommand = this.logoPathCommand ?? new RelayCommand(this.SelectLogoPath);
            return this.logoPathCommand;
         }
      }

      /// <summary>
      /// Lets the user pick a bmp, jpg or png logo. LogoClientPath changes only when the dialog
      /// returns true, so cancelling keeps the previous logo.
      /// </summary>
      private void SelectLogoPath()
      {
         OpenFileDialog openFileDialog = new OpenFileDialog();
         openFileDialog.Filter = "Image File (*.bmp; *.jpg; *.png)|*.bmp; *.jpg; *.png";
         // Opens in the folder of the current logo when one is set, otherwise at the root of drive
         // C.
         openFileDialog.InitialDirectory = !string.IsNullOrWhiteSpace(LogoClientPath) ? Path.GetDirectoryName(LogoClientPath) : "C:\\";
         bool? result = openFileDialog.ShowDialog();
         if (result == true)
         {
            this.LogoClientPath = openFileDialog.FileName;
         }
      }

      private RelayCommand reportPathCommand;

      public RelayCommand SelectReportPathCommand
      {
         get
         {
            this.reportPathCommand = this.reportPathCommand ?? new RelayCommand(this.SelectReportPath);
            return this.reportPathCommand;
         }
      }

      /// <summary>
      /// Set to the user's Personal folder in the constructor. It is the base of the default output
      /// path and the save dialog's fallback starting folder.
      /// </summary>
      private string defaultReportPath;

      /// <summary>
      /// Builds the file name from the parent's Identifier and the current type. For example,
      /// Identifier "Mixer1" with IsPdfReport true gives "Mixer1.pdf" inside the Personal folder.
      /// </summary>
      private void SetDefaultReportPath()
      {
         string reportType = IsPdfReport ? "pdf" : "doc";
         string reportName = string.Format(CultureInfo.CurrentCulture, "{0}.{1}", ParentViewModel.Identifier, reportType);
         ReportPath = Path.Combine(defaultReportPath, reportName);
      }

      /// <summary>
      /// Returns false and records an error when the path names a folder that does not exist. A
      /// null, empty or blank path passes here, because the indexer reports emptiness separately.
      /// </summary>
      public bool ValidateReportPath()
      {
         /// Validate report path to ensure directory exists before generating a report
         bool result = true;
         if (!string.IsNullOrWhiteSpace(ReportPath) && !Directory.Exists(Path.GetDirectoryName(ReportPath)))
         {
            result = false;
            // A failed Result carrying the directory message is passed to the base ValidateObject
            // under the ReportPath key, which makes the error visible to the view.
            Result stub = new Result
            {
               IsSuccess = false,
               ReasonForFailure = SystemsTextResources.DirectoryDoesntExists,
            };
            this.ValidateObject(stub, "ReportPath");
         }

         return result;
      }

      /// <summary>
      /// An empty result means the dialog was cancelled, so the current path and any recorded
      /// errors are left as they are.
      /// </summary>
      private void SelectReportPath()
      {
         string fullName = this.SetSelectedPath(ReportPath);
         if (!string.IsNullOrEmpty(fullName))
         {
            this.ReportPath = fullName;
            // Clears errors recorded under ReportPath, such as the missing-directory error from
            // ValidateReportPath, because the dialog supplied a new path.
            base.RemoveValidationErrors(nameof(ReportPath));
         }
      }

      /// <summary>
      /// Shows a save dialog filtered to the current report type and returns the chosen full path
      /// with the right extension, or an empty string when the user cancels.
      /// </summary>
      public string SetSelectedPath(string currentPath)
      {
         const string pdfFilter = "Pdf File (*.pdf)|*.pdf";
         const string wordFilter = "Word File (*.doc)|*.doc";
         var pdfExtension = "pdf";
         var wordExtension = "doc";
         var selectedPath = string.Empty;
         string currentPathDirectory = Path.GetDirectoryName(currentPath);
         // The dialog starts in the folder of currentPath when that folder exists, otherwise in
         // the Personal folder. The proposed file name keeps the current name without its
         // extension.
         SaveFileDialog saveFileDialog = new SaveFileDialog()
         {
            FileName = Path.GetFileNameWithoutExtension(currentPath),
            Filter = IsPdfReport ? pdfFilter : wordFilter,
            DefaultExt = IsPdfReport ? pdfExtension : wordExtension,
            AddExtension = true,
            InitialDirectory = !string.IsNullOrWhiteSpace(currentPath) && Directory.Exists(currentPathDirectory)
                  ? currentPathDirectory
                  : this.defaultReportPath
         };

         bool? dialogResult = saveFileDialog.ShowDialog();
         if (dialogResult == true)
         {
            // AddExtension does not stop the user from typing another extension, so the expected
            // one is appended. For example, "Pump.txt" with a PDF report gives "Pump.txt.pdf",
            // while "Pump.pdf" is returned as it is.
            if (Path.GetExtension(saveFileDialog.FileName).TrimStart('.') != saveFileDialog.DefaultExt)
            {
               selectedPath = saveFileDialog.FileName + "." + saveFileDialog.DefaultExt;
            }
            else
            {
               selectedPath = saveFileDialog.FileName;
            }
         }

         return selectedPath;
      }

      private RelayCommand reportTypeCommand;

      public RelayCommand SelectReportTypeCommand
      {
         get
         {
            // Cached after first use, like the other commands.
            this.reportTypeCommand = this.reportTypeCommand ?? new RelayCommand(this.SelectReportType);
            return this.reportTypeCommand;
         }
      }

      /// <summary>
      /// Runs when the user switches between PDF and Word. It swaps the extension of ReportPath to
      /// match and then checks the folder again.
      /// </summary>
      private void SelectReportType()
      {
         // Nothing to do when FileFormat already matches the selected flag, which prevents a
         // repeated extension rewrite.
         if ((FileFormat == "pdf" && IsPdfReport)
            || (FileFormat == "doc" && IsWordReport))
         {
            return;
         }

         // Example: with ReportPath "Docs\Pump.pdf" and Word selected, FileFormat becomes "doc"
         // and the path becomes "Docs\Pump.doc", keeping the folder and base name.
         FileFormat = IsPdfReport ? "pdf" : "doc";
         // change extension in report path
         string dir = Path.GetDirectoryName(ReportPath);
         string filename = Path.GetFileNameWithoutExtension(ReportPath);
         string reportName = string.Format(CultureInfo.CurrentCulture, "{0}.{1}", filename, FileFormat);

         ReportPath = Path.Combine(dir, reportName);

         // validate report path directory 
         this.ValidateReportPath();
      }

      /// <summary>
      /// Listeners receive true when every required field is filled and the header and footer are
      /// within 20 characters, otherwise false.
      /// </summary>
      public delegate void EnableOkButton(object sender, bool enable);

      public event EnableOkButton OnEnableOkButton;

      /// <summary>
      /// Helvetica black fonts for the cover page: 22 bold for the title, 16 bold for the
      /// identifier, 12 bold for customer, site and the description label, 12 normal for author and
      /// date, and 8 normal for the description body.
      /// </summary>
      private iTextSharp.text.Font titleFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 22, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
      private iTextSharp.text.Font subTitleFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 16, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
      private iTextSharp.text.Font font = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 8, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
      private iTextSharp.text.Font contentFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 8, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
      private iTextSharp.text.Font headerFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 12, iTextSharp.text.Font.BOLD, BaseColor.BLACK);
      private iTextSharp.text.Font headerContentFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
      private iTextSharp.text.Font subHeaderFont = new iTextSharp.text.Font(iTextSharp.text.Font.FontFamily.HELVETICA, 10, iTextSharp.text.Font.BOLD, BaseColor.BLACK);

      /// <summary>
      /// defaultReportPath must be set before LoadDataContext, because LoadDataContext calls
      /// SetDefaultReportPath, which combines that folder with the file name.
      /// </summary>
      public ReportSettingsViewModel(PeSystemViewModel viewModel)
         : base(viewModel.Frame)
      {
         this.ParentViewModel = viewModel;
         this.defaultReportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
         this.LoadDataContext(viewModel);
      }

      /// <summary>
      /// Fills the option lists, applies defaults, and then overwrites them with the stored
      /// template when the query returns one.
      /// </summary>
      private void LoadDataContext(PeSystemViewModel viewModel)
      {
         this.Orientations = new ObservableCollection<string>();
         Orientations.Add("Portrait");
         Orientations.Add("Landscape");

         this.PageSizes = new ObservableCollection<string>();
         this.PageSizes.Add("A3");
         this.PageSizes.Add("A4");

         // Defaults for the text fields, A4 landscape layout, a logo file under the application's
         // Resources folder, and PDF output.
         this.CustomerName = SystemsTextResources.DefaultText;
         this.SiteName = SystemsTextResources.DefaultText;
         this.ReportDescription = SystemsTextResources.DefaultText;
         this.ReportHeader = SystemsTextResources.DefaultText;
         this.ReportFooter = SystemsTextResources.DefaultText;
         this.ReportAuthor = SystemsTextResources.DefaultText;
         this.Orientation = "Landscape";
         this.PageSize = "A4";
         this.LogoClientPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\ZallanexLogo.jpg");
         this.FileFormat = "pdf";
         this.IsPdfReport = true;
         // Runs after IsPdfReport is set to true, so the default path ends in ".pdf".
         this.SetDefaultReportPath();

         GetReportTemplate query = new GetReportTemplate()
         {
            Target = viewModel.Model
         };
         // Asks the domain service for the report template stored for the parent's model.
         var queryInvocation = Frame.DomainObjectService.ExecuteQuery(query);
         // A null invocation, a result of another type, or a null template leaves all the defaults
         // in place.
         if (queryInvocation != null && queryInvocation.Result != null)
         {
            var reportTemplateResult = queryInvocation.Result as ResultObject<ReportTemplate>;
            if (reportTemplateResult != null)
            {
               var reportTemplate = reportTemplateResult.Result;
               if (reportTemplate != null)
               {
                  // Each template field replaces its default unconditionally, including
                  // ReportPath, which takes the template's FileName.
                  this.CustomerName = reportTemplate.CustomerName;
                  this.SiteName = reportTemplate.CustomerSiteName;
                  this.ReportDescription = reportTemplate.Description;
                  this.ReportHeader = reportTemplate.Header;
                  this.ReportFooter = reportTemplate.Footer;
                  this.ReportAuthor = reportTemplate.Author;
                  this.ReportPath = reportTemplate.FileName;
                  this.Orientation = reportTemplate.PageOrientation;
                  this.PageSize = reportTemplate.PageSize;
                  this.LogoClientPath = reportTemplate.ImageLogo;
                  this.FileFormat = reportTemplate.FileFormat;
                  // Brings both flags in line with the stored format. Any value other than "pdf"
                  // or "doc" leaves the default flags, PDF on and Word off.
                  if (FileFormat.Equals("pdf"))
                  {
                     IsPdfReport = true;
                     IsWordReport = false;
                  }
                  else if (FileFormat.Equals("doc"))
                  {
                     IsWordReport = true;
                     IsPdfReport = false;
                  }
               }
            }
         }
      }

      /// <summary>
      /// To validate all the entries before enabling the OK button
      /// </summary>
      public string Error { get { return this[string.Empty]; } }

      /// <summary>
      /// To validate all the textboxes for empty string and also for report header and footer for maximum 20 chars
      /// </summary>
      /// <param name="columnName">The TextBox Name</param>
      /// <returns>The validation message string</returns>
      public string this[string columnName]
      {
         // IDataErrorInfo lookup. It returns the message for one property, or null when that
         // property is valid, and also re-evaluates the OK button on every call.
         get
         {
            string result = null;
            // Property names without a case, including the empty string used by Error, produce no
            // message but still reach the OK-button check below.
            switch (columnName)
            {
               case "CustomerName":
                  if (string.IsNullOrEmpty(this.CustomerName))
                  {
                     result = SystemsTextResources.EmptyCustomerName;
                  }

                  break;
               case "SiteName":
                  if (string.IsNullOrEmpty(this.SiteName))
                  {
                     result = SystemsTextResources.EmptySiteName;
                  }

                  break;
               case "ReportDescription":
                  if (string.IsNullOrEmpty(this.ReportDescription))
                  {
                     result = SystemsTextResources.EmptyReportDescription;
                  }

                  break;
               // Header and footer must be non-empty and at most 20 characters. For example, a
               // 21-character header returns MaximumHeaderLength.
               case "ReportHeader":
                  if (string.IsNullOrEmpty(this.ReportHeader))
                  {
                     result = SystemsTextResources.EmptyReportHeader;
                  }
                  else if (this.ReportHeader.Length > 20)
                  {
                     result = SystemsTextResources.MaximumHeaderLength;
                  }

                  break;
               case "ReportFooter":
                  if (string.IsNullOrEmpty(this.ReportFooter))
                  {
                     result = SystemsTextResources.EmptyReportFooter;
                  }
                  else if (this.ReportFooter.Length > 20)
                  {
                     result = SystemsTextResources.MaximumFooterLength;
                  }

                  break;

               // The logo must name an existing file whose image is at most 350 pixels wide and
               // 175 pixels tall.
               case "LogoClientPath":
                  if (string.IsNullOrEmpty(LogoClientPath))
                  {
                     result = SystemsTextResources.EmptyLogoPath;
                  }
                  else if (!File.Exists(LogoClientPath))
                  {
                     this.LogoClientPath = string.Empty;
                     result = SystemsTextResources.EmptyLogoPath;
                  }
                  else
                  {
                     // The image is disposed after its size is read. For example, a 400x100 image
                     // fails the width rule and a 300x200 image fails the height rule, and in both
                     // cases the path is cleared.
                     using (System.Drawing.Image img = System.Drawing.Image.FromFile(LogoClientPath))
                     {
                        if (img.Width > 350)
                        {
                           this.LogoClientPath = string.Empty;
                           result = SystemsTextResources.MaximumLogoWidth;
                        }
                        else if (img.Height > 175)
                        {
                           this.LogoClientPath = string.Empty;
                           result = SystemsTextResources.MaximumLogoHeight;
                        }
                     }
                  }

                  break;

               case "ReportPath":
                  if (string.IsNullOrEmpty(this.ReportPath))
                  {
                     result = SystemsTextResources.EmptyReportPath;
                  }

                  break;

               case "ReportAuthor":
                  if (string.IsNullOrEmpty(this.ReportAuthor))
                  {
                     result = SystemsTextResources.EmptyReportAuthor;
                  }

                  break;
            }

            // This test uses IsNullOrWhiteSpace, which is stricter than the per-field checks. A
            // blank-only customer name gets no message above but still disables OK. The whitespace
            // checks come first, so the Length reads never see null.
            if (this.OnEnableOkButton != null)
            {
               if (!string.IsNullOrWhiteSpace(this.CustomerName) && !string.IsNullOrWhiteSpace(this.SiteName) && !string.IsNullOrWhiteSpace(this.ReportDescription)
                  && !string.IsNullOrWhiteSpace(this.ReportHeader) && !string.IsNullOrWhiteSpace(this.ReportFooter) && !string.IsNullOrWhiteSpace(this.LogoClientPath) 
                  && !string.IsNullOrWhiteSpace(this.ReportPath) && !string.IsNullOrWhiteSpace(this.ReportAuthor) && this.ReportHeader.Length <= 20 
                  && this.ReportFooter.Length <= 20)
               {
                  this.OnEnableOkButton(this, true);
               }
               else
               {
                  this.OnEnableOkButton(this, false);
               }
            }

            return result;
         }
      }

      public string GetCoverPage()
      {
         try
         {
            // The PDF always goes to the same temporary file name, and any existing copy is
            // deleted first.
            string tempLocation = string.Format(CultureInfo.CurrentCulture, "CoverPage.pdf");
            string fullPath = Path.Combine(Folders.Temporary, tempLocation);
            if (File.Exists(fullPath))
            {
               File.Delete(fullPath);
            }

            using (FileStream fs = new FileStream(fullPath, FileMode.Create))
            {
               // Starts as A4 landscape, with margins in points of 0 on the left and right, 95 at
               // the top and 65 at the bottom. CreateCoverPage may change the page size before the
               // document is opened.
               using (Document document = new Document(iTextSharp.text.PageSize.A4.Rotate(), 0, 0, 95, 65))
               {
                  using (PdfWriter writer = PdfWriter.GetInstance(document, fs))
                  {
                     this.CreateCoverPage(document, writer, fs);
                  }
               }
            }

            // Spire.Pdf loads the finished PDF only after the using blocks above have closed the
            // iTextSharp objects and the stream. It then saves the file as XPS.
            Spire.Pdf.PdfDocument doc = new Spire.Pdf.PdfDocument();
            doc.LoadFromFile(fullPath);
            // A new GUID names each XPS file, so repeated calls produce separate files rather than
            // overwriting one.
            string xpsTempLocation = string.Format(CultureInfo.CurrentCulture, "{0}.{1}", Convert.ToString(Guid
                  .NewGuid()), "xps");
            string xpsFilePath = Path.Combine(Folders.Temporary, xpsTempLocation);
            if (File.Exists(xpsFilePath))
            {
               File.Delete(xpsFilePath);
            }

            doc.SaveToFile(xpsFilePath, Spire.Pdf.FileFormat.XPS);
            doc.Close();

            return xpsFilePath;
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }

      /// <summary>
      /// Order matters: the page event and the page size must be in place before Open, because both
      /// apply to pages started after that point.
      /// </summary>
      private void CreateCoverPage(Document document, PdfWriter writer, FileStream fs)
      {
         // Attaches a page event built from the header, footer and logo path stored in this view
         // model.
         writer.PageEvent = new PDFPage(reportHeader, reportFooter, logoClientPath);

         //// Sets the page size and orientation for A3/A4, Portrait/Landscape
         this.SetPageSizeAndOrientation(document);

         document.Open();

         //// Prints the report header content.
         this.PrintStartInfo(document, writer);
         document.Close();
      }

      /// <summary>
      /// Maps the PageSize and Orientation strings to iTextSharp sizes, with landscape as the
      /// rotated size. An unmatched combination leaves the size given in the constructor, A4
      /// landscape.
      /// </summary>
      private void SetPageSizeAndOrientation(Document document)
      {
         switch (PageSize)
         {
            case "A3":
               switch (Orientation)
               {
                  case "Portrait":
                     document.SetPageSize(iTextSharp.text.PageSize.A3);
                     break;
                  case "Landscape":
                     document.SetPageSize(iTextSharp.text.PageSize.A3.Rotate());
                     break;
               }

               break;

            case "A4":
               switch (Orientation)
               {
                  case "Portrait":
                     document.SetPageSize(iTextSharp.text.PageSize.A4);
                     break;
                  case "Landscape":
                     document.SetPageSize(iTextSharp.text.PageSize.A4.Rotate());
                     break;
               }

               break;

            default:
               break;
         }
      }

      /// <summary>
      /// Builds the cover page from three single-column tables. The heading table holds the title,
      /// the identifier, the customer, the site and the description label. A bordered box holds the
      /// description, and a final table holds the author and the generation time.
      /// </summary>
      private void PrintStartInfo(Document document, PdfWriter writer)
      {
         PdfPTable headertable = new PdfPTable(1);
         PdfPCell cell = new PdfPCell(new Phrase("ECOSTRUXURE PROCESS EXPERT REPORT", this.titleFont));
         PdfPCell cell2 = new PdfPCell(new Phrase(this.ParentViewModel.Model.Identifier, this.subTitleFont));
         // One blank cell is reused as a vertical spacer between rows, and it is added several
         // times.
         PdfPCell cell3 = new PdfPCell(new Paragraph(" "));
         PdfPCell cell4 = new PdfPCell(new Phrase(this.CustomerName, this.headerFont));
         PdfPCell cell5 = new PdfPCell(new Phrase(this.SiteName, this.headerFont));
         PdfPCell cell6 = new PdfPCell(new Phrase("Report Description :", this.headerFont));

         cell.Border = 0;
         cell2.Border = 0;
         cell3.Border = 0;
         cell4.Border = 0;
         cell5.Border = 0;
         cell6.Border = 0;
         cell.HorizontalAlignment = Element.ALIGN_CENTER;
         cell2.HorizontalAlignment = Element.ALIGN_CENTER;
         cell3.HorizontalAlignment = Element.ALIGN_CENTER;
         cell4.HorizontalAlignment = Element.ALIGN_CENTER;
         cell5.HorizontalAlignment = Element.ALIGN_CENTER;
         cell6.HorizontalAlignment = Element.ALIGN_LEFT;

         headertable.AddCell(cell3);
         headertable.AddCell(cell);
         headertable.AddCell(cell3);
         headertable.AddCell(cell2);
         headertable.AddCell(cell3);
         headertable.AddCell(cell3);
         headertable.AddCell(cell4);
         headertable.AddCell(cell5);
         headertable.AddCell(cell3);
         headertable.AddCell(cell6);

         document.Add(headertable);
         document.Add(new Paragraph(" "));

         // The description cell keeps its default border and has a fixed height of 75 points.
         PdfPTable contenttable = new PdfPTable(1);
         PdfPCell cell7 = new PdfPCell(new Phrase(this.ReportDescription, this.contentFont));
         cell7.FixedHeight = 75f;
         contenttable.AddCell(cell7);
         document.Add(contenttable);
         document.Add(new Paragraph(" "));
         document.Add(new Paragraph(" "));

         PdfPTable authortable = new PdfPTable(1);
         Paragraph authorPhrase = new Paragraph("Author name: " + this.ReportAuthor, this.headerContentFont);
         // The current local time is formatted with the current culture: day, abbreviated month,
         // four-digit year, 24-hour time, and the AM/PM designator.
         Paragraph reportTimePhrase = new Paragraph("Report generation date: " + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss tt"), this.headerContentFont);
         PdfPCell cell8 = new PdfPCell(authorPhrase);
         PdfPCell cell9 = new PdfPCell(reportTimePhrase);
         cell8.Border = 0;
         cell9.Border = 0;
         cell8.HorizontalAlignment = Element.ALIGN_LEFT;
         cell9.HorizontalAlignment = Element.ALIGN_LEFT;

         authortable.AddCell(cell8);
         authortable.AddCell(cell3);
         authortable.AddCell(cell9);

         document.Add(authortable);
      }
   }
}
