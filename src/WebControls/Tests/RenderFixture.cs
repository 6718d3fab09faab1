using NUnit.Framework;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// The tree's own rendering on a page: nodes, links, client ids, postbacks and image array.
	/// </summary>
	[TestFixture]
	public class RenderFixture : TreeViewFixture
	{
		[Test]
		public void TestRenderNestedNodes()
		{
			dotNet.InitializeStage();
			dotNet.MainForm.Controls.Add(treeView);
			treeView.Nodes.Add(new RadTreeNode("Root"));
			treeView.Nodes[0].Nodes.Add(new RadTreeNode("Child", "", "child.aspx"));
			treeView.Nodes[0].Nodes.Add(new RadTreeNode("Hidden"));
			treeView.Nodes[0].Nodes[1].Visible = false;
			dotNet.LoadStage();

			string html = dotNet.ControlOutput(treeView);

			StringAssert.StartsWith("<div id=\"RadTreeView1\"", html);
			StringAssert.EndsWith("</div>", html);
			StringAssert.Contains("id=\"RadTreeView1_t0_t0\"", html);
			StringAssert.Contains("<a class=\"TreeNode\" href=\"child.aspx\">Child</a>", html);
			StringAssert.Contains("NodeClick#RadTreeView1_t0", html);
			StringAssert.Contains(">Root</span>", html);
			// Collapsed: the children are hidden and the root shows a plus image (index 8 of 13).
			StringAssert.Contains("id=\"RadTreeView1_t0_children\" style=\"display:none;\"", html);
			StringAssert.Contains("imageindex=\"8\"", html);
			StringAssert.Contains("window[\"RadTreeView1ImageData\"] = [", html);
			Assert.IsFalse(html.Contains("Hidden"));
		}
	}
}
