/*
 * Shows a form where the user picks a device from a combo box and edits its properties. Each
 * device is shown by the text of the first sub-node under the first root node of its navigator
 * nodes. A group box hosts the chosen device's properties control, or a placeholder when nothing
 * matches. UpdateCombobox and UpdateSelectionBox move to the UI thread through Invoke and rebuild
 * the list under a lock. They keep the remembered selection and re-derive CoreAdapter from it.
 * Changing the selection cancels pending preferences on the previous adapter. OK commits, and
 * Cancel cancels, on the current adapter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using torneTec.ConfigurationDesk.PlatformManagerCoordinator.Resources;
using torneTec.ConfigurationDesk.PlatformManager;
using torneTec.Common.DeviceLib;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    /// <summary>
    /// This class is the form class of the device dialog. It contains a combobox for the device selection and a groupbox containing the
    /// device property dialog.
    /// </summary>
    class DialogDeviceSelectionFrame : Form
    {
        /// <summary>
        /// These delegate signatures match the update methods, so Invoke can call those methods
        /// back on the UI thread.
        /// </summary>
        private delegate void UpdateDelegate(INavigatorNodes node, List<DeviceListItem> itemList);
        private delegate void UpdateSelectionBoxDelegate(INavigatorNodes IselectedDevice, List<DeviceListItem> itemList);

        private Label Label_SelectedDevice;
        private System.Windows.Forms.GroupBox Custom_Control;
        private System.Windows.Forms.Button Button_OK;
        public System.Windows.Forms.ComboBox ComboBox_DeviceSelection;
        /// <summary>
        /// This is the adapter whose pending preferences OK commits and Cancel discards; null means
        /// none applies.
        /// </summary>
        private IDeviceAdapter CoreAdapter;
        ICoordinatorAccess coordinator;
        /// <summary>
        /// The selection survives list rebuilds and is found again by reference equality with each
        /// item's navigator nodes.
        /// </summary>
        private INavigatorNodes selectedDevice;
        private List<DeviceListItem> deviceList;
        private Object lockObject;
        /// <summary>
        /// The placeholder is shown whenever no device is selected or the selected one cannot be
        /// found.
        /// </summary>
        DialogNoDeviceProperties noDeviceProperties;
        private Button Button_Cancel;
        private System.Windows.Forms.Button Button_Help;

        public DialogDeviceSelectionFrame(IDeviceAdapter CoreAdapter, ICoordinatorAccess Coordinator)
        {
            coordinator = Coordinator;
            this.lockObject = new Object();
            // This must be created before InitializeComponent, which already places it in the
            // group box.
            this.noDeviceProperties = new DialogNoDeviceProperties();
            this.CoreAdapter = CoreAdapter;
            this.InitializeComponent();
            // When the form is shown modally, these results close it after the Click handlers have
            // run.
            this.Button_OK.DialogResult = DialogResult.OK;
            this.Button_Cancel.DialogResult = DialogResult.Cancel;
            this.selectedDevice = null;
        }

        /// <summary>
        /// Custom_Control must exist before SetCustomControl is called on it just below.
        /// </summary>
        private void InitializeComponent()
        {
            this.ComboBox_DeviceSelection = new System.Windows.Forms.ComboBox();
            this.Label_SelectedDevice = new System.Windows.Forms.Label();
            this.Custom_Control = new System.Windows.Forms.GroupBox();
            this.SetCustomControl(this.noDeviceProperties);
            this.Button_OK = new System.Windows.Forms.Button();
            this.Button_Cancel = new System.Windows.Forms.Button();
            this.Button_Help = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ComboBox_DeviceSelection.Location = new System.Drawing.Point(12, 34);
            this.ComboBox_DeviceSelection.Name = "ComboBox_DeviceSelection";
            this.ComboBox_DeviceSelection.Size = new System.Drawing.Size(268, 21);
            this.ComboBox_DeviceSelection.TabIndex = 1;
            this.ComboBox_DeviceSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_DeviceSelection.SelectionChangeCommitted += new System.EventHandler(this.ComboBox_DeviceSelection_SelectionChangeCommitted);
            // 
            // Label_SelectedDevice
            // 
            this.Label_SelectedDevice.AutoSize = true;
            this.Label_SelectedDevice.Location = new System.Drawing.Point(12, 14);
            this.Label_SelectedDevice.Name = "Label_SelectedDevice";
            this.Label_SelectedDevice.Size = new System.Drawing.Size(86, 13);
            this.Label_SelectedDevice.TabIndex = 2;
            this.Label_SelectedDevice.Text = Contents.Dialog_Label_SelectedDevice;
            // 
            // Custom_Control
            // 
            this.Custom_Control.Location = new System.Drawing.Point(12, 74);
            this.Custom_Control.Name = "Custom_Control";
            this.Custom_Control.Size = new System.Drawing.Size(268, 164);
            this.Custom_Control.TabIndex = 3;
            this.Custom_Control.TabStop = false;
            // 
            // Button_OK
            // 
            this.Button_OK.Location = new System.Drawing.Point(10, 254);
            this.Button_OK.Name = "Button_OK";
            this.Button_OK.TabIndex = 4;
            this.Button_OK.Text = Contents.Dialog_OK_Button;
            this.Button_OK.UseVisualStyleBackColor = true;
            this.Button_OK.Click += new System.EventHandler(this.Button_OK_Click);
            this.AcceptButton = this.Button_OK;
            // 
            // Button_Cancel
            // 
            this.Button_Cancel.Location = new System.Drawing.Point(90, 254);
            this.Button_Cancel.Name = "Button_Cancel";
            this.Button_Cancel.TabIndex = 5;
            this.Button_Cancel.Text = Contents.Dialog_Cancel_Button;
            this.Button_Cancel.UseVisualStyleBackColor = true;
            this.Button_Cancel.Click += new System.EventHandler(this.Button_Cancel_Click);
            this.CancelButton = this.Button_Cancel;
            // 
            // Button_Help
            // 
            this.Button_Help.Location = new System.Drawing.Point(205, 254);
            this.Button_Help.DialogResult = DialogResult.None;
            this.Button_Help.Text = Contents.Dialog_Help_Button;
            this.Button_Help.Name = "HELP_BTN";
            this.Button_Help.Click += new EventHandler(this.DialogDeviceSelectionFrame_HelpRequested);
            // 
            // DialogDeviceSelectionFrame
            // 
            this.ClientSize = new System.Drawing.Size(292, 299);
            this.HelpRequested += new HelpEventHandler(this.DialogDeviceSelectionFrame_HelpRequested);
            this.Controls.Add(this.Button_Cancel);
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.Button_Help);
            this.Controls.Add(this.Custom_Control);
            this.Controls.Add(this.Label_SelectedDevice);
            this.Controls.Add(this.ComboBox_DeviceSelection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogDeviceSelectionFrame";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Returns the first item whose device-name node text equals the argument, so a duplicate
        /// name resolves to the earliest item. Any exception while walking the nodes yields null.
        /// </summary>
        private DeviceListItem FindDeviceListItemByDeviceName(String strDeviceNameToFind)
        {
            try
            {
                foreach (DeviceListItem item in this.deviceList)
                {
                    int index = 0;
                    String strFirstRootNode, strFirstSubNode, strDeviceNameNodeText;
                    item.DeviceNodesInterface.GetFirstRootNode(out index, out strFirstRootNode);
                    item.DeviceNodesInterface.GetFirstSubNode(strFirstRootNode, out index, out strFirstSubNode);
                    item.DeviceNodesInterface.GetNodeText(strFirstSubNode, out strDeviceNameNodeText);
                    if (strDeviceNameToFind.Equals(strDeviceNameNodeText))
                    {

                        return item;
                    }
                }
            }
            catch (System.Exception /*e*/)
            { }
            return null;
        }
        
        /// <summary>
        /// Updates the combobox, resets it's display, resets the UserControl group-box and searches their previously chosen device in the list.
        /// </summary>
        /// <param name="itemList">The devicelist.</param>
        public void UpdateCombobox(List<DeviceListItem> itemList)
        {
            // Passes null as the device, so the remembered selection is kept and looked up again
            // in the new list. Exceptions from Invoke are swallowed.
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new UpdateDelegate(this.UpdateSelectionBox), new object[] { null, itemList });
                }
                catch (System.SystemException /*e*/)
                { }
                return;
            }
            else
            {
                UpdateSelectionBox(null, itemList);
            }
        }

        /// <summary>
        /// This method updates the combobox, the visible user property control and set's new values in the combobox, in regard of the new
        /// set of parameters.
        /// </summary>
        /// <param name="selectedDevice">The mandatory device who shall become "selected".
        ///                             May be null to indicate "no device selected".
        ///                             </param>
        /// <param name="itemList">The list of all devices known.</param>
        public void UpdateSelectionBox(INavigatorNodes IselectedDevice, List<DeviceListItem> itemList)
        {
            if (this.InvokeRequired)
            {
                object[] param = { IselectedDevice, itemList };
                // Invoke blocks until the UI thread has run the call; unlike in UpdateCombobox,
                // its exceptions propagate.
                this.Invoke(new UpdateSelectionBoxDelegate(this.UpdateSelectionBox), param);
                return;
            }
            lock (lockObject)
            {
                this.deviceList = itemList;
                this.ComboBox_DeviceSelection.Items.Clear();
                // The dialog starts from the placeholder and no adapter; both change only if the
                // loop finds the selected device.
                this.SetCustomControl(this.noDeviceProperties);

                // No adapter is left to commit or cancel unless the selected device is found below.
                CoreAdapter = null;
                if (IselectedDevice != null)
                {
                    this.selectedDevice = IselectedDevice;
                }

                // Combo box items are added in list order, so index i in the box is index i in
                // deviceList. For example, with three devices where the second is selected,
                // SelectedIndex becomes 1 right after that item is added.
                for (int i = 0; i < this.deviceList.Count; ++i)
                {
                    int index = 0;
                    String strFirstRootNode, strFirstSubNode, strDeviceNameNodeText;
                    this.deviceList[i].DeviceNodesInterface.GetFirstRootNode(out index, out strFirstRootNode);
                    this.deviceList[i].DeviceNodesInterface.GetFirstSubNode(strFirstRootNode, out index, out strFirstSubNode);
                    this.deviceList[i].DeviceNodesInterface.GetNodeText(strFirstSubNode, out strDeviceNameNodeText);
                    this.ComboBox_DeviceSelection.Items.Add(strDeviceNameNodeText);
                    if (this.deviceList[i].DeviceNodesInterface == this.selectedDevice)
                    {
                        this.ComboBox_DeviceSelection.SelectedIndex = i;
                        this.SetCustomControl(this.deviceList[i].DevicePropertiesSubControl);
                        this.CoreAdapter = this.deviceList[i].DeviceNodesInterface as IDeviceAdapter;
                    }
                }
            }
        }


        /// <summary>
        /// This method sets a usercontrol in the visible usercontrol frame. It removes any child controls first.
        /// </summary>
        /// <param name="usercontrolToAdd">The control to be displayed inthe usercontrol space inside the device selection dialog.</param>
        public void SetCustomControl(UserControl usercontrolToAdd)
        {
            // Clear runs first, so if Add or Dock throws, for example on a null control, the group
            // box stays empty and the exception is swallowed.
            try
            {
                this.Custom_Control.Controls.Clear();
                this.Custom_Control.Controls.Add(usercontrolToAdd);
                usercontrolToAdd.Dock = DockStyle.Fill;
            }
            catch (System.SystemException /*ex*/)
            { }
        }

        /// <summary>
        /// Eventhandler which is called when the users manually chooses an item in the device selction combobox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DeviceSelection_SelectionChangeCommitted(object sender, System.EventArgs e)
        {

            // Pending edits on the previously shown device are cancelled before switching away
            // from it.
            if (this.CoreAdapter != null)
                this.CoreAdapter.CancelDevicePreferences();

            DeviceListItem item = null;
            if (this.deviceList.Count != 0) //yes, it's possible even if this state indicates another one...
            {
                if (this.ComboBox_DeviceSelection.SelectedIndex >= 0)
                {
                    // The item is found by its displayed text, not by index.
                    item = FindDeviceListItemByDeviceName(this.ComboBox_DeviceSelection.SelectedItem.ToString());
                    if (item == null)
                    {
                        // An unmatched name falls back to the placeholder and clears the adapter,
                        // so OK and Cancel then do nothing.
                        this.SetCustomControl(this.noDeviceProperties);
                        this.CoreAdapter = null;
                        return;
                    }
                    if (item.DeviceNodesInterface != null)
                        this.selectedDevice = item.DeviceNodesInterface;
                    this.SetCustomControl(item.DevicePropertiesSubControl);
                    this.CoreAdapter = item.DeviceNodesInterface as IDeviceAdapter;
                }
            }
            else
            {
                this.ComboBox_DeviceSelection.Items.Clear();
                this.SetCustomControl(this.noDeviceProperties);
                this.CoreAdapter = null;
            }
        }

        /// <summary>
        /// Both the Help button and the form's HelpRequested event come here and show a fixed help
        /// topic.
        /// </summary>
        private void DialogDeviceSelectionFrame_HelpRequested(object sender, EventArgs hlpevent)
        {
            coordinator.DisplayHelpMessage(0, Contents.IDS_HELP_PLATFORM_MANAGER_COORDINATOR_PREFERENCES);
        }

        private void Button_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel runs once per child of the group box, which is normally one control; it does
            // not run when SetCustomControl left the box empty.
            foreach (Object obj in this.Custom_Control.Controls)
            {
                UserControl item = (UserControl)obj;
                if (this.CoreAdapter != null)
                    try
                    {
                        this.CoreAdapter.CancelDevicePreferences();
                    }
                    catch (System.SystemException /*ex*/)
                    {
                    }
            }
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Commit runs once per hosted control in the same way, and any exception it throws
                // is swallowed.
                foreach (Object obj in this.Custom_Control.Controls)
                {
                    UserControl item = (UserControl)obj;
                    if (this.CoreAdapter != null)
                        try
                        {
                            this.CoreAdapter.CommitDevicePreferences();
                        }
                        catch (System.SystemException /*ex*/)
                        {
                            // since we probably did the change via GUI; no need to worry here.
                        }
                }
            }
            catch (System.SystemException /*ex*/)
            {
            }
        }
    }
}
