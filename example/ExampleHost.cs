// Example host: does the host program's part for the Platform Manager Coordinator and no more. It
// holds the coordinator in its window, offers each of its calls in a menu, answers the online state
// and writes help requests to standard output.
using System;
using System.Windows.Forms;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator;

namespace ExampleHost
{
    class ExampleHost : Form, IPlatformManagerGlobalStateManager, IPlatformManagerHelpProvider
    {
        /// <summary>
        /// The coordinator is created with the form but gets its window only in the Load handler
        /// below, and is disposed when the form closes.
        /// </summary>
        private readonly PlatformManagerCoordinator coordinator = new PlatformManagerCoordinator();
        private readonly Panel coordinatorArea = new Panel();
        /// <summary>
        /// The checked state is not toggled here; DropDownOpening reads it back from the
        /// coordinator each time the menu opens.
        /// </summary>
        private readonly ToolStripMenuItem configurationPanel = new ToolStripMenuItem("Configuration panel");
        /// <summary>
        /// Left without text because DropDownOpening sets it to show the coordinator's current
        /// orientation.
        /// </summary>
        private readonly ToolStripMenuItem splitOrientation = new ToolStripMenuItem();
        /// <summary>
        /// CheckOnClick lets the user toggle this item, and its checked state is the only thing
        /// GetGlobalOnlineState reports.
        /// </summary>
        private readonly ToolStripMenuItem online = new ToolStripMenuItem("Online");

        /// <summary>
        /// Windows Forms expects its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleHost());
        }

        ExampleHost()
        {
            Text = "Platform Manager example host";
            ClientSize = new System.Drawing.Size(480, 400);
            coordinatorArea.Dock = DockStyle.Fill;

            ToolStripMenuItem platform = new ToolStripMenuItem("Platform Manager");
            platform.DropDownItems.Add("Preferences…", null, delegate { coordinator.Preferences(); });
            configurationPanel.Click += delegate
            {
                // Toggles by reading the coordinator's current value: 1 sends 0, and any other
                // value sends 1.
                coordinator.EnableConfigurationPanal(coordinator.IsConfigurationPanalEnabled() == 1 ? 0 : 1);
            };
            splitOrientation.Click += delegate { coordinator.ChangeSplitOrientation(); };
            online.CheckOnClick = true;
            platform.DropDownItems.Add(configurationPanel);
            platform.DropDownItems.Add(splitOrientation);
            platform.DropDownItems.Add("Open default item", null, delegate { coordinator.TriggerDefaultMenuItem(); });
            platform.DropDownItems.Add("Context menu", null, delegate { coordinator.WindowShowContext(20, 20, false); });
            platform.DropDownItems.Add(online);
            // The coordinator owns both settings, so the items are refreshed from it on every
            // opening instead of being tracked in the form.
            platform.DropDownOpening += delegate
            {
                configurationPanel.Checked = coordinator.IsConfigurationPanalEnabled() == 1;
                splitOrientation.Text = "Change split orientation (now "
                    + (coordinator.IsSplitOrientationHorizontal() == 1 ? "horizontal)" : "vertical)");
            };

            MenuStrip menu = new MenuStrip();
            menu.Items.Add(platform);
            // The fill area is added before the menu so that docking places the menu at the top
            // first and the area fills only the space left below it.
            Controls.Add(coordinatorArea);
            Controls.Add(menu);
            MainMenuStrip = menu;

            Load += delegate
            {
                // WindowOnCreate needs a native handle, so it waits for Load; reading Handle
                // creates it if needed, and the form itself is passed as both host interfaces.
                coordinator.WindowOnCreate(coordinatorArea.Handle.ToInt32(), null, this);
                // Sends the first size once the coordinator window exists; later changes arrive
                // through the Resize handler.
                coordinator.WindowOnSize(coordinatorArea.ClientSize.Width, coordinatorArea.ClientSize.Height);
            };
            coordinatorArea.Resize += delegate
            {
                coordinator.WindowOnSize(coordinatorArea.ClientSize.Width, coordinatorArea.ClientSize.Height);
            };
            FormClosed += delegate { coordinator.Dispose(); };
        }

        public Int32 GetGlobalOnlineState()
        {
            // Reports 1 when the Online item is checked and 0 otherwise.
            return online.Checked ? 1 : 0;
        }

        public void DisplayHelpMessage(Int32 iHelpId, String helpFileName)
        {
            Console.Out.WriteLine("Help requested: id {0}, file {1}", iHelpId, helpFileName);
        }

        public void DisplayHelpMessage_2(Int32 iHelpId, String helpFileName, IntPtr handle)
        {
            // Same as the two-argument form, with the requesting window's handle added to the
            // line.
            Console.Out.WriteLine("Help requested: id {0}, file {1}, window {2}", iHelpId, helpFileName, handle);
        }
    }
}
