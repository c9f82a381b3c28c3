// Stand-in for torneTec.Common.PlatformNavigator, the maker's navigator that cannot be had here:
// a plain Windows Forms TreeView with only the members that the coordinator calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.DeviceLib;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// Told of each selection in the tree: the selected node's device and the node's identifier.
    /// </summary>
    public interface IPNPropertyPages
    {
        void RefreshProperties(object deviceNode, string nodeType);
    }

    /// <summary>
    /// Shows each device as its first root node with its first sub node under it; a node's name is
    /// its identifier and its tag the device.
    /// </summary>
    public class PlatformNavigatorController
    {
        private readonly TreeView tree = new TreeView();
        private readonly ContextMenuStrip contextMenu = new ContextMenuStrip();
        private IPNPropertyPages propertyPages;

        public PlatformNavigatorController()
        {
            tree.HideSelection = false;
            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
        }

        /// <summary>
        /// Puts the tree into the control whose handle is given.
        /// </summary>
        public void Create(Int32 hwnd, Object msgHandler)
        {
            Control.FromHandle(new IntPtr(hwnd)).Controls.Add(tree);
        }

        public void UseTreeListView(Boolean useTreeListView, Boolean showTreeLines)
        {
        }

        public void PropertyObject(IPNPropertyPages propertyPages)
        {
            this.propertyPages = propertyPages;
        }

        public void SetContentSize(Int32 width, Int32 height)
        {
            tree.Size = new Size(width, height);
        }

        public void AddDevice(INavigatorNodes device)
        {
            int index;
            string rootIdentifier, subIdentifier, rootText, subText;
            device.GetFirstRootNode(out index, out rootIdentifier);
            device.GetFirstSubNode(rootIdentifier, out index, out subIdentifier);
            device.GetNodeText(rootIdentifier, out rootText);
            device.GetNodeText(subIdentifier, out subText);

            TreeNode root = tree.Nodes.Add(rootIdentifier, rootText);
            root.Tag = device;
            root.Nodes.Add(subIdentifier, subText).Tag = device;
            root.Expand();
        }

        public void RemoveDevice(INavigatorNodes device)
        {
            List<TreeNode> roots = new List<TreeNode>();
            foreach (TreeNode root in tree.Nodes)
            {
                if (root.Tag == device)
                {
                    roots.Add(root);
                }
            }
            foreach (TreeNode root in roots)
            {
                tree.Nodes.Remove(root);
            }
        }

        public void UpdateNode(string name, string text)
        {
            foreach (TreeNode node in tree.Nodes.Find(name, true))
            {
                node.Text = text;
            }
        }

        /// <summary>
        /// Shows the selected node's context menu at that point of the tree, or at the mouse.
        /// </summary>
        public void ShowContext(Int32 x, Int32 y, Boolean useMouseCoordinates)
        {
            if (tree.SelectedNode == null)
            {
                return;
            }
            contextMenu.Items.Clear();
            contextMenu.Items.Add(tree.SelectedNode.Text);
            if (useMouseCoordinates)
            {
                contextMenu.Show(Control.MousePosition);
            }
            else
            {
                contextMenu.Show(tree, new Point(x, y));
            }
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (propertyPages != null)
            {
                propertyPages.RefreshProperties(e.Node.Tag, e.Node.Name);
            }
        }
    }
}
