/*
 * Runs xUnit tests that drive the coordinator through a TestHost, which creates device files by
 * name, starts the coordinator and gives access to its tree, hoster, log output and help requests.
 * Adding or deleting a device file is handled asynchronously, so tests call TestHost.Pump to run
 * the message loop until a condition holds and assert its result. Private fields and methods are
 * reached by reflection where the public surface gives no access. Parallel runs are turned off for
 * the assembly, so tests never share a message loop or log at the same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using torneTec.Common.DeviceLib;
using torneTec.Common.PlatformNavigator;
using torneTec.ConfigurationDesk.PlatformManager;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PlatformManagerCoordinator.Tests
{
    public class CoordinatorTests
    {
        /// <summary>
        /// Each tree node's Tag carries its device adapter; tests keep this page and check
        /// IsDisposed to see whether the adapter was disposed.
        /// </summary>
        static UserControl PreferencesPage(TreeNode deviceNode)
        {
            return (UserControl)((IDeviceAdapter)deviceNode.Tag).GetDevicePreferencesDialog();
        }

        /// <summary>
        /// The names are sorted so that assertions do not depend on the order in which devices were
        /// added to the combo box.
        /// </summary>
        static string[] DeviceList(Form dialog)
        {
            return TestHost.Find<ComboBox>(dialog, "ComboBox_DeviceSelection").Items.Cast<string>().OrderBy(name => name).ToArray();
        }

        [Fact]
        public void StartFindsThePlugInBesideAFileThatIsNoAssemblyAndWarnsWithoutIt()
        {
            string output;
            using (TestHost host = new TestHost(true, "no-assembly.dll"))
            {
                output = host.Output;
            }
            Assert.Contains("INFO_AdapterFound", output);
            Assert.Contains("Info_StartingDeviceEventManager", output);
            Assert.Contains("INFO_InizialisationSuccess", output);
            Assert.DoesNotContain("WARN_NoAdapterFound", output);

            // A host built with false must log the no-adapter warning and never report a found
            // adapter.
            using (TestHost host = new TestHost(false))
            {
                output = host.Output;
            }
            Assert.Contains("WARN_NoAdapterFound", output);
            Assert.DoesNotContain("INFO_AdapterFound", output);
        }

        [Fact]
        public void WindowOnCreateShowsTheDevicesPresentAtStart()
        {
            using (TestHost host = new TestHost())
            {
                host.AddDevice("Bench rig");
                host.AddDevice("Test stand");
                host.Start();

                Assert.NotNull(host.Node("Bench rig"));
                Assert.NotNull(host.Node("Test stand"));
                // Exactly two nodes at the top level, so each device appears only once.
                Assert.Equal(2, host.Tree.Nodes.Count);
            }
        }

        [Fact]
        public void ADeviceFileAddedLaterConnectsTheDevice()
        {
            using (TestHost host = new TestHost().Start())
            {
                host.AddDevice("Late rig");

                // The file appears after Start, so the node shows up only once the change has been
                // handled; Pump waits for it.
                Assert.True(TestHost.Pump(() => host.Node("Late rig") != null));
                Assert.Contains("Info_DeviceInstallationSuccess", host.Output);
            }
        }

        [Fact]
        public void ADeletedDeviceFileDisconnectsTheDeviceAndAnUnknownDisconnectIsAnError()
        {
            using (TestHost host = new TestHost())
            {
                string file = host.AddDevice("Gone rig");
                host.AddDevice("Kept rig");
                host.Start();

                File.Delete(file);

                Assert.True(TestHost.Pump(() => host.Node("Gone rig") == null));
                Assert.NotNull(host.Node("Kept rig"));
                // The removed device must also drop out of the preferences device list, not only
                // out of the tree.
                host.InPreferences(dialog => Assert.Equal(new[] { "Kept rig" }, DeviceList(dialog)));
                Assert.DoesNotContain("Error_RemovingDevice", host.Output);

                // The sender is a fresh object that matches no known device, so this disconnect
                // must log an error, unlike the real deletion above.
                host.Coordinator.DeviceChangesHandler(null, new DeviceUpdateEventArgs(new Object(), DeviceState.DST_DISCONNECTED));
                Assert.Contains("Error_RemovingDevice", host.Output);
            }
        }

        [Fact]
        public void RemovalRefusedWhileOnlineWaitsForOfflineAndTheNextDeviceEvent()
        {
            using (TestHost host = new TestHost())
            {
                string busy = host.AddDevice("Busy rig");
                host.Start();
                // The page is taken before going online so that its later disposal shows when the
                // deferred removal finally runs.
                UserControl busyPage = PreferencesPage(host.Node("Busy rig"));
                host.Online = true;

                File.Delete(busy);

                // While online the node still goes away, but the removal is refused with an error
                // and the adapter stays alive.
                Assert.True(TestHost.Pump(() => host.Node("Busy rig") == null));
                Assert.Contains("ERROR_DeviceRemoval", host.Output);
                // Recreates the same file path, so the device comes back under its old name.
                host.AddDevice("Busy rig", busy);
                Assert.True(TestHost.Pump(() => host.Node("Busy rig") != null));
                string second = host.AddDevice("Second rig");
                Assert.True(TestHost.Pump(() => host.Node("Second rig") != null));
                host.InPreferences(dialog => Assert.Equal(new[] { "Busy rig", "Second rig" }, DeviceList(dialog)));
                Assert.False(busyPage.IsDisposed);

                host.Online = false;
                // Pumps for a fixed span with a condition that never holds; going offline alone
                // must not complete the pending removal.
                TestHost.Pump(() => false, 1);
                Assert.False(busyPage.IsDisposed);
                File.Delete(second);

                // Only the next device event, here the deletion of the second file, disposes the
                // refused adapter, while the re-added Busy rig node stays.
                Assert.True(TestHost.Pump(() => busyPage.IsDisposed && host.Node("Second rig") == null));
                Assert.NotNull(host.Node("Busy rig"));
            }
        }

        [Fact]
        public void ATreeUpdateFromAnAdapterThreadRenamesTheNode()
        {
            using (TestHost host = new TestHost())
            {
                host.AddDevice("Old name");
                host.Start();
                TreeNode node = host.Node("Old name");

                // OnUpdate runs on a thread-pool thread; pumping keeps the UI thread processing
                // messages so the update can be applied there and the task can finish.
                Task update = Task.Run(() => host.Coordinator.OnUpdate(null, new UpdateEventArgs("PL_MGR_UPDATE_TYPE_TREE", node.Name, "New name")));

                Assert.True(TestHost.Pump(() => update.IsCompleted));
                // The same TreeNode object, found by its Name, is renamed in place rather than
                // replaced.
                Assert.Equal("New name", node.Text);
            }
        }

        [Fact]
        public void WindowOnSizeResizesTheHosterInPlace()
        {
            using (TestHost host = new TestHost().Start())
            {
                host.Coordinator.WindowOnSize(250, 180);
                TestHost.Pump(() => false, 0.5);
                host.Coordinator.WindowOnSize(280, 220);
                TestHost.Pump(() => false, 0.5);

                // After two resizes the hoster has the last size and stays at the origin of its
                // parent.
                Assert.Equal(new Size(280, 220), host.Hoster.Size);
                Assert.Equal(Point.Empty, host.Hoster.Location);
            }
        }

        [Fact]
        public void WindowShowContextShowsTheSelectedNodesMenu()
        {
            using (TestHost host = new TestHost())
            {
                host.AddDevice("Bench rig");
                host.Start();
                host.Tree.SelectedNode = host.Node("Bench rig");
                // The controller's context menu is private, so it is read by reflection to check
                // what WindowShowContext showed.
                ContextMenuStrip menu = (ContextMenuStrip)typeof(PlatformNavigatorController).GetField("contextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Hoster.m_plNaviController);

                host.Coordinator.WindowShowContext(10, 10, false);

                Assert.True(menu.Visible);
                // The menu belongs to the selected node, so its first item carries the device
                // name.
                Assert.Equal("Bench rig", menu.Items[0].Text);
                // Closed so the open menu does not outlive the test.
                menu.Close();
            }
        }

        [Fact]
        public void ATrayUpdateShowsTheTrayIconAndADoubleClickHidesIt()
        {
            using (TestHost host = new TestHost().Start())
            {
                NotifyIcon tray = (NotifyIcon)typeof(PlatformManagerWindowHoster).GetField("m_trayNotification", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Hoster);

                host.Coordinator.OnUpdate(null, new UpdateEventArgs("PL_MGR_UPDATE_TYPE_TRAY", "Title", "Text"));
                Assert.True(tray.Visible);
                // Calls the protected OnMouseDoubleClick to simulate a double click without user
                // input.
                typeof(NotifyIcon).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tray, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });

                Assert.False(tray.Visible);
            }
        }

        [Fact]
        public void ConfigurationPanelAndSplitOrientationAreReadBackByTheHost()
        {
            using (TestHost host = new TestHost().Start())
            {
                Assert.Equal(0, host.Coordinator.IsConfigurationPanalEnabled());
                host.Coordinator.EnableConfigurationPanal(1);
                Assert.Equal(1, host.Coordinator.IsConfigurationPanalEnabled());
                // Only 1 enables the panel: passing 2 reads back as 0.
                host.Coordinator.EnableConfigurationPanal(2);
                Assert.Equal(0, host.Coordinator.IsConfigurationPanalEnabled());

                // The split starts horizontal, and each ChangeSplitOrientation call flips it.
                Assert.Equal(1, host.Coordinator.IsSplitOrientationHorizontal());
                host.Coordinator.ChangeSplitOrientation();
                Assert.Equal(0, host.Coordinator.IsSplitOrientationHorizontal());
                host.Coordinator.ChangeSplitOrientation();
                Assert.Equal(1, host.Coordinator.IsSplitOrientationHorizontal());
            }
        }

        [Fact]
        public void PreferencesListsTheDevicesSelectsTheTreesDeviceCommitsOnOkAndCancelsOnCancel()
        {
            using (TestHost host = new TestHost())
            {
                string file = host.AddDevice("Bench rig");
                host.AddDevice("Test stand");
                host.Start();
                host.Tree.SelectedNode = host.Node("Test stand");

                host.InPreferences(dialog =>
                {
                    Assert.Equal(new[] { "Bench rig", "Test stand" }, DeviceList(dialog));
                    // The dialog opens on the device selected in the tree.
                    Assert.Equal("Test stand", TestHost.Find<ComboBox>(dialog, "ComboBox_DeviceSelection").SelectedItem);
                    // Changing the tree selection inside this dialog takes effect the next time
                    // the dialog opens.
                    host.Tree.SelectedNode = host.Node("Bench rig");
                });
                host.InPreferences(dialog =>
                {
                    Assert.Equal("Bench rig", TestHost.Find<ComboBox>(dialog, "ComboBox_DeviceSelection").SelectedItem);
                    TestHost.Find<TextBox>(dialog, "DeviceName").Text = "Renamed rig";
                    // OK commits the name: it is written to the first line of the device file and
                    // the tree node is renamed.
                    TestHost.Find<Button>(dialog, "Button_OK").PerformClick();
                });
                Assert.Equal("Renamed rig", File.ReadAllLines(file)[0]);
                Assert.NotNull(host.Node("Renamed rig"));

                host.InPreferences(dialog =>
                {
                    TextBox name = TestHost.Find<TextBox>(dialog, "DeviceName");
                    name.Text = "Discarded";
                    TestHost.Find<Button>(dialog, "Button_Cancel").PerformClick();
                    // Cancel restores the text box to the committed name, and the file stays
                    // unchanged.
                    Assert.Equal("Renamed rig", name.Text);
                });
                Assert.Equal("Renamed rig", File.ReadAllLines(file)[0]);
            }
        }

        [Fact]
        public void HelpInThePreferencesReachesTheHostWithTheHelpPage()
        {
            using (TestHost host = new TestHost().Start())
            {
                host.InPreferences(dialog => TestHost.Find<Button>(dialog, "HELP_BTN").PerformClick());

                // The help button sends help id 0 and the preferences page name through the host's
                // help provider, and the host records them as one "id file" entry.
                Assert.Equal(new[] { "0 Platform_Manager_Preferences.htm" }, host.HelpRequests);
            }
        }

        [Fact]
        public void TriggerDefaultMenuItemOpensTheSelectedDeviceAndNotAnInterface()
        {
            using (TestHost host = new TestHost())
            {
                host.AddDevice("Bench rig");
                host.Start();
                TreeNode device = host.Node("Bench rig");

                host.Tree.SelectedNode = device.Parent;
                host.Coordinator.TriggerDefaultMenuItem();
                // With the device's parent node selected, triggering the default item opens
                // nothing.
                Assert.DoesNotContain("opened node", host.Output);

                host.Tree.SelectedNode = device;
                host.Coordinator.TriggerDefaultMenuItem();
                // The simulated device logs the opened node's Name together with its device name.
                Assert.Contains("Simulated device 'Bench rig': opened node " + device.Name, host.Output);
            }
        }

        [Fact]
        public void DisposeDisposesEveryDeviceAdapter()
        {
            using (TestHost host = new TestHost())
            {
                host.AddDevice("Bench rig");
                host.AddDevice("Test stand");
                host.Start();
                UserControl[] pages = { PreferencesPage(host.Node("Bench rig")), PreferencesPage(host.Node("Test stand")) };

                // Disposing the coordinator must dispose every adapter, which shows as each
                // preferences page being disposed.
                host.Coordinator.Dispose();

                Assert.All(pages, page => Assert.True(page.IsDisposed));
            }
        }
    }
}
