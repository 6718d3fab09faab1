using System;
using System.Windows.Forms;
using Telerik.WebControls;
using Telerik.WebControls.Design;

namespace Telerik.WebControls.Examples
{
	/// <summary>
	/// Does the designer's part of "Build RadTreeView...", as RadTreeViewDesigner.EditMenuItems
	/// does: opens RadTreeViewEditorForm over a tree and, after OK, prints the tree's nodes. With
	/// an XML file's path as argument the tree's ContentFile is set first, and the dialog refuses.
	/// </summary>
	internal static class Builder
	{
		[STAThread]
		private static int Main(string[] args)
		{
			RadTreeView tree = new RadTreeView();
			tree.ID = "RadTreeView1";
			if (args.Length > 0)
			{
				tree.ContentFile = args[0];
			}
			else
			{
				tree.Nodes.Add(new RadTreeNode("Documents"));
				tree.Nodes[0].Nodes.Add(new RadTreeNode("Letters"));
				tree.Nodes[0].Nodes.Add(new RadTreeNode("Reports"));
				tree.Nodes.Add(new RadTreeNode("Pictures"));
			}

			RadTreeViewEditorForm editor = new RadTreeViewEditorForm(tree);
			if (editor.IsDisposed || editor.ShowDialog() != DialogResult.OK)
			{
				Console.WriteLine("Not changed.");
				return 1;
			}
			Console.WriteLine(tree.GetXml());
			return 0;
		}
	}
}
