/*
 * Checks the behaviour of single nodes: their NavigateUrl, DataItem, depth, ancestry and insertion
 * next to a sibling. The depth and ancestry tests build a three-level tree on a tree view already
 * placed on the form, then run load and render through this.dotNet before asserting. The ClientID
 * tests remove a root, put it back, and check that its ClientID follows its new index.
 */
#region Using Directives

using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Web.UI.WebControls;

using NUnit.Framework;
using Telerik.WebControls;
using Telerik.WebControls.Tests;
#endregion


namespace Telerik.WebControls.Tests
{
	[TestFixture]
	public class TreeNodeFixture :TreeViewFixture
	{
		#region Constructor

		public TreeNodeFixture()                                                                                                                                                                                                                 
		{                                                                                                                                                    
		}

		#endregion  Constructor

		#region Tests 
		
		[Test]
		public void GetNavigateUrl()
		{
			this.treeView.Nodes.Add(new RadTreeNode("Aaa"));
			// A node built from text alone reports NavigateUrl as string.Empty, not null.
			Assert.AreEqual(string.Empty, this.treeView.Nodes[0].NavigateUrl);
		}


		[Test]
		public void DataItem()
		{
			RadTreeNode node = new RadTreeNode();
			TestDataClass data = new TestDataClass();
			node.DataItem = data;
			Assert.AreEqual(data, node.DataItem);
		}


		[Test]
		public void ConstructorWithNavigateUrl()
		{
			// The third constructor argument becomes NavigateUrl; the first two are not checked
			// here.
			RadTreeNode rNode = new RadTreeNode("TestItemName", "TestUrl", "http://www.google.com");
			Assert.AreEqual("http://www.google.com", rNode.NavigateUrl);
		}

		[Test]
		public void TestLevel()
		{
			// The tree joins the form before its nodes are added, and Level is read only after
			// load and render.
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode("Level 0");
			this.treeView.Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 1");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 2");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 2");
			this.treeView.Nodes[0].Nodes[0].Nodes.Add(node);

			this.dotNet.LoadStage();
			this.dotNet.RenderStage();

			// Level counts steps from the root: 0 for the root, 1 for both its children, and 2 for
			// the grandchild under the first child.
			Assert.AreEqual(0, this.treeView.Nodes[0].Level);
			Assert.AreEqual(1, this.treeView.Nodes[0].Nodes[0].Level);
			Assert.AreEqual(1, this.treeView.Nodes[0].Nodes[1].Level);
			Assert.AreEqual(2, this.treeView.Nodes[0].Nodes[0].Nodes[0].Level);

			// A second initialize, load and render pass over the same tree has no assertion, so it
			// only has to finish without throwing.
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);

			this.dotNet.LoadStage();
			this.dotNet.RenderStage();
		}

		[Test]
		public void TestIsAncestorOf()
		{
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode("Level 0");
			this.treeView.Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 1");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 2");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 2");
			this.treeView.Nodes[0].Nodes[0].Nodes.Add(node);

			this.dotNet.LoadStage();
			this.dotNet.RenderStage();
			// The root must count as an ancestor of its first child in the same three-level tree.
			Assert.IsTrue(this.treeView.Nodes[0].IsAncestorOf(this.treeView.Nodes[0].Nodes[0]));
		}

		[Test]
		public void TestIsDescendantOf()
		{
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode("Level 0");
			this.treeView.Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 1");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 1 - 2");
			this.treeView.Nodes[0].Nodes.Add(node);
			node = new RadTreeNode("Level 2");
			this.treeView.Nodes[0].Nodes[0].Nodes.Add(node);

			this.dotNet.LoadStage();
			this.dotNet.RenderStage();
			Assert.IsTrue(this.treeView.Nodes[0].Nodes[0].IsDescendantOf(this.treeView.Nodes[0]));
		}

		[Test]
		public void TestInsertBefore()
		{
			RadTreeNode node = new RadTreeNode("Level 0");
			this.treeView.Nodes.Add(node);
			RadTreeNode node1 = new RadTreeNode("Level 1");
			// InsertBefore puts node1 at node's index 0 in treeView.Nodes, moving node to 1.
			node.InsertBefore(node1);

			Assert.AreEqual(node1.Text, this.treeView.Nodes[0].Text);
		}

		[Test]
		public void TestInsertAfter()
		{
			RadTreeNode node = new RadTreeNode("Level 0");
			this.treeView.Nodes.Add(node);
			RadTreeNode node1 = new RadTreeNode("Level 1");
			// InsertAfter puts node1 right after node, at index 1.
			node.InsertAfter(node1);

			Assert.AreEqual(node1.Text, this.treeView.Nodes[1].Text);
		}

		[Test]
		public void TestClientIDAfterInsertAfter()
		{
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);
			treeView.Nodes.Add(new RadTreeNode("One"));
			treeView.Nodes.Add(new RadTreeNode("Two"));
			treeView.Nodes.Add(new RadTreeNode("Three"));
			RadTreeNode item = treeView.Nodes[2];
			// After Three is removed and inserted after One, the order is One, Three, Two, so
			// Three sits at index 1.
			treeView.Nodes.Remove(item);
			
			treeView.Nodes[0].InsertAfter(item);
			// The ClientID reflects index 1, not the index 2 that Three had before removal.
			Assert.AreEqual("RadTreeView1_t1", treeView.Nodes[1].ClientID);
		}

		[Test]
		public void TestClientIDAfterRemoveAt()
		{
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(treeView);
			treeView.Nodes.Add(new RadTreeNode("One"));
			treeView.Nodes.Add(new RadTreeNode("Two"));
			treeView.Nodes.Add(new RadTreeNode("Three"));
			RadTreeNode item = treeView.Nodes[1];
			// Two is removed from index 1 and added back at the end, giving One, Three, Two, so
			// its ClientID ends in _t2 for index 2.
			treeView.Nodes.RemoveAt(1);
			
			treeView.Nodes.Add(item);
			Assert.AreEqual("RadTreeView1_t2", treeView.Nodes[2].ClientID);
		}

		#endregion //Tests
	}
}
