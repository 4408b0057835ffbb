/*
 * Wraps one page of a project in an external graphics editor that is driven through a COM
 * automation object, tracking whether it is NotCreated, Closed or Open and keeping the editor's
 * window handle. The starting state comes from whether the page file exists on disk. Open, Close,
 * Save, CreateNew, Delete and Rename then drive the editor and move that state along, and most of
 * them check the current state first. IsOpen asks the editor directly and is used to bring the
 * cached state back in line. The last write time recorded on open or save is compared against the
 * file on disk to detect outside changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using ManagedWinapi.Windows;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public class Page
    {
        /// <summary>
        /// Write time of the page file when the page was last opened, adopted or saved. IsModified
        /// compares against it. It is reset to DateTime.MinValue on Close and Delete.
        /// </summary>
        DateTime pageOpenTimestamp;

        // ignore DRY issues with VjcProject, it is a better solution than having exposed object for check and update
        readonly VjcProject project;

        public PageSettings PageSettings { get; private set; }

        public string Name { get; private set; }

        public PageState State { get; private set; }

        public IntPtr WindowHandle { get; private set; }

        public VjcProject Project => project;

        /// <summary>
        /// Derived from Name on every read, so after Rename all file checks use the new file name.
        /// </summary>
        string PagePath => Path.Combine(project.Location, Name + ".ctg");

        public PageObject Selection
        {
            get
            {
                // Reading the selection on a page not marked Open throws instead of returning
                // null.
                Contract.Requires<InvalidOperationException>(State == PageState.Open);
                try
                {
                    var g = VjcSession.Installed.Gba;
                    var start = Stopwatch.GetTimestamp();
                    var attribute = g.AttributeAN();
                    StopwatchLogger.LogTime(start, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
                    // A COMException from the editor, for example when nothing can be read, turns
                    // into a null result rather than an exception.
                    return new PageObject(attribute);
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        // might also create object if the file is not found (magic constructor)
        public Page(VjcProject project, string name)
        {
            this.project = project;
            Name = name;
            // The page file's existence is the only input here, so a page that is open in the
            // editor still starts as Closed until EnsureOpen or FromPageWindow corrects it.
            State = File.Exists(PagePath) ? PageState.Closed : PageState.NotCreated;
        }

        /// <summary>
        /// Adopts a page that is already showing in an editor window. It returns null when the
        /// project name parsed from the window title matches no installed project, compared
        /// case-insensitively.
        /// </summary>
        public static Page FromPageWindow(string pageName, SystemWindow window)
        {
            var projectName = GetProjectNameForPage(window);
            var project = VjcSession.Installed.Projects.FirstOrDefault(p => p.Name.Equals(projectName, StringComparison.OrdinalIgnoreCase));
            if (project == null)
                return null;

            var page = new Page(project, pageName);
            // The baseline is taken at adoption time, so edits saved to disk before this call do
            // not count as modifications.
            page.pageOpenTimestamp = File.GetLastWriteTime(page.PagePath);
            page.WindowHandle = window.HWnd;
            page.State = PageState.Open;

            return page;
        }

        public void Open()
        {
            Contract.Requires<InvalidOperationException>(State == PageState.Closed, "Unable to open page " + Name + " S:" + State);

            var gbaObject = VjcSession.Installed.Gba;
            var start = Stopwatch.GetTimestamp();
            // Visible is set outside the try, so a failure here is not wrapped into the retry
            // message below.
            gbaObject.Visible = true;
            StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::set_Visible(System.Boolean)");
            try
            {
                start = Stopwatch.GetTimestamp();
                gbaObject.PageOpen(project.Name, Name);
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageOpen(System.String,System.String)");

                start = Stopwatch.GetTimestamp();
                var handle = gbaObject.PageActiveWindowHandle();
                StopwatchLogger.LogTime(start, "Call:System.Int32 GraphicsBuilder.IGraphicsBuilder2::PageActiveWindowHandle()");
                WindowHandle = new IntPtr(handle);
                pageOpenTimestamp = File.GetLastWriteTime(PagePath);
            }
            catch (COMException e)
            {
                var message = string.Format(CultureInfo.InvariantCulture,
                    "Unable to open page '{0}' in project '{1}'. Error code is {2}. \nPlease wait a moment before trying again.",
                        Name, project.Name, e.ErrorCode);
                throw new InvalidOperationException(message);
            }

            // State only becomes Open after the open call and the handle lookup both succeed; on a
            // COMException it stays Closed.
            State = PageState.Open;
        }

        public void Close()
        {
            var gbaObject = VjcSession.Installed.Gba;

            // When the editor no longer has the page open, nothing is sent to it. The call only
            // throws if the page was not marked Open either, so a page closed by hand in the
            // editor can still be closed here to reset the cached state.
            if (IsOpen())
            {
                var start = Stopwatch.GetTimestamp();
                gbaObject.PageSelect(project.Name, Name);
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSelect(System.String,System.String)");
                start = Stopwatch.GetTimestamp();
                gbaObject.PageClose();
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageClose()");
            }
            else
            {
                Contract.Requires<InvalidOperationException>(State == PageState.Open);
            }

            State = PageState.Closed;
            WindowHandle = IntPtr.Zero;
            pageOpenTimestamp = DateTime.MinValue;
        }

        public void Save()
        {
            Contract.Requires<InvalidOperationException>(State == PageState.Open);

            var gbaObject = VjcSession.Installed.Gba;
            try
            {
                var start = Stopwatch.GetTimestamp();
                gbaObject.PageSave();
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSave()");
                pageOpenTimestamp = File.GetLastWriteTime(PagePath);
            }
            catch (Exception)
            {
                if (IsOpen())
                {
                    var start = Stopwatch.GetTimestamp();
                    gbaObject.PageSave();
                    StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSave()");
                    pageOpenTimestamp = File.GetLastWriteTime(PagePath);
                }
                else
                {
                    // Open requires Closed, so the state is forced first.
                    State = PageState.Closed;
                    Open();
                }
            }
        }

        /// <summary>
        /// Asks the editor for the page by selecting it, which also makes it the active page and
        /// refreshes WindowHandle. A COMException from either call counts as "not open".
        /// </summary>
        bool IsOpen()
        {
            try
            {
                var gbaObject = VjcSession.Installed.Gba;
                var start = Stopwatch.GetTimestamp();
                gbaObject.PageSelect(project.Name, Name);
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSelect(System.String,System.String)");
                start = Stopwatch.GetTimestamp();
                var handle = gbaObject.PageActiveWindowHandle();
                StopwatchLogger.LogTime(start, "Call:System.Int32 GraphicsBuilder.IGraphicsBuilder2::PageActiveWindowHandle()");
                WindowHandle = new IntPtr(handle);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        public void EnsureOpen()
        {
            if (State == PageState.NotCreated)
            {
                CreateNew();
            }

            // IsOpen is consulted instead of State because the page may have been opened or closed
            // in the editor outside this class.
            if (!IsOpen())
            {
                State = PageState.Closed;
                Open();
            }
            else
            {
                // The baseline is only refreshed when this object did not already consider the
                // page open. This keeps an earlier baseline, and any change it would reveal,
                // intact.
                if (State != PageState.Open)
                    pageOpenTimestamp = File.GetLastWriteTime(PagePath);
                State = PageState.Open;
            }
        }

        public void CreateNew(PageSettings settings)
        {
            Contract.Requires<InvalidOperationException>(State == PageState.NotCreated);
            // Null settings and settings equal to the defaults both take the file-based creation
            // path. Only custom settings go through the editor's new-page dialog path.
            if (settings == null || settings.Equals(PageSettings.DefaultSettings))
            {
                this.PageSettings = PageSettings.DefaultSettings;
                PageManagement.CreatePage(project, Name);
            }
            else
            {
                this.PageSettings = settings;
                var gbaObject = VjcSession.Installed.Gba;
                var start = Stopwatch.GetTimestamp();
                // The resolution is narrowed to short for the automation call.
                gbaObject.PageNew(settings.ProjectStyle,
                                  settings.TabStyle,
                                  settings.Template,
                                  (short)settings.Resolution,
                                  settings.TitleBar,
                                  true);
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageNew(System.String,System.String,System.String,System.Int16,System.Boolean,System.Boolean)");

                start = Stopwatch.GetTimestamp();
                gbaObject.PageSaveAs(project.Name, Name);
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSaveAs(System.String,System.String)");
                start = Stopwatch.GetTimestamp();
                // The freshly saved page is closed again, so both branches end in the Closed
                // state.
                gbaObject.PageClose();
                StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageClose()");
            }

            State = PageState.Closed;
        }

        public void CreateNew()
        {
            CreateNew(null);
        }

        public void Delete()
        {
            // Only a page marked Open is closed first, and that path never fails the Close
            // precondition.
            if (State == PageState.Open)
            {
                Close();
            }

            PageManagement.DeletePage(project, Name);
            State = PageState.NotCreated;
            pageOpenTimestamp = DateTime.MinValue;
        }

        public void Rename(string newName)
        {
            Contract.Requires<InvalidOperationException>(State == PageState.Closed);
            // Name changes only after the rename call returns, so a throwing rename leaves Name
            // and PagePath pointing at the old file.
            PageManagement.RenamePage(project, Name, newName);
            Name = newName;
        }

        public bool IsModified()
        {
            var result = false;
            if (IsOpen())
            {
                // A different write time means the file changed on disk since the baseline, for
                // example a save made directly in the editor. That counts as modified even if the
                // editor reports the page as clean.
                if (File.GetLastWriteTime(PagePath) != pageOpenTimestamp)
                {
                    Trace.WriteLine("Citect: File modifications are different");
                    return true;
                }

                var gbaObject = VjcSession.Installed.Gba;
                var start = Stopwatch.GetTimestamp();
                var dirty = gbaObject.PageIsDirty;
                StopwatchLogger.LogTime(start, "Call:System.Boolean GraphicsBuilder.IGraphicsBuilder2::get_PageIsDirty()");
                result = dirty;
            }
            else
            {
                // When the editor does not have the page open, this throws unless the page was
                // marked Open. In that case the result is false.
                Contract.Requires<InvalidOperationException>(State == PageState.Open);
            }

            return result;
        }

        public IEnumerable<string> EnumerateRelevantFiles()
        {
            return PageManagement.GetPageFiles(project.Location, Name);
        }

        public static IEnumerable<string> EnumerateFileNames(string pageName)
        {
            return PageManagement.GetPageFileNames(pageName);
        }

        public static IEnumerable<string> EnumerateTableFileNames()
        {
            return PageManagement.GetPageTableFileNames();
        }

        public static IEnumerable<UpdateTable> EnumerateTables()
        {
            return PageManagement.GetPageUpdateTables();
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
             Justification = "since multiple page will be open, hence suppression is ok")]
        public PageObject PasteGenie(string type, Point location)
        {
            // step1: convert type to library, class, symbol
            var template = type.Split('/');
            // The type must have exactly three slash-separated parts, used in order as library,
            // class and symbol. For example, "a/b/c" gives library "a", class "b" and symbol "c".
            Verify.IsTrue(template.Length == 3, "Incorrect genie type format '{0}'", type);

            //step 2: convert co-ordinates
            var xco = (short)location.X;
            // The cast truncates toward zero, so a location of (120.7, 45.2) is sent as (120, 45)
            // before the editor converts it to page coordinates in place.
            var yco = (short)location.Y;

            var gbaObject = VjcSession.Installed.Gba;
            var start = Stopwatch.GetTimestamp();
            gbaObject.PageConvertWindowCoordinates(ref xco, ref yco);
            StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageConvertWindowCoordinates(System.Int16&,System.Int16&)");

            start = Stopwatch.GetTimestamp();
            gbaObject.LibraryObjectPlaceEx(template[0], template[1], template[2], 1, true, xco, yco);
            StopwatchLogger.LogTime(start, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPlaceEx(System.String,System.String,System.String,System.Int16,System.Boolean,System.Int16,System.Int16)");
            start = Stopwatch.GetTimestamp();
            var attribute = gbaObject.AttributeAN();
            StopwatchLogger.LogTime(start, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
            return new PageObject(attribute);
        }

        /// <summary>
        /// Because this is an iterator, break-lock mode is switched on only when enumeration
        /// starts. It is restored when the loop ends or the enumerator is disposed early.
        /// </summary>
        public IEnumerable<PageObject> EnumeratePageObjects()
        {
            using (new BreakLockModeObject())
            {
                var gba = VjcSession.Installed.Gba;
                var selected = GraphicsAutomation.IterateWrapper(gba, g => g.PageSelectFirstObject());

                // Each step changes the editor's current selection, so each PageObject is built
                // from whatever is selected at the moment it is yielded.
                while (selected)
                {
                    yield return new PageObject(gba.AttributeAN());
                    selected = GraphicsAutomation.IterateWrapper(gba, g => g.PageSelectNextObject());
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
           Justification = "Cannot mark it as static as it is used in different assembly")]
        public IDisposable BreakLockMode()
        {
            return new BreakLockModeObject();
        }

        /// <summary>
        /// Saves the editor's break-lock setting, turns it on, and restores the saved value on
        /// Dispose. Nested uses therefore unwind back to the outermost value.
        /// </summary>
        class BreakLockModeObject : IDisposable
        {
            readonly bool previousValue;

            public BreakLockModeObject()
            {
                var gbaObject = VjcSession.Installed.Gba;
                previousValue = gbaObject.BreakLockMode;
                gbaObject.BreakLockMode = true;
            }

            public void Dispose()
            {
                VjcSession.Installed.Gba.BreakLockMode = previousValue;
            }
        }

        /// <summary>
        /// Takes the text after the first '[' if there is one, then everything before the first
        /// '-', trimmed. For example, "X[Proj - Builder]" and "Proj - Builder" both give "Proj". An
        /// empty or null title gives an empty string.
        /// </summary>
        static string GetProjectNameForPage(SystemWindow pageWindow)
        {
            if (string.IsNullOrEmpty(pageWindow.Title))
                return string.Empty;

            // On Windows 8, window title looks like this: C:\ProgramData\JaldeMex\Vijeo Citect\7.30\Example.ci[CtAPI_Examples_Start - Graphics Builder]
            // so we need to trim the garbage away...
            var titleTimesplit = pageWindow.Title.Split('[');
            var project = titleTimesplit.Length > 1 ? titleTimesplit[1] : pageWindow.Title;
            var projectTimesplit = project.Split('-');

            // Window title is Project - Graphics Builder
            return projectTimesplit[0].Trim();
        }
    }
}
