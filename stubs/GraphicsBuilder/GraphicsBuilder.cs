// Stand-in for the supervision tool's graphics automation API: its base automation interface and
// the automation object. Where the tool is installed, creating the object starts the tool's
// graphics process (CtDraw32) and hands out its automation server, which the callers reach through
// part 045's IGraphicsBuilder2. Here creating it starts a process of that name (a copy of the
// system's `cat`, reading this process's pipe, so it ends with it) and hands out a proxy that answers
// the calls of the interface it is cast to by the member's name, from Automation below: a drawing
// session over the pages' files (the page's .ctg in the folder the tool's master.dbf gives its
// project). A page opened holds the objects its file holds (none in a blank page); library objects
// are placed on it, selected, walked, given properties and metadata and deleted, and saving writes
// them to the file. The tool's libraries are not here: a placed object holds the properties put on it.
// What it doesn't answer fails as a COM call to the tool does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using Microsoft.Win32;

namespace GraphicsBuilder
{
    public interface IGraphicsBuilder
    {
    }

    [AutomationServer]
    public class GraphicsBuilder : ContextBoundObject, IGraphicsBuilder
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class AutomationServerAttribute : ProxyAttribute
    {
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            return (MarshalByRefObject)new AutomationProxy(serverType).GetTransparentProxy();
        }
    }

    internal sealed class AutomationProxy : RealProxy, IRemotingTypeInfo
    {
        private static Process graphicsProcess;

        private readonly Automation server = new Automation();

        public AutomationProxy(Type serverType) : base(serverType)
        {
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o) => true;

        public override IMessage Invoke(IMessage msg)
        {
            if (msg is IConstructionCallMessage construction)
            {
                StartGraphicsProcess();
                var response = typeof(RealProxy).Assembly.GetType("System.Runtime.Remoting.Messaging.ConstructionResponse");
                return (IMessage)Activator.CreateInstance(response, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { GetTransparentProxy(), null, construction }, null);
            }

            var call = (IMethodCallMessage)msg;
            var method = typeof(Automation).GetMethod(call.MethodName, ((MethodInfo)call.MethodBase).GetParameters().Select(p => p.ParameterType).ToArray());
            if (method == null)
            {
                return new ReturnMessage(new COMException(call.MethodName + " is not answered by the graphics automation stand-in."), call);
            }

            var args = call.Args;
            try
            {
                return new ReturnMessage(method.Invoke(server, args), args, args.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }

        private static void StartGraphicsProcess()
        {
            // The running program, seen under its name, serves the new object; one that a shutdown has just killed ends within a moment.
            if (graphicsProcess != null && !graphicsProcess.WaitForExit(200) && Process.GetProcessesByName("CtDraw32").Any(p => p.Id == graphicsProcess.Id))
            {
                return;
            }

            var file = Path.Combine(Path.GetDirectoryName(typeof(AutomationProxy).Assembly.Location), "CtDraw32");
            if (!File.Exists(file))
            {
                File.Copy("/bin/cat", file);
            }
            graphicsProcess = Process.Start(new ProcessStartInfo(file) { UseShellExecute = false, RedirectStandardInput = true });
            // An automation server's activation returns once its process runs: under its own name, once the child has loaded the program.
            SpinWait.SpinUntil(() => Process.GetProcessesByName("CtDraw32").Any(p => p.Id == graphicsProcess.Id), 5000);
        }
    }

    /// <summary>The automation server's answers, by the members' names.</summary>
    internal sealed class Automation
    {
        private readonly List<DrawingPage> openPages = new List<DrawingPage>();

        private DrawingPage activePage;

        private int propertyCursor;

        private KeyValuePair<string, string>? selectedMetadata;

        private string selectedProject;

        public bool Visible { get; set; }

        public bool BreakLockMode { get; set; }

        public bool PageIsDirty => Active().Dirty;

        public void PageOpen(string bstrProject, string bstrFile)
        {
            var file = PagePath(bstrProject, bstrFile);
            if (!File.Exists(file))
            {
                throw new COMException("Page " + bstrFile + " not found in project " + bstrProject + ".");
            }
            activePage = openPages.FirstOrDefault(p => p.File == file);
            if (activePage == null)
            {
                activePage = new DrawingPage(file);
                openPages.Add(activePage);
            }
        }

        public void PageSelect(string bstrBase, string bstrFile)
        {
            var file = PagePath(bstrBase, bstrFile);
            activePage = openPages.FirstOrDefault(p => p.File == file) ?? throw new COMException("Page " + bstrFile + " is not open.");
        }

        public int PageActiveWindowHandle() => Active() == null ? 0 : openPages.IndexOf(activePage) + 1;

        public void PageSave() => Active().Save();

        public void PageClose()
        {
            openPages.Remove(Active());
            activePage = openPages.LastOrDefault();
        }

        public string PageName() => Path.GetFileNameWithoutExtension(Active().File);

        /// <summary>The page's window shows it from its origin, unscaled.</summary>
        public void PageConvertWindowCoordinates(ref short pnXPos, ref short pnYPos)
        {
            Active();
        }

        public void LibraryObjectPlaceEx(string bstrProject, string bstrLibrary, string bstrElement, short nLibraryObjectType, bool bLinked, short nXPos, short nYPos)
        {
            var page = Active();
            var placed = new XElement("Object", new XAttribute("AN", page.LastAn = (short)(page.LastAn + 1)),
                new XAttribute("Class", "Genie"), new XAttribute("Library", bstrProject + "|" + bstrLibrary + "|" + bstrElement),
                new XAttribute("X", nXPos), new XAttribute("Y", nYPos), new XAttribute("ExtentX", 0), new XAttribute("ExtentY", 0));
            page.Objects.Add(placed);
            page.Select(placed);
            page.Dirty = true;
        }

        public void PageSelectObject(short nAN) => Active().Select(Active().Objects.FirstOrDefault(o => (short)o.Attribute("AN") == nAN) ?? throw new COMException("No object " + nAN + " on the page."));

        public void PageSelectFirstObject() => Active().Select(Active().Objects.FirstOrDefault() ?? throw new COMException("The page holds no object."));

        public void PageSelectNextObject()
        {
            var page = Active();
            var next = page.Objects.IndexOf(Selected()) + 1;
            page.Select(next < page.Objects.Count ? page.Objects[next] : throw new COMException("No more objects on the page."));
        }

        public void PageDeleteObject()
        {
            Active().Objects.Remove(Selected());
            Active().Select(null);
            Active().Dirty = true;
        }

        public short AttributeAN() => (short)Selected().Attribute("AN");

        public string AttributeClass() => (string)Selected().Attribute("Class");

        public short AttributeX() => (short)Selected().Attribute("X");

        public short AttributeY() => (short)Selected().Attribute("Y");

        public short AttributeExtentX() => (short)Selected().Attribute("ExtentX");

        public short AttributeExtentY() => (short)Selected().Attribute("ExtentY");

        public void LibraryObjectFirstProperty(out string pbstrPropertyName, out string pbstrPropertyValue)
        {
            propertyCursor = 0;
            LibraryObjectNextProperty(out pbstrPropertyName, out pbstrPropertyValue);
        }

        public void LibraryObjectNextProperty(out string pbstrPropertyName, out string pbstrPropertyValue)
        {
            var property = Selected().Elements("Property").ElementAtOrDefault(propertyCursor++) ?? throw new COMException("No more properties.");
            pbstrPropertyName = (string)property.Attribute("Name");
            pbstrPropertyValue = (string)property.Attribute("Value");
        }

        public void LibraryObjectPutProperty(string bstrPropertyName, string bstrPropertyValue) => Put("Property", bstrPropertyName, bstrPropertyValue);

        public void PropertiesAddMetadata(string bstrName, string bstrValue) => Put("Metadata", bstrName, bstrValue);

        /// <summary>A name the object holds no metadata under fails as the tool's invalid argument does.</summary>
        public void PropertiesSelectMetadataByName(string bstrName)
        {
            var entry = Selected().Elements("Metadata").FirstOrDefault(m => (string)m.Attribute("Name") == bstrName) ?? throw new ArgumentException("No metadata " + bstrName + " on the object.");
            selectedMetadata = new KeyValuePair<string, string>(bstrName, (string)entry.Attribute("Value"));
        }

        public string PropertiesMetadataValue => (selectedMetadata ?? throw new COMException("No metadata is selected.")).Value;

        private void Put(string kind, string name, string value)
        {
            var entry = Selected().Elements(kind).FirstOrDefault(e => (string)e.Attribute("Name") == name);
            if (entry == null)
            {
                Selected().Add(entry = new XElement(kind, new XAttribute("Name", name)));
            }
            entry.SetAttributeValue("Value", value);
            Active().Dirty = true;
        }

        /// <summary>The project the builder works in: one its project list (master.dbf) links.</summary>
        public void ProjectSelect(string bstrProject)
        {
            ProjectFolder(bstrProject);
            selectedProject = bstrProject;
        }

        public string ProjectSelected() => selectedProject;

        private DrawingPage Active() => activePage ?? throw new COMException("No page is open.");

        private XElement Selected() => Active().Selected ?? throw new COMException("No object is selected.");

        private static string PagePath(string project, string page) => Path.Combine(ProjectFolder(project), page + ".ctg");

        /// <summary>The folder the tool's master.dbf (in the user folder its ini names) gives the project.</summary>
        private static string ProjectFolder(string project)
        {
            string ini;
            using (var installs = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Citect\SCADA Installs"))
            using (var installed = installs.OpenSubKey(installs.GetSubKeyNames().OrderBy(v => new Version(v)).Last()))
            {
                ini = (string)installed.GetValue("DefaultINIPath");
            }
            var user = File.ReadAllLines(ini).Select(l => l.Split(new[] { '=' }, 2)).First(p => p[0].Trim().Equals("User", StringComparison.OrdinalIgnoreCase))[1].Trim();
            using (var dbf = new SupervisionDbf(user))
            {
                var row = dbf.GetDataTable(Path.Combine(user, "master.dbf"), false).FirstOrDefault(r => r["NAME"].Equals(project, StringComparison.OrdinalIgnoreCase));
                if (row == null)
                {
                    throw new COMException("Project " + project + " is not linked.");
                }
                return row["PATH"];
            }
        }
    }

    /// <summary>A page open in the session: the objects of its file (an element each), changed here until saved.</summary>
    internal sealed class DrawingPage
    {
        public DrawingPage(string file)
        {
            File = file;
            var text = System.IO.File.ReadAllText(file);
            var saved = text.Trim().Length == 0 ? new XElement("Page") : XElement.Parse(text);
            Objects = saved.Elements("Object").ToList();
            LastAn = Math.Max((short?)saved.Attribute("LastAN") ?? 0, Objects.Select(o => (short)o.Attribute("AN")).DefaultIfEmpty().Max());
        }

        /// <summary>The last animation number given on the page: a number is not given again once its object is deleted.</summary>
        public short LastAn { get; set; }

        public string File { get; }

        public List<XElement> Objects { get; }

        public XElement Selected { get; private set; }

        public bool Dirty { get; set; }

        public void Select(XElement pageObject)
        {
            Selected = pageObject;
        }

        public void Save()
        {
            new XElement("Page", new XAttribute("LastAN", LastAn), Objects).Save(File);
            Dirty = false;
        }
    }
}
