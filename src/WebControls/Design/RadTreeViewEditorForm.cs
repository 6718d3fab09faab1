/*
 * Runs a Windows Forms dialog that edits a RadTreeView's nodes in place. Each TreeNode shown in
 * the dialog keeps its RadTreeNode in Tag, so the button handlers change the live node collections
 * and the displayed tree together, the property grid edits the tagged node, and the move overrides
 * move nodes between the live collections. The constructor records what every collection holds
 * before any edit, and OnClosed puts those contents back unless the dialog ended with OK.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Telerik.WebControls.Design
{
	public class RadTreeViewEditorForm : Telerik.WebControls.Design.Treeview.ControlBuilderForm
	{
		#region Private/protected/public  members

		private RadTreeView radTreeView;

		public RadTreeNodeCollection RadTreeNodes;

		// Each node collection of the tree with the nodes it held when the dialog opened.
		private System.Collections.Hashtable savedNodes = new System.Collections.Hashtable();

		#endregion

		public RadTreeViewEditorForm(RadTreeView radTreeView)
		{
			// With ContentFile set, the dialog closes before InitializeComponent and SaveNodes
			// run, so savedNodes stays empty and OnClosed has nothing to restore.
			if(radTreeView.ContentFile != string.Empty)
			{
				MessageBox.Show("You have specified the ContentFile property for the RadTreeView and you cannot edit its RadTreeNodes collection inline.\nClear the ContentFile property if you want to use the built-in editor.",
					"Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				this.DialogResult = DialogResult.Cancel;
				base.Close();
				return;
			}

			InitializeComponent();

			this.radTreeView = radTreeView;

			// The dialog edits the tree's own nodes; what they were is kept for a close without OK.
			this.RadTreeNodes = radTreeView.Nodes;
			SaveNodes(RadTreeNodes);

			foreach(RadTreeNode item in RadTreeNodes)
			{
				// Root entries show Text as it is, while LoadNodes labels a child with its ID when
				// its Text is empty.
				TreeNode node = new TreeNode(item.Text);

				LoadNodes(item, node);
				treeView.Nodes.Add(node);
			}

			// Keeps the selected entry highlighted while focus is in the property grid.
			this.treeView.HideSelection = false;
		}

	    /// <summary>
		/// Dispose the editor's controls
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}


		#region Events

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// OK is the only result that keeps the edits; OnClosed reverts on any other.
			this.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		private void AddRootButton_Click(object sender, System.EventArgs e)
		{
			RadTreeNode newItem = new RadTreeNode();
			newItem.Text = "New Item";


			// The new node has no savedNodes entry of its own, so a close without OK drops it when
			// the root collection is refilled.
			RadTreeNodes.Add(newItem);


			TreeNode newNodeItem = new TreeNode("New Item");
			newNodeItem.Tag = newItem;

			treeView.Nodes.Add(newNodeItem);

			// Selecting the new entry raises AfterSelect, which puts the new node in the property
			// grid.
			treeView.SelectedNode = treeView.Nodes[treeView.Nodes.Count - 1];

		}

		private void AddSubButton_Click(object sender, System.EventArgs e)
		{
			if(treeView.SelectedNode == null)
				return;

			RadTreeNode parent = (RadTreeNode)treeView.SelectedNode.Tag;
			RadTreeNode newItem = new RadTreeNode();
			newItem.Text = "New Item";

			parent.Nodes.Add(newItem);


			TreeNode newNodeItem = new TreeNode("New Item");
			newNodeItem.Tag = newItem;

			treeView.SelectedNode.Nodes.Add(newNodeItem);
			treeView.SelectedNode.Expand();

		}

		private void RemoveButton_Click(object sender, System.EventArgs e)
		{
			if(treeView.SelectedNode == null)
				return;

			RadTreeNode nodeToRemove = (RadTreeNode)treeView.SelectedNode.Tag;

			// A node without a Parent sits among the roots, so it is removed from
			// radTreeView.Nodes.
			if(nodeToRemove.Parent == null)
				radTreeView.Nodes.Remove(nodeToRemove);
			else
				nodeToRemove.Parent.Nodes.Remove(nodeToRemove);


			treeView.SelectedNode.Remove();

		}

		private void PropertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Only Text is copied to the displayed entry; other property edits change the node
			// alone.
			if(e.ChangedItem.Label == "Text")
			{
				treeView.SelectedNode.Text = (string)e.ChangedItem.Value;
			}
		}

		private void TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.propertyGrid.SelectedObject = e.Node.Tag;
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.propertyGrid.HelpVisible = true;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.ToolbarVisible = true;
			this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);

			this.treeView.Name = "treeView";
			this.treeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);

			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.OKButton_Click);

			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.CancelButton_Click);

			this.addRootItemButton.Name = "addRootItemButton";
			this.addRootItemButton.Click += new System.EventHandler(this.AddRootButton_Click);

			this.addChildItemButton.Name = "addChildItemButton";
			this.addChildItemButton.Click += new System.EventHandler(this.AddSubButton_Click);

			this.removeButton.Name = "removeButton";
			this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);

			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

			this.label1.Name = "label1";
			this.label1.Text = "RadTreeView Builder";

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 425);
			this.Name = "RadTreeViewEditorForm";

			this.ResumeLayout(false);

		}
		#endregion


		private void LoadNodes(RadTreeNode radTreeNode, TreeNode treeNode)
		{
			treeNode.Tag = radTreeNode;
			foreach(RadTreeNode item in radTreeNode.Nodes)
			{
				// An empty Text falls back to the node's ID, so the entry still has a label.
				TreeNode node = new TreeNode(string.Empty == item.Text ? item.ID : item.Text);

				LoadNodes(item, node);
				treeNode.Nodes.Add(node);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		private void SaveNodes(RadTreeNodeCollection nodes)
		{
			// Maps each collection to a new ArrayList of its current items, recursing so every
			// nested collection gets its own entry.
			savedNodes[nodes] = new System.Collections.ArrayList(nodes);
			foreach(RadTreeNode item in nodes)
			{
				SaveNodes(item.Nodes);
			}
		}

		/// <summary>
		/// Closed without OK, every collection gets back the nodes it held when the dialog opened,
		/// in their order, so the tree's nodes are as they were.
		/// </summary>
		protected override void OnClosed(System.EventArgs e)
		{
			if(this.DialogResult != DialogResult.OK)
			{
				// Every collection is emptied before any is refilled, so a node moved while
				// editing has already left its new collection when it is added back to its old
				// one.
				foreach(RadTreeNodeCollection nodes in savedNodes.Keys)
				{
					nodes.Clear();
				}
				foreach(System.Collections.DictionaryEntry entry in savedNodes)
				{
					foreach(RadTreeNode item in (System.Collections.ArrayList)entry.Value)
					{
						((RadTreeNodeCollection)entry.Key).Add(item);
					}
				}
			}
			base.OnClosed(e);
		}

		#region RadTreeviewBuilder methods implementations

		protected override void PerformDragDrop(TreeNode sourceNode, TreeNode destinationNode)
		{
			RadTreeNode source = (RadTreeNode)sourceNode.Tag;
			RadTreeNode destination = (RadTreeNode)destinationNode.Tag;
			// The node leaves its current owner's collection first, then is appended as the last
			// child of the drop target.
			source.Owner.Nodes.Remove(source);
			destination.Nodes.Add(source);
		}

		protected override void MakeChild(object source, object destination)
		{
			RadTreeNode sourceNode = (RadTreeNode)source;
			RadTreeNode destinationNode = (RadTreeNode)destination;
			sourceNode.Owner.Nodes.Remove(sourceNode);
			destinationNode.Nodes.Add(sourceNode);
		}

		/// <summary>
		/// MakeSibling, MoveDown and MoveUp all go through MoveItemAt with the index their caller
		/// passes.
		/// </summary>
		protected override void MakeSibling(int index, object source, object destination)
		{
			this.MoveItemAt(index, source, destination);
		}

		private void MoveItemAt(int index, object source, object destination)
		{
			RadTreeNode sourceNode = (RadTreeNode)source;
			RadTreeNode destinationNode = (RadTreeNode)destination;

			// The index counts positions after this removal: in one collection [A,B,C,D], moving A
			// to index 2 gives [B,C,A,D]. A null destination inserts among the roots.
			sourceNode.Owner.Nodes.Remove(sourceNode);

			if (destinationNode != null)
				destinationNode.Nodes.Insert(index, sourceNode);
			else
				radTreeView.Nodes.Insert(index, sourceNode);
		}

		protected override void MoveDown(int index, object source, object destination)
		{
			this.MoveItemAt(index, source, destination);
		}

		protected override void MoveUp(int index, object source, object destination)
		{
			this.MoveItemAt(index, source, destination);
		}
		#endregion
	}
}
