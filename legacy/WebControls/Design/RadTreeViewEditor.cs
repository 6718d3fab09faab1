/*
 * Lets the developer edit a RadTreeView's node tree in a Windows Forms dialog, then commits or
 * rolls back the change in the designer. RadTreeViewEditor wraps the dialog in a designer
 * transaction with component change notifications and commits only when the dialog returns OK.
 * RadTreeViewEditorForm mirrors the control's nodes as WinForms TreeNodes whose Tag points at the
 * matching RadTreeNode, and every add, remove, move or property edit goes straight to the live
 * RadTreeNodes. To make cancelling possible, the form snapshots each node collection when it opens
 * and restores them all in OnClosed unless the result is OK.
 */
using System;
using System.ComponentModel;
using Telerik.WebControls.Design.Treeview;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telerik.WebControls;
using System.Drawing;
using System.IO.IsolatedStorage;


namespace Telerik.WebControls.Design
{
	#region RadTreeViewEditor
	/// <summary>
	/// RadTreeViewEditor class defines the custom editor object for the RadTreeView control.
	/// </summary>
	public class RadTreeViewEditor : WindowsFormsComponentEditor
	{
		public RadTreeViewEditor()
		{

		}

		/// <summary>
		/// The transaction and change events need the control to be sited. With no Site the dialog
		/// still runs, but nothing is wrapped or announced.
		/// </summary>
		public override bool EditComponent(ITypeDescriptorContext context, object component, IWin32Window owner)
		{
			// GetService returns the current designer host for the tree view.
			// IComponentChangeService service notifies the designer
			// that the designer state has changed.

			RadTreeView treeView = (RadTreeView) component;
			System.IServiceProvider provider = treeView.Site;
			
			IComponentChangeService componentChangeService = null;
			DesignerTransaction transaction = null;
			bool committed = false;
			try
			{
				if( provider != null )
				{
					IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost ));
					transaction = host.CreateTransaction("BuildRadTreeView");
					
					componentChangeService = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if( componentChangeService != null )
					{
						try
						{
							// Announces the coming change. A canceled source-control checkout
							// aborts with false, and the outer finally then cancels the
							// transaction.
							componentChangeService.OnComponentChanging(component, null);
						}
						catch(CheckoutException ex)
						{
							if (ex == CheckoutException.Canceled)
							{
								return false;
							}
							throw ex;
						}
					}
				}
				try
				{
					// With ContentFile set, constructing the form is enough to show the
					// explanatory message and close it. No dialog is shown, and returning false
					// leads to the transaction being cancelled.
					if(treeView.ContentFile != string.Empty)
					{
						new RadTreeViewEditorForm(treeView);
						return false;
					}
		
					RadTreeViewEditorForm dlg = new RadTreeViewEditorForm(treeView);
					// Only OK counts as committed; any other close has already had the form
					// restore the original nodes in OnClosed.
					if( dlg.ShowDialog( owner ) == DialogResult.OK )
					{
						committed = true;
					} 
					dlg.Dispose();
					return committed;
				}
				finally
				{
					// This inner finally runs before the outer one, so OnComponentChanged fires
					// before the transaction commits.
					if (committed && componentChangeService != null)
					{
						componentChangeService.OnComponentChanged(treeView, null, null, null);
					}
				}
			}
			finally
			{
				if( transaction != null )
				{
					if( committed )
					{
						transaction.Commit();
					}
					else
					{
						transaction.Cancel();
					}
				}
			}
		}
	}
	#endregion
	
	public class RadTreeViewEditorForm : Treeview.ControlBuilderForm
	{
        private RadTreeView radTreeView;

		#region Properties
        public RadTreeNodeCollection RadTreeNodes;
		// Each node collection of the tree with the nodes it held when the dialog opened.
		private System.Collections.Hashtable savedNodes = new System.Collections.Hashtable();
		#endregion
			
		#region Constructor
		public RadTreeViewEditorForm(RadTreeView radTreeView)
		{
			// Returns before InitializeComponent, so the form is left unbuilt and closed with
			// Cancel.
			if(radTreeView.ContentFile != string.Empty)
			{
				MessageBox.Show("You have specified the ContentFile property for the RadTreeView and you cannot edit its RadTreeNodes collection inline.\n" + 
					"Clear the ContentFile property if you want to use the built-in editor.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}

			InitializeComponent();

            radTreeView = radTreeView;
			#region Fill treeView
            // Holds the control's live collection, so additions through RadTreeNodes change the
            // control immediately; what it held is kept for a close without OK.
            RadTreeNodes = radTreeView.Nodes;
            // The snapshot is taken before any edit, so OnClosed has the original contents of
            // every collection in the tree.
            SaveNodes(RadTreeNodes);
            System.Windows.Forms.TreeNode node;
			foreach (RadTreeNode radTreeNode in RadTreeNodes)
			{
				// Top-level labels use Text as it stands, while LoadNodes falls back to ID for
				// deeper nodes whose Text is empty.
				node = new System.Windows.Forms.TreeNode(radTreeNode.Text);
				LoadNodes(radTreeNode, node);
				treeView.Nodes.Add(node);
			}
			#endregion
			//allow selection with focus in another control
			treeView.HideSelection = false;
		}
		#endregion
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion
		#region Cancel
		/// <summary>
		/// Recursively records a copy of the nodes, in order, for this collection and every
		/// collection below it. The copy keeps node references, so closing without OK undoes
		/// membership and order but not changes to node properties.
		/// </summary>
		private void SaveNodes(RadTreeNodeCollection nodes)
		{
			savedNodes[nodes] = new System.Collections.ArrayList(nodes);
			foreach (RadTreeNode subTNode in nodes)
			{
				SaveNodes(subTNode.Nodes);
			}
		}

		/// <summary>
		/// Closed without OK, every collection gets back the nodes it held when the dialog opened,
		/// in their order, so the tree's nodes are as they were.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if(this.DialogResult != DialogResult.OK)
			{
				// Every collection is emptied before any is refilled, so a moved node is detached
				// everywhere before it returns to its first home. For example, if Node A was
				// dragged from the root under Node B, clearing B's collection drops A, and
				// refilling the root puts A back at its old index. Nodes added during the session
				// disappear because their parent collections are refilled from the snapshot.
				foreach (RadTreeNodeCollection nodes in savedNodes.Keys)
				{
					nodes.Clear();
				}
				foreach (System.Collections.DictionaryEntry entry in savedNodes)
				{
					foreach (RadTreeNode subTNode in (System.Collections.ArrayList)entry.Value)
					{
						((RadTreeNodeCollection)entry.Key).Add(subTNode);
					}
				}
			}
			base.OnClosed(e);
		}
		#endregion
		#region Event Handlers
		#region RadTreeViewEditorForm specific

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		private void AddRootButton_Click(object sender, System.EventArgs e)
		{
			RadTreeNode newRadTreeNode = new RadTreeNode();
			newRadTreeNode.Text = "New Item";
			// Appends to the control's live top-level collection. Selecting the new last TreeNode
			// fires AfterSelect, which loads the new node into the property grid.
			RadTreeNodes.Add(newRadTreeNode);
			System.Windows.Forms.TreeNode newWinFormsTreeNode = new System.Windows.Forms.TreeNode("New Item");
			newWinFormsTreeNode.Tag = newRadTreeNode;
			treeView.Nodes.Add(newWinFormsTreeNode);
			treeView.SelectedNode = treeView.Nodes[treeView.Nodes.Count-1];
		}
		private void AddSubButton_Click(object sender, System.EventArgs e)
		{
			// Does nothing unless a node is selected.
			if(treeView.SelectedNode == null)
				return;
			RadTreeNode parent = (RadTreeNode)treeView.SelectedNode.Tag;
			RadTreeNode newRadTreeNode = new RadTreeNode();
			newRadTreeNode.Text = "New Item";
			parent.Nodes.Add(newRadTreeNode);
			System.Windows.Forms.TreeNode newWinFormsTreeNode = new System.Windows.Forms.TreeNode("New Item");
			newWinFormsTreeNode.Tag = newRadTreeNode;
			treeView.SelectedNode.Nodes.Add(newWinFormsTreeNode);
			treeView.SelectedNode.Expand();
		}
		private void RemoveButton_Click(object sender, System.EventArgs e)
		{
			if(treeView.SelectedNode == null)
				return;
			RadTreeNode nodeToRemove = (RadTreeNode)treeView.SelectedNode.Tag;
			// A node without a Parent is top-level and is removed from the control's own
			// collection; any other node is removed from its parent's. The mirror TreeNode is
			// dropped afterwards.
			if(nodeToRemove.Parent == null)
				radTreeView.Nodes.Remove(nodeToRemove);
			else
                nodeToRemove.Parent.Nodes.Remove(nodeToRemove);
			treeView.SelectedNode.Remove();
		}
		private void PropertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// The grid edits the RadTreeNode itself, so only a Text change needs copying to the
			// visible TreeNode label.
			if(e.ChangedItem.Label == "Text")
			{
				treeView.SelectedNode.Text = (string)e.ChangedItem.Value;
			}
		}
		private void TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Tag holds the RadTreeNode, so the grid shows and edits the control's node directly.
			this.propertyGrid.SelectedObject = e.Node.Tag;
		}
		#endregion

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			this.propertyGrid.HelpVisible = true;
            this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.ToolbarVisible = true;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
			// 
			// treeView
			// 
			this.treeView.Name = "treeView";
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterSelect);
			// 
			// btnOK
			// 
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// addRootItemButton
			// 
			this.addRootItemButton.Name = "addRootItemButton";
			this.addRootItemButton.Click += new System.EventHandler(this.AddRootButton_Click);
			// 
			// addChildItemButton
			// 
			this.addChildItemButton.Name = "addChildItemButton";
			this.addChildItemButton.Click += new System.EventHandler(this.AddSubButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Name = "removeButton";
			this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
			// 
			// btnClose
			// 
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // label1
            // 
            this.label1.Name = "label1";
			this.label1.Text = "RadTreeView Builder";
			// 
			// RadTreeViewEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 425);
			this.Name = "RadTreeViewEditorForm";
			this.ResumeLayout(false);
		}
		#endregion
	

		#region LoadNodes
		/// <summary>
		/// Tags treeNode with its RadTreeNode and builds the child TreeNodes recursively, labelling
		/// each with its Text or, when Text is empty, its ID.
		/// </summary>
		private void LoadNodes(RadTreeNode radTreeNode, System.Windows.Forms.TreeNode treeNode)
		{
            treeNode.Tag = radTreeNode;
			System.Windows.Forms.TreeNode node;
            foreach (RadTreeNode subTNode in radTreeNode.Nodes)
			{
                node = new System.Windows.Forms.TreeNode(String.Empty == subTNode.Text ? subTNode.ID : subTNode.Text);
				LoadNodes(subTNode, node);
				treeNode.Nodes.Add(node);
			}
		}
		#endregion


		/// <summary>
		/// Behaves like Cancel, so OnClosed restores the snapshot.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#region Drag & Drop
		/// <summary>
		/// Moves the RadTreeNode behind the dragged TreeNode out of its Owner's collection and onto
		/// the end of the target node's children.
		/// </summary>
		protected override void PerformDragDrop(System.Windows.Forms.TreeNode sourceNode, System.Windows.Forms.TreeNode destinationNode)
		{
			// adjust the nodes in the core
			RadTreeNode sourceRadTreeNode = (RadTreeNode)sourceNode.Tag;
            RadTreeNode targetRadTreeNode = (RadTreeNode)destinationNode.Tag;
			sourceRadTreeNode.Owner.Nodes.Remove(sourceRadTreeNode);
			targetRadTreeNode.Nodes.Add(sourceRadTreeNode);
		}
		
		protected override void MakeChild(object source, object destination)
		{
            RadTreeNode sourceNode = (RadTreeNode)source;
			RadTreeNode destinationNode = (RadTreeNode)destination;
			sourceNode.Owner.Nodes.Remove(sourceNode);
			destinationNode.Nodes.Add(sourceNode);
		}
		
		protected override void MakeSibling(int index, object source, object destination)
		{
			MoveItemAt(index, source, destination);
		}
		
		/// <summary>
		/// Removes first and then inserts, so index counts positions in the destination collection
		/// after the source has left it. With a null destination the node goes into the top-level
		/// collection. For example, moving A in [A, B, C] to index 1 gives [B, C], then [B, A, C].
		/// </summary>
		private void MoveItemAt(int index, object source, object destination)
		{
            RadTreeNode sourceNode = (RadTreeNode)source;
			RadTreeNode destinationNode = (RadTreeNode)destination;
			sourceNode.Owner.Nodes.Remove(sourceNode);
			if (destinationNode != null)
			{
				destinationNode.Nodes.Insert(index, sourceNode);
			}
			else
			{
				radTreeView.Nodes.Insert(index, sourceNode);
			}
		}

		protected override void MoveDown(int index, object source, object destination)
		{
			MoveItemAt(index, source, destination);
		}

		protected override void MoveUp(int index, object source, object destination)
		{
			MoveItemAt(index, source, destination);
		}

		#endregion
	}
}
