/*
 * Placeholder control with one fixed label. The selection dialog docks it into its property group
 * box whenever no device, or no matching device, is selected.
 */
using System.Windows.Forms;
using System.Drawing;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
    class DialogNoDeviceProperties : UserControl
    {
        private Label Label_NoDeviceProperties;
        private System.ComponentModel.IContainer components = null;
        public DialogNoDeviceProperties()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Label_NoDeviceProperties = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Label_NoDeviceProperties
            // 
            this.Label_NoDeviceProperties.AutoSize = true;
            this.Label_NoDeviceProperties.Location = new System.Drawing.Point(40, 31);
            this.Label_NoDeviceProperties.Name = "Label_NoDeviceProperties";
            this.Label_NoDeviceProperties.Size = new System.Drawing.Size(150, 13);
            this.Label_NoDeviceProperties.TabIndex = 1;
            this.Label_NoDeviceProperties.Text = "No device properties available";
            // 
            // DialogNoDeviceProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Label_NoDeviceProperties);
            this.Name = "DialogNoDeviceProperties";
            this.Size = new System.Drawing.Size(232, 76);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
