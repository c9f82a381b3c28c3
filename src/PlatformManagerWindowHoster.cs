/*
 * Hosts the platform navigator in a borderless, non-top-level form that is reparented into a
 * native window. Its split container holds the navigator's child form in the first panel and a
 * list view in the second. The constructor creates the navigator controller and builds the layout
 * only if that succeeds. ConnectSplitter then reparents the form, creates the navigator inside the
 * child form and asks the coordinator to check for devices. Size, orientation and collapse changes
 * all lead to the same panel-size calculation, which passes the first panel's size to the
 * controller. Selection queries read through to the notifier registered with the controller.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using torneTec.Common.PlatformNavigator;
using torneTec.Common.DeviceLib;
using torneTec.ConfigurationDesk.PlatformManagerCoordinator;

namespace torneTec.ConfigurationDesk.PlatformManagerCoordinator
{
	/// <summary>
	/// Summary description for HostingUserControl.
	/// </summary>
	public class PlatformManagerWindowHoster : System.Windows.Forms.Form
	{
		private System.Windows.Forms.SplitContainer m_splitContainer;
		private ListView m_tempPropertyWindow;
		/// <summary>
		/// Child form docked in Panel1; ConnectSplitter passes its handle to the controller's
		/// Create.
		/// </summary>
		private Form m_platformNavigatorHoster;

		/// <summary>
		/// Stays null when the controller constructor throws a SystemException; InitializeComponent
		/// is then skipped, so the split container and tray icon stay null too.
		/// </summary>
		public PlatformNavigatorController m_plNaviController;
		private DeviceTreeNodeNotifier m_DeviceTreeNodeUpdate;

		private PlatformManagerCoordinator coordinator;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Win32 call that makes the given native window the parent of this form's window; the
		/// previous parent handle it returns is ignored.
		/// </summary>
		[DllImport( "user32.dll", EntryPoint="SetParent")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		private System.Windows.Forms.NotifyIcon m_trayNotification;

		public PlatformManagerWindowHoster(PlatformManagerCoordinator coordinator)
        {
			this.coordinator = coordinator;

            //
            //  m_plNaviController will be NULL if the necessary files are missing.
            //  In this case, a simple empty dialog will be opened.            
            //
            m_plNaviController = null;
            try
            {
                m_plNaviController = new PlatformNavigatorController();
            }
            catch(System.SystemException)
            {
            }

            // Only this path builds the layout. WindowOnSize checks the controller for null, while
            // the other public members assume it exists.
            if ( null != m_plNaviController )
            {
                m_plNaviController.UseTreeListView(false, true);

                m_DeviceTreeNodeUpdate = new DeviceTreeNodeNotifier();
                // Registers the notifier as the controller's property object; both selection
                // getters read from it.
                m_plNaviController.PropertyObject( m_DeviceTreeNodeUpdate );
            
                InitializeComponent();

                // The form starts with panels stacked top to bottom and Panel2 collapsed, so the
                // navigator fills the whole form until EnableConfigurationPanel(true) is called.
                EnableVerticalOrientation(false);
                EnableConfigurationPanel(false);
            }
		}

       /// <summary>
       /// Recomputes both panel sizes after the splitter is dragged.
       /// </summary>
       private void m_splitContainer_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
           updateSplittedPanels();
		}


        public void ConnectSplitter( IntPtr iHandle, Object msgHandler, Object COMCommunicationObject )
		{	
			// This will register the Main Dialog(PlatformNavigatorDlg) in the Parent Window 
			SetParent( this.Handle, iHandle );

			// Create receives the child form's handle as Int32 together with the message handler.
			// The device check below runs only after this.
			m_plNaviController.Create((Int32)m_platformNavigatorHoster.Handle, msgHandler);
		    coordinator.checkForDevices();
		}
		
        public void TrayNotification(string strTipTitel, string strTipText)
		{
            // Hiding the icon first makes the later Visible = true show it again with the new
            // title and text.
            if (m_trayNotification.Visible)
                m_trayNotification.Visible = false;

            // Always shows a warning balloon, replacing the Info icon set during initialization;
            // 2000 is the timeout in milliseconds passed to ShowBalloonTip.
            m_trayNotification.BalloonTipIcon = ToolTipIcon.Warning;
			m_trayNotification.BalloonTipText = strTipText;
			m_trayNotification.BalloonTipTitle = strTipTitel;
			m_trayNotification.Visible = true;
			m_trayNotification.ShowBalloonTip(2000);
		}

        /// <summary>
        /// Double-clicking hides the tray icon, which stays hidden until the next TrayNotification
        /// call.
        /// </summary>
        private void m_trayNotification_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_trayNotification.Visible = false;
        }

        private void m_trayNotification_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Horizontal orientation stacks the panels, so SplitterDistance is a height; vertical
        /// orientation places them side by side, so it is a width.
        /// </summary>
        private void updateSplittedPanels()
        {
            if(m_splitContainer.Orientation == Orientation.Horizontal)
            {
                updateYSplittedPanels();
            }
            else // Orientation.Vertical
            {
                updateXSplittedPanels();
            }
        }

        /// <summary>
        /// The controller gets exactly Panel1's size. For example, Width 292, Height 273,
        /// SplitterDistance 136 and splitter width 4 give Panel1 292x136 and Panel2 292x(273-136-4)
        /// = 292x133.
        /// </summary>
        private void updateYSplittedPanels()
        {
            if ( ! m_splitContainer.Panel2Collapsed )
            {
                m_splitContainer.Panel1.Size = new System.Drawing.Size(Width, m_splitContainer.SplitterDistance);
                m_plNaviController.SetContentSize( Width, m_splitContainer.SplitterDistance );

                m_splitContainer.Panel2.Size = new System.Drawing.Size(Width, Height - m_splitContainer.SplitterDistance - m_splitContainer.SplitterWidth);
            }
            else
            {
                m_splitContainer.Panel1.Size = new System.Drawing.Size(Width, Height);
                m_plNaviController.SetContentSize( Width, Height );
                m_splitContainer.Panel2.Size = new System.Drawing.Size(0, 0);
            }
        }

        /// <summary>
        /// For example, Width 292, Height 273 and SplitterDistance 136 give Panel1 136x273 and
        /// Panel2 (292-136-4)x273 = 152x273.
        /// </summary>
        private void updateXSplittedPanels()
        {
            if ( ! m_splitContainer.Panel2Collapsed )
            {
                m_splitContainer.Panel1.Size = new System.Drawing.Size(m_splitContainer.SplitterDistance, Height);
                m_plNaviController.SetContentSize( m_splitContainer.SplitterDistance,Height );

                m_splitContainer.Panel2.Size = new System.Drawing.Size(Width - m_splitContainer.SplitterDistance - m_splitContainer.SplitterWidth, Height);
            }
            else
            {
                m_splitContainer.Panel1.Size = new System.Drawing.Size(Width, Height);
                m_plNaviController.SetContentSize( Width, Height );
                m_splitContainer.Panel2.Size = new System.Drawing.Size(0, 0);
            }
        }

        /// <summary>
        /// Receives the new host size and does nothing if the controller could not be created.
        /// </summary>
        public void WindowOnSize( Int32 iCx, Int32 iCy )	
		{	
            if ( null != m_plNaviController )
            {
                Size = new Size(iCx, iCy);

                m_splitContainer.Size = new Size(Width, m_splitContainer.SplitterDistance);

                // Uses the same branching as updateSplittedPanels; the collapsed branch repeats
                // the helpers' collapsed case.
                if ( ! m_splitContainer.Panel2Collapsed )
                {
                    if(m_splitContainer.Orientation == Orientation.Horizontal)
                    {
                        updateYSplittedPanels();
                    }
                    else // Orientation.Vertical
                    {
                        updateXSplittedPanels();
                    }
                }
                else
                {
                    m_splitContainer.Panel1.Size = new System.Drawing.Size(Width, Height);
                    m_plNaviController.SetContentSize( Width, Height );

                    m_splitContainer.Panel2.Size = new System.Drawing.Size(0, 0);
                }
            }
		}


        /// <summary>
        /// Null interfaces are ignored; any other interface is passed straight to the controller.
        /// </summary>
        public void AddDevice(INavigatorNodes deviceNodesInterface)
        {
            if ( null != deviceNodesInterface )
            {
                m_plNaviController.AddDevice( deviceNodesInterface );
            }
        }

        public void RemoveDevice(INavigatorNodes deviceNodesInterface)
        {
            if ( null != deviceNodesInterface )
            {
                m_plNaviController.RemoveDevice( deviceNodesInterface );
            }
        }

		public void OnUpdate(string name, string text )
		{	
			m_plNaviController.UpdateNode(name, text);
		}

		public void WindowShowContext( int width, int height, bool bUseMouseCoordinates )
		{	
			m_plNaviController.ShowContext(width, height, bUseMouseCoordinates );
		}


        /// <summary>
        /// false selects Horizontal, the constructor's starting layout.
        /// </summary>
        private void EnableVerticalOrientation(Boolean bEnable)
        {
            if(bEnable)
                m_splitContainer.Orientation = Orientation.Vertical;
            else
                m_splitContainer.Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// The panel sizes depend on orientation, so they are recomputed after the flip.
        /// </summary>
        public void ChangeSplitOrientation()
        {
            if(m_splitContainer.Orientation == Orientation.Horizontal)
                EnableVerticalOrientation(true);
            else
                EnableVerticalOrientation(false);

            updateSplittedPanels();
        }

        /// <summary>
        /// Collapsing Panel2 gives the whole form to the navigator through updateSplittedPanels.
        /// </summary>
        public void EnableConfigurationPanel(Boolean bEnable)
        {
            if(bEnable)
                m_splitContainer.Panel2Collapsed = false;
            else	
                m_splitContainer.Panel2Collapsed = true;

            updateSplittedPanels();
        }

        public bool IsConfigurationPanelEnabled()
        {
            if(m_splitContainer.Panel2Collapsed)
                return false;
            else
                return true;
        }

        public bool IsSplitOrientationHorizontal()
        {
            if(m_splitContainer.Orientation == Orientation.Horizontal)
                return true;
            else
                return false;
        }


        
        /// <summary>
        /// Reads through to the notifier, so the value is null while nothing or an "Interface_"
        /// node is selected.
        /// </summary>
        public Object GetCurrentSelectedDevice
        {
            get { return m_DeviceTreeNodeUpdate.CurrentSelectedDevice; }
        }

        public string GetCurrentSelectedNodeIdentifier
        {
            get { return m_DeviceTreeNodeUpdate.CurrentNodeIdentifier; }
        }

        /// <summary>
        /// Hides the tray icon first. The null check covers the path where InitializeComponent
        /// never created it, and any SystemException is swallowed so that base disposal still runs.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            try
            {
                // is NULL if there are missing files
                if (null != m_trayNotification)
                    m_trayNotification.Visible = false;
            }
            catch (System.SystemException)
            {
            }

            if( disposing && components != null )
            {
                // components owns the NotifyIcon created with it, so this also disposes the tray
                // icon.
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
  		/// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container ();
			this.m_splitContainer		= new System.Windows.Forms.SplitContainer();
			this.m_platformNavigatorHoster	= new System.Windows.Forms.Form();
			this.m_tempPropertyWindow	= new System.Windows.Forms.ListView();

			// 
			// WindowHoster 
			// 
			this.TopLevel			= false;
			this.FormBorderStyle	= System.Windows.Forms.FormBorderStyle.None;
			this.Text				= "HostingWindow";

			// 
			// m_WindowHoster Location
			// 
			this.StartPosition		= FormStartPosition.Manual;
			this.Location			= new System.Drawing.Point( 0, 0 );

			// 
			// m_splitContainer
			// 
			this.m_splitContainer.Panel2.SuspendLayout();
			this.m_splitContainer.Panel1.SuspendLayout();
			this.m_splitContainer.SuspendLayout();
			this.SuspendLayout();
			this.m_splitContainer.Dock	= System.Windows.Forms.DockStyle.Fill;
			this.m_splitContainer.Location	= new System.Drawing.Point(0, 0);
			this.m_splitContainer.Name		= "PlatformManagerSplitContainer";

			// 
			// m_platformNavigatorHoster
			// 
			this.m_platformNavigatorHoster.Dock	= System.Windows.Forms.DockStyle.Fill;
			this.m_platformNavigatorHoster.TabIndex			= 0;
			this.m_platformNavigatorHoster.TabStop			= false;
			this.m_platformNavigatorHoster.TopLevel			= false;
			this.m_platformNavigatorHoster.FormBorderStyle	= System.Windows.Forms.FormBorderStyle.None;
			// 
			// m_platformNavigatorHoster Location
			// 
			this.m_platformNavigatorHoster.StartPosition	= FormStartPosition.Manual;
			this.m_platformNavigatorHoster.Location			= new System.Drawing.Point( 0, 0 );

			this.m_splitContainer.Panel1.Controls.Add( m_platformNavigatorHoster );
			m_platformNavigatorHoster.Show();

			// 
			// m_tempPropertyWindow
			// 
            this.m_tempPropertyWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tempPropertyWindow.TabIndex		= 0;
			this.m_tempPropertyWindow.TabStop		= false;

			this.m_splitContainer.Panel2.Controls.Add( m_tempPropertyWindow );
			this.m_splitContainer.Size				= new System.Drawing.Size(292, 273);
			this.m_splitContainer.SplitterDistance	= 136;
			this.m_splitContainer.TabIndex			= 0;
			this.m_splitContainer.SplitterMoved		+= new SplitterEventHandler( this.m_splitContainer_SplitterMoved);
			// 
			// PlatformManagerSplitter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.m_splitContainer);
			this.Name = "HostingUserControl";
			this.Text = "HostingUserControl";
			// 
			// m_trayNotification
			// 
			this.m_trayNotification					= new NotifyIcon(components);
			this.m_trayNotification.BalloonTipIcon	= ToolTipIcon.Info;
			this.m_trayNotification.Icon				= Resources.Contents.ConfigurationDesk;
			this.m_trayNotification.Text				= Resources.Contents.IDS_PRODUCT_NAME;
			this.m_trayNotification.Visible			= true;
			this.m_trayNotification.MouseMove		+= new MouseEventHandler( this.m_trayNotification_MouseMove );
			this.m_trayNotification.MouseDoubleClick	+= new MouseEventHandler( this.m_trayNotification_MouseDoubleClick );

            this.ResumeLayout(false);

			// 
			// some additional layout issues
			// 
			this.m_splitContainer.ResumeLayout( false );
			this.m_splitContainer.Panel1.ResumeLayout( false );
			this.m_splitContainer.Panel2.ResumeLayout( false );

			// show it
			Show();

			// size it
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode		= System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize			= new System.Drawing.Size(292, 273);
			this.Name				= "PlatformManagerSplitter";

			// layout it
			this.ResumeLayout( false );
		}
		#endregion
    }
}
