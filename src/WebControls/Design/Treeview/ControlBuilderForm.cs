using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WebControls.Design.Treeview
{
	/// <summary>
	/// WinForms base of the builder dialogs: a tree of the items (each TreeNode's Tag holds its
	/// item), a property grid and the buttons. Moves and drag and drop are made here on the
	/// WinForms tree and handed to the hooks with the items; a null destination means the root
	/// level, and an index counts positions after the moved item has been removed.
	/// </summary>
	public abstract class ControlBuilderForm : Form
	{
		#region Controls

		protected internal TreeView treeView;
		protected internal PropertyGrid propertyGrid;
		protected internal Button btnOK;
		protected internal Button btnCancel;
		protected internal Button btnClose;
		protected internal Button addRootItemButton;
		protected internal Button addChildItemButton;
		protected internal Button removeButton;
		protected internal Button moveUpButton;
		protected internal Button moveDownButton;
		protected internal Button makeChildButton;
		protected internal Button makeSiblingButton;
		protected internal Label label1;

		#endregion

		protected ControlBuilderForm()
		{
			label1 = new Label();
			label1.Location = new Point(10, 8);
			label1.Size = new Size(340, 20);
			label1.Font = new Font(Font, FontStyle.Bold);

			treeView = new TreeView();
			treeView.Location = new Point(10, 35);
			treeView.Size = new Size(250, 340);
			treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			treeView.AllowDrop = true;
			treeView.ItemDrag += new ItemDragEventHandler(TreeView_ItemDrag);
			treeView.DragEnter += new DragEventHandler(TreeView_DragOver);
			treeView.DragOver += new DragEventHandler(TreeView_DragOver);
			treeView.DragDrop += new DragEventHandler(TreeView_DragDrop);

			addRootItemButton = CreateButton("Add root", 270, 35);
			addChildItemButton = CreateButton("Add child", 270, 65);
			removeButton = CreateButton("Remove", 270, 95);
			moveUpButton = CreateButton("Move up", 270, 135);
			moveUpButton.Click += new EventHandler(MoveUpButton_Click);
			moveDownButton = CreateButton("Move down", 270, 165);
			moveDownButton.Click += new EventHandler(MoveDownButton_Click);
			makeChildButton = CreateButton("Move in", 270, 195);
			makeChildButton.Click += new EventHandler(MakeChildButton_Click);
			makeSiblingButton = CreateButton("Move out", 270, 225);
			makeSiblingButton.Click += new EventHandler(MakeSiblingButton_Click);

			propertyGrid = new PropertyGrid();
			propertyGrid.Location = new Point(360, 35);
			propertyGrid.Size = new Size(230, 340);
			propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			btnOK = CreateButton("OK", 350, 388);
			btnCancel = CreateButton("Cancel", 430, 388);
			btnClose = CreateButton("Close", 510, 388);
			btnOK.Anchor = btnCancel.Anchor = btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			Controls.AddRange(new Control[] {
				label1, treeView, addRootItemButton, addChildItemButton, removeButton, moveUpButton,
				moveDownButton, makeChildButton, makeSiblingButton, propertyGrid, btnOK, btnCancel, btnClose });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Builder";
		}

		private static Button CreateButton(string text, int x, int y)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(x, y);
			button.Size = new Size(75, 25);
			return button;
		}

		#region Hooks

		/// <summary>
		/// sourceNode was dropped on destinationNode, and becomes its last child.
		/// </summary>
		protected abstract void PerformDragDrop(TreeNode sourceNode, TreeNode destinationNode);

		/// <summary>
		/// source moves to index among the children of destination, one place up.
		/// </summary>
		protected abstract void MoveUp(int index, object source, object destination);

		/// <summary>
		/// source moves to index among the children of destination, one place down.
		/// </summary>
		protected abstract void MoveDown(int index, object source, object destination);

		/// <summary>
		/// source becomes the last child of destination, the sibling above it.
		/// </summary>
		protected abstract void MakeChild(object source, object destination);

		/// <summary>
		/// source moves out of its parent to index among the children of destination, right after
		/// its old parent.
		/// </summary>
		protected abstract void MakeSibling(int index, object source, object destination);

		#endregion

		#region Moves

		private void MoveUpButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.PrevNode == null)
			{
				return;
			}
			int index = node.Index - 1;
			MoveUp(index, node.Tag, ParentTag(node));
			MoveTreeNode(node, node.Parent, index);
		}

		private void MoveDownButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.NextNode == null)
			{
				return;
			}
			int index = node.Index + 1;
			MoveDown(index, node.Tag, ParentTag(node));
			MoveTreeNode(node, node.Parent, index);
		}

		private void MakeChildButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.PrevNode == null)
			{
				return;
			}
			TreeNode newParent = node.PrevNode;
			MakeChild(node.Tag, newParent.Tag);
			MoveTreeNode(node, newParent, newParent.Nodes.Count);
		}

		private void MakeSiblingButton_Click(object sender, EventArgs e)
		{
			TreeNode node = treeView.SelectedNode;
			if (node == null || node.Parent == null)
			{
				return;
			}
			TreeNode oldParent = node.Parent;
			int index = oldParent.Index + 1;
			MakeSibling(index, node.Tag, ParentTag(oldParent));
			MoveTreeNode(node, oldParent.Parent, index);
		}

		private static object ParentTag(TreeNode node)
		{
			return (node.Parent == null) ? null : node.Parent.Tag;
		}

		/// <summary>
		/// Moves node to index among the children of parent (the root level when null) and keeps
		/// it selected and in view.
		/// </summary>
		private void MoveTreeNode(TreeNode node, TreeNode parent, int index)
		{
			node.Remove();
			TreeNodeCollection nodes = (parent == null) ? treeView.Nodes : parent.Nodes;
			nodes.Insert(index, node);
			if (parent != null)
			{
				parent.Expand();
			}
			treeView.SelectedNode = node;
		}

		#endregion

		#region Drag and drop

		private void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			treeView.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void TreeView_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void TreeView_DragDrop(object sender, DragEventArgs e)
		{
			TreeNode source = (TreeNode)e.Data.GetData(typeof(TreeNode));
			TreeNode destination = treeView.GetNodeAt(treeView.PointToClient(new Point(e.X, e.Y)));
			if (source == null || destination == null)
			{
				return;
			}
			// A node cannot go under itself or one of its own descendants.
			for (TreeNode ancestor = destination; ancestor != null; ancestor = ancestor.Parent)
			{
				if (ancestor == source)
				{
					return;
				}
			}
			PerformDragDrop(source, destination);
			MoveTreeNode(source, destination, destination.Nodes.Count);
		}

		#endregion
	}
}
