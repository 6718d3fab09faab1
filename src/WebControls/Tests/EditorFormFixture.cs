using NUnit.Framework;
using Telerik.WebControls.Design;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// The builder dialog changes the tree's nodes through its buttons and its base form's moves.
	/// Needs a display (the test command runs under xvfb-run).
	/// </summary>
	[TestFixture]
	public class EditorFormFixture : TreeViewFixture
	{
		[Test]
		public void TestBuildNodes()
		{
			treeView.Nodes.Add(new RadTreeNode("A"));
			RadTreeViewEditorForm form = new RadTreeViewEditorForm(treeView);
			form.Show();
			try
			{
				form.treeView.SelectedNode = form.treeView.Nodes[0];
				form.addChildItemButton.PerformClick();
				form.addRootItemButton.PerformClick();
				form.moveUpButton.PerformClick();
				Assert.AreEqual("<Tree><Node Text=\"New Item\" /><Node Text=\"A\"><Node Text=\"New Item\" /></Node></Tree>", treeView.GetXml());

				// A moves in under the sibling above it, then out again to follow that sibling.
				form.treeView.SelectedNode = form.treeView.Nodes[1];
				form.makeChildButton.PerformClick();
				Assert.AreEqual("A", treeView.Nodes[0].Nodes[0].Text);
				Assert.AreEqual(1, treeView.Nodes.Count);
				form.makeSiblingButton.PerformClick();
				Assert.AreEqual("A", treeView.Nodes[1].Text);

				form.removeButton.PerformClick();
				form.moveDownButton.PerformClick();
				Assert.AreEqual("<Tree><Node Text=\"New Item\" /></Tree>", treeView.GetXml());
				Assert.AreEqual(1, form.treeView.Nodes.Count);
			}
			finally
			{
				form.Close();
			}
		}

		[Test]
		public void TestCancelKeepsNodes()
		{
			treeView.Nodes.Add(new RadTreeNode("A"));
			treeView.Nodes.Add(new RadTreeNode("B"));
			RadTreeViewEditorForm form = new RadTreeViewEditorForm(treeView);
			form.Show();
			form.treeView.SelectedNode = form.treeView.Nodes[0];
			form.addChildItemButton.PerformClick();
			form.treeView.SelectedNode = form.treeView.Nodes[1];
			form.makeChildButton.PerformClick();
			form.addRootItemButton.PerformClick();
			form.btnCancel.PerformClick();
			Assert.AreEqual("<Tree><Node Text=\"A\" /><Node Text=\"B\" /></Tree>", treeView.GetXml());
			Assert.IsTrue(treeView.Controls.Contains(treeView.Nodes[1]));
		}
	}
}
