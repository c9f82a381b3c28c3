using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator;

namespace PlatformManagerCoordinator.Tests
{
    /// <summary>
    /// Does the host program's part as the example host does: its own TORNETEC_ROOT with the device
    /// plug-in and a devices folder, a window whose handle goes to WindowOnCreate, the online state
    /// and the help requests. Each host has its own root, since a plug-in's folder watcher outlives
    /// its coordinator.
    /// </summary>
    class TestHost : Form, IPlatformManagerGlobalStateManager, IPlatformManagerHelpProvider
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(TestHost).Assembly.Location);
        static readonly string Roots = Path.Combine(Path.GetTempPath(), "platform-manager-coordinator-tests");
        const string PlugIn = "torneTec.ConfigurationDesk.PlatformManager.SimulatedDeviceAdapter.dll";

        static TestHost()
        {
            if (Directory.Exists(Roots))
            {
                Directory.Delete(Roots, true);
            }
        }

        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        public readonly string Devices;
        public readonly torneTec.ConfigurationDesk.PlatformManagerCoordinator.PlatformManagerCoordinator Coordinator;
        public bool Online;
        public readonly List<string> HelpRequests = new List<string>();

        /// <summary>
        /// The plug-in folder holds the device plug-in, if asked, and a file of that name that is no
        /// assembly, if one is given.
        /// </summary>
        public TestHost(bool withPlugIn = true, string notAnAssembly = null)
        {
            string root = Path.Combine(Roots, Guid.NewGuid().ToString("N"));
            string plugIns = Path.Combine(root, "ConfigurationDesk", "bin");
            Devices = Path.Combine(root, "devices");
            Directory.CreateDirectory(plugIns);
            Directory.CreateDirectory(Devices);
            if (withPlugIn)
            {
                File.Copy(Path.Combine(Bin, PlugIn), Path.Combine(plugIns, PlugIn));
            }
            if (notAnAssembly != null)
            {
                File.WriteAllText(Path.Combine(plugIns, notAnAssembly), "not an assembly");
            }
            Environment.SetEnvironmentVariable("TORNETEC_ROOT", root);
            Console.SetOut(TextWriter.Synchronized(output));
            Coordinator = new torneTec.ConfigurationDesk.PlatformManagerCoordinator.PlatformManagerCoordinator();
        }

        public string Output
        {
            get { return output.ToString(); }
        }

        /// <summary>
        /// Shows the window and hands its handle to the coordinator, as the host does once its
        /// handle exists.
        /// </summary>
        public TestHost Start()
        {
            Show();
            Coordinator.WindowOnCreate(Handle.ToInt32(), null, this);
            Coordinator.WindowOnSize(300, 300);
            return this;
        }

        /// <summary>
        /// A device connects: its file appears in the devices folder whole, with its name, under a
        /// new file name or, for a device that comes back, under its own.
        /// </summary>
        public string AddDevice(string name, string file = null)
        {
            string written = Path.GetTempFileName();
            File.WriteAllText(written, name + Environment.NewLine);
            file = file ?? Path.Combine(Devices, Guid.NewGuid().ToString("N"));
            File.Move(written, file);
            return file;
        }

        public PlatformManagerWindowHoster Hoster
        {
            get { return Application.OpenForms.OfType<PlatformManagerWindowHoster>().Last(); }
        }

        public TreeView Tree
        {
            get { return All(Hoster).OfType<TreeView>().Single(); }
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        public TreeNode Node(string text)
        {
            return Tree.Nodes.Cast<TreeNode>().SelectMany(root => root.Nodes.Cast<TreeNode>()).FirstOrDefault(node => node.Text == text);
        }

        /// <summary>
        /// Runs the window's messages until the condition holds, for ten seconds at most.
        /// </summary>
        public static bool Pump(Func<bool> condition, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Opens the preferences dialog and runs the action in it once it shows; the dialog is
        /// closed afterwards if the action left it open.
        /// </summary>
        public void InPreferences(Action<Form> action)
        {
            bool ran = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Name == "DialogDeviceSelectionFrame" && form.Visible);
                if (dialog == null || ran)
                {
                    return;
                }
                ran = true;
                timer.Stop();
                try
                {
                    action(dialog);
                }
                finally
                {
                    if (dialog.Visible)
                    {
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            Coordinator.Preferences();
            timer.Dispose();
            if (!ran)
            {
                throw new InvalidOperationException("The preferences dialog did not show.");
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return All(parent).OfType<T>().First(control => control.Name == name);
        }

        public Int32 GetGlobalOnlineState()
        {
            return Online ? 1 : 0;
        }

        public void DisplayHelpMessage(Int32 iHelpId, String helpFileName)
        {
            HelpRequests.Add(iHelpId + " " + helpFileName);
        }

        public void DisplayHelpMessage_2(Int32 iHelpId, String helpFileName, IntPtr handle)
        {
            HelpRequests.Add(iHelpId + " " + helpFileName + " " + handle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Coordinator.Dispose();
                Console.SetOut(console);
            }
            base.Dispose(disposing);
        }
    }
}
