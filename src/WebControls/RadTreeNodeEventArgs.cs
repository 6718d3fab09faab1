using System;

namespace Telerik.WebControls
{
	/// <summary>
	/// Carries the node of a NodeClick, NodeBound or NodeCreated event.
	/// </summary>
	public class RadTreeNodeEventArgs : EventArgs
	{
		private RadTreeNode _node;

		public RadTreeNodeEventArgs(RadTreeNode node)
		{
			_node = node;
		}

		/// <summary>
		/// The node clicked in the browser (NodeClick).
		/// </summary>
		public RadTreeNode NodeClicked
		{
			get { return _node; }
		}

		/// <summary>
		/// The node just created from a data item (NodeBound).
		/// </summary>
		public RadTreeNode NodeBound
		{
			get { return _node; }
		}

		/// <summary>
		/// The node just joined to the tree without a data item (NodeCreated).
		/// </summary>
		public RadTreeNode NodeCreated
		{
			get { return _node; }
		}
	}
}
