/*
 * Extends the shared learning-links action list with one tree-specific item placed first. Which
 * item appears depends on the designer's DataSourceID. With none set, it offers to build nodes by
 * hand; with one set, it offers to edit the node data bindings. Both items delegate straight to
 * the designer.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

using System.Web.UI;
using System.Web.UI.Design;
using System.Security.Permissions;
using System.Security;
using System.Security.Policy;
using Telerik.RadTreeviewUtils;
using Telerik.RadTreeViewUtils;

namespace Telerik.WebControls.Design
{
    internal class RadTreeViewActionList : RadControlDesignerActionList
	{
		#region Constructor
		private RadTreeViewDesigner _designer;
		public RadTreeViewActionList(RadTreeViewDesigner designer) : base(designer)
		{
			_designer = designer;
		}
		#endregion 

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			if (String.IsNullOrEmpty(_designer.DataSourceID))
			{
                items.Add(new DesignerActionMethodItem(this, "EditTreeNode", "Build RadTreeView...", "", "Edit tree nodes displayed in RadTreeView", true));
			}
			else
			{
				items.Add(new DesignerActionMethodItem(this, "EditBindings", "Edit RadTreeNode &Databindings...", "", "Edit the Bindings of the Nodes to the data source.", true));
			}

            // Base items are appended after the tree item, so the tree action stays at the top of
            // the panel.
            base.CopyActionItemsTo(base.GetSortedActionItems(), items);
			return items;
		}

		#region EditTreeNode
		public void EditTreeNode()
		{
			_designer.BuildTreeView();
		}
		#endregion 

		#region EditBindings
		public void EditBindings()
		{
            _designer.EditBindings();
		}
		#endregion
	}
}
