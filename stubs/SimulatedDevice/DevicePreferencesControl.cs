// Part of the stand-in for the devices' adapter plug-in: a simulated device's preferences page.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.ConfigurationDesk.PlatformManager.SimulatedDevice
{
    /// <summary>
    /// The device's name to edit, and a Help button that asks the coordinator for help.
    /// </summary>
    class DevicePreferencesControl : UserControl
    {
        private readonly TextBox nameBox = new TextBox();
        private readonly Button helpButton = new Button();

        public DevicePreferencesControl(PlatformManagerCoreAdapter adapter)
        {
            Label label = new Label();
            label.Text = "Device name:";
            label.Location = new Point(8, 12);
            label.AutoSize = true;
            nameBox.Name = "DeviceName";
            nameBox.Location = new Point(8, 32);
            nameBox.Width = 200;
            helpButton.Name = "DeviceHelp";
            helpButton.Text = "Help";
            helpButton.Location = new Point(8, 64);
            helpButton.Click += delegate { adapter.ShowHelp(Handle); };
            Controls.Add(label);
            Controls.Add(nameBox);
            Controls.Add(helpButton);
        }

        public String DeviceName
        {
            get { return nameBox.Text; }
            set { nameBox.Text = value; }
        }
    }
}
