// Stand-in for the supervision tool's graphics automation API: its base automation interface and
// the automation object. Where the tool is installed, creating the object starts the tool's
// graphics process (CtDraw32) and hands out its automation server, which the callers reach through
// part 045's IGraphicsBuilder2. Here creating it starts a process of that name (a copy of the
// system's `cat`, reading this process's pipe, so it ends with it) and hands out a proxy that answers
// the calls of the interface it is cast to by the member's name, from Automation below: pages opened,
// selected, saved (the page's .ctg in the folder the tool's master.dbf gives its project) and
// closed; a page holds no objects. What it doesn't answer fails as a COM call to the tool does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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
            if (graphicsProcess != null && !graphicsProcess.HasExited)
            {
                return;
            }

            var file = Path.Combine(Path.GetDirectoryName(typeof(AutomationProxy).Assembly.Location), "CtDraw32");
            if (!File.Exists(file))
            {
                File.Copy("/bin/cat", file);
            }
            graphicsProcess = Process.Start(new ProcessStartInfo(file) { UseShellExecute = false, RedirectStandardInput = true });
        }
    }

    /// <summary>The automation server's answers, by the members' names.</summary>
    internal sealed class Automation
    {
        private readonly List<string> openPages = new List<string>();

        private string activePage;

        public bool Visible { get; set; }

        public bool BreakLockMode { get; set; }

        public bool PageIsDirty => false;

        public void PageOpen(string bstrProject, string bstrFile)
        {
            var page = PagePath(bstrProject, bstrFile);
            if (!File.Exists(page))
            {
                throw new COMException("Page " + bstrFile + " not found in project " + bstrProject + ".");
            }
            if (!openPages.Contains(page))
            {
                openPages.Add(page);
            }
            activePage = page;
        }

        public void PageSelect(string bstrBase, string bstrFile)
        {
            var page = PagePath(bstrBase, bstrFile);
            if (!openPages.Contains(page))
            {
                throw new COMException("Page " + bstrFile + " is not open.");
            }
            activePage = page;
        }

        public int PageActiveWindowHandle() => Active() == null ? 0 : openPages.IndexOf(activePage) + 1;

        public void PageSave() => File.SetLastWriteTime(Active(), DateTime.Now);

        public void PageClose()
        {
            openPages.Remove(Active());
            activePage = openPages.LastOrDefault();
        }

        public string PageName() => Path.GetFileNameWithoutExtension(Active());

        private string Active() => activePage ?? throw new COMException("No page is open.");

        /// <summary>The page's file in the folder the tool's master.dbf (in the user folder its ini names) gives the project.</summary>
        private static string PagePath(string project, string page)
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
                return Path.Combine(row["PATH"], page + ".ctg");
            }
        }
    }
}
