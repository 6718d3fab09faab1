/*
 * Repeats the node collection checks of MenuItemCollectionFixture, with two extras. Clear also
 * checks that a node added again becomes a control of the owning tree view. A two-request test
 * moves a child node between branches during the second request and checks the ClientID it ends
 * with. The find tests search a two-level tree both from the whole tree and from one child
 * collection, with a duplicate key to show which match wins.
 */
#region Using Directives

using System;
using NUnit.Framework;
using Telerik.WebControls;

#endregion


namespace Telerik.WebControls.Tests
{
	[TestFixture]
	public class TreeNodeCollectionFixture : TreeViewFixture
	{
	

		#region Constructor

		public TreeNodeCollectionFixture()
		{
		}

		#endregion //Constructor

		#region Tests

		//common methods testing

		[Test]
		public void AddRange()
		{	
			// Standalone collection owned by the tree view. Array order is kept, so r, r2 and r3
			// land at 0, 1 and 2, and r2's index is 1.
			RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);

			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r2=new RadTreeNode("Item 2");
			RadTreeNode r3=new RadTreeNode("Item 3");
			RadTreeNode[] radTreeItems = new RadTreeNode[]{r,r2,r3};
		
			rNodes.AddRange(radTreeItems);
			Assert.AreEqual(1,rNodes.IndexOf(r2));
		}

		[Test]
		public void TestAddNodeWithOwner()
		{
			// First request: two roots, each with one child, rendered once before the tree is
			// rebuilt.
			this.dotNet.InitializeStage();

			this.treeView.Nodes.Add(new RadTreeNode());
			this.treeView.Nodes.Add(new RadTreeNode());
			this.treeView.Nodes[0].Nodes.Add(new RadTreeNode());
			this.treeView.Nodes[1].Nodes.Add(new RadTreeNode());
			this.dotNet.MainForm.Controls.Add(this.treeView);
			this.dotNet.LoadStage();	
			this.dotNet.RenderStage();  

			this.dotNet.InitializeStage();
			// The second request starts from a new tree from CreateDummyTreeView. Nodes are read
			// only after LoadStage, and the move happens between load and render.
			this.treeView = this.CreateDummyTreeView();
			this.dotNet.MainForm.Controls.Add(this.treeView);
			this.dotNet.LoadStage();	
			// Moves the first root's child under the second root, where it follows the existing
			// child at index 0 and lands at index 1.
			this.treeView.Nodes[1].Nodes.Add(this.treeView.Nodes[0].Nodes[0]);
			this.dotNet.RenderStage();  
			
			// ClientID joins the tree ID with one _t part per level. Root index 1 gives _t1 and
			// child index 1 gives another _t1, so the result is RadTreeView1_t1_t1.
			Assert.AreEqual("RadTreeView1_t1_t1", this.treeView.Nodes[1].Nodes[1].ClientID);
		}

		[Test]
		public void ItemGetter()
		{	
			RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);

			RadTreeNode r=new RadTreeNode("Item 1");
			
			rNodes.Add(r);
			Assert.AreEqual(r,rNodes[0]);
		}

		[Test]
		public void ItemSetter()
		{	
			RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");
		
			rNodes.Add(r);
			rNodes[0]=r1;
			Assert.AreEqual(r1,rNodes[0]);
		}

		[Test]
		public void Contains()
		{	RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");

			rNodes.Add(r);
			rNodes.Add(r1);


			Assert.IsTrue(rNodes.Contains(r1));
		}

		[Test]
		public void Clear()
		{	RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");

			rNodes.Add(r);
			rNodes.Add(r1);
			// Clear after two adds must leave Count at 0 before the node is added back.
			rNodes.Clear();

			Assert.IsTrue(rNodes.Count==0);

			// A cleared node added back is a child control of the owner again.
			rNodes.Add(r);
			Assert.IsTrue(this.treeView.Controls.Contains(r));

		}

		[Test]
		public void Remove()
		{	RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");

			rNodes.Add(r);
			rNodes.Add(r1);
			rNodes.Remove(r);

			Assert.IsFalse(rNodes.Contains(r));
		}

		[Test]
		public void Insert()
		{	RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");
			RadTreeNode r2=new RadTreeNode("Item 3");

			rNodes.SetUpNodes(this.treeView);

			rNodes.Add(r);
			rNodes.Add(r1);
			// Insert at 1 shifts r1 to 2, giving r, r2, r1. SetUpNodes is called on the collection
			// first, and only in this test.
			rNodes.Insert(1,r2);
			
			Assert.AreEqual(1,rNodes.IndexOf(r2));
		}

		[Test]
		public void TestFindNodeByText()
		{
			RadTreeNode node1 = new RadTreeNode("Item 1");   //0
			RadTreeNode node2 = new RadTreeNode("Item 2");   //1
			RadTreeNode node3 = new RadTreeNode("TestItem"); //2
			RadTreeNode node4 = new RadTreeNode("Item 4");   //3
			RadTreeNode node5 = new RadTreeNode("TestItem"); //4
			RadTreeNode node6 = new RadTreeNode("Item 6");   //5
			
			// Tree: node1 over node3 and node4, and node2 over node5 and node6. node3 and node5
			// share the text TestItem.
			this.treeView.Nodes.Add(node1);
			this.treeView.Nodes.Add(node2);
			
			this.treeView.Nodes[0].Nodes.Add(node3);
			this.treeView.Nodes[0].Nodes.Add(node4);
			this.treeView.Nodes[1].Nodes.Add(node5);
			this.treeView.Nodes[1].Nodes.Add(node6);
			
			// A whole-tree search finds node3 under the first root ahead of node5. Limited to
			// node2's children, the same search finds node5.
			Assert.AreEqual(node3, this.treeView.FindNodeByText("TestItem"));
			Assert.AreEqual(node5, this.treeView.Nodes[1].Nodes.FindNodeByText("TestItem"));
			Assert.AreEqual(node6, this.treeView.Nodes[1].Nodes.FindNodeByText("Item 6"));	
			Assert.AreEqual(node6, this.treeView.FindNodeByText("Item 6"));
			// node4 lives under node1, so node2's children give null: a collection search stays in
			// its own branch.
			Assert.IsNull(this.treeView.Nodes[1].Nodes.FindNodeByText("Item 4"));
		}

		[Test]
		public void TestFindNodeByValue()
		{
			RadTreeNode node1 = new RadTreeNode("Item 1");
			// Value copies Text, so the layout and expected matches are the same as in the text
			// test, now looked up by Value.
			node1.Value = node1.Text;
			
			RadTreeNode node2 = new RadTreeNode("Item 2");
			node2.Value = node2.Text;
			
			RadTreeNode node3 = new RadTreeNode("TestItem");
			node3.Value = node3.Text;
			
			RadTreeNode node4 = new RadTreeNode("Item 4");
			node4.Value = node4.Text;
			
			RadTreeNode node5 = new RadTreeNode("TestItem");
			node5.Value = node5.Text;
			
			RadTreeNode node6 = new RadTreeNode("Item 6");
			node6.Value = node6.Text;
			
			this.treeView.Nodes.Add(node1);
			this.treeView.Nodes.Add(node2);
			
			this.treeView.Nodes[0].Nodes.Add(node3);
			this.treeView.Nodes[0].Nodes.Add(node4);
			this.treeView.Nodes[1].Nodes.Add(node5);
			this.treeView.Nodes[1].Nodes.Add(node6);
			
			Assert.AreEqual(node3, this.treeView.FindNodeByValue("TestItem"));
			Assert.AreEqual(node5, this.treeView.Nodes[1].Nodes.FindNodeByValue("TestItem"));
			Assert.AreEqual(node6, this.treeView.Nodes[1].Nodes.FindNodeByValue("Item 6"));	
			Assert.AreEqual(node6, this.treeView.FindNodeByValue("Item 6"));
			Assert.IsNull(this.treeView.Nodes[1].Nodes.FindNodeByValue("Item 4"));
		}

		[Test]
		public void TestFindNodeByUrl()
		{
			RadTreeNode node1 = new RadTreeNode("http://www.google.com");
			// NavigateUrl copies Text. node3 and node5 share a URL, and node4's URL exists only
			// under node1, which gives the same expectations as the text test.
			node1.NavigateUrl = node1.Text;
			
			RadTreeNode node2 = new RadTreeNode("http://www.yahoo.com");
			node2.NavigateUrl = node2.Text;
			
			RadTreeNode node3 = new RadTreeNode("http://www.borland.com");
			node3.NavigateUrl = node3.Text;
			
			RadTreeNode node4 = new RadTreeNode("http://www.ibm.com");
			node4.NavigateUrl = node4.Text;
			
			RadTreeNode node5 = new RadTreeNode("http://www.borland.com");
			node5.NavigateUrl = node5.Text;
			
			RadTreeNode node6 = new RadTreeNode("http://www.sun.com");
			node6.NavigateUrl = node6.Text;
			
			this.treeView.Nodes.Add(node1);
			this.treeView.Nodes.Add(node2);
			
			this.treeView.Nodes[0].Nodes.Add(node3);
			this.treeView.Nodes[0].Nodes.Add(node4);
			this.treeView.Nodes[1].Nodes.Add(node5);
			this.treeView.Nodes[1].Nodes.Add(node6);
			
			Assert.AreEqual(node3, this.treeView.FindNodeByUrl("http://www.borland.com"));
			Assert.AreEqual(node5, this.treeView.Nodes[1].Nodes.FindNodeByUrl("http://www.borland.com"));
			Assert.AreEqual(node6, this.treeView.Nodes[1].Nodes.FindNodeByUrl("http://www.sun.com"));
			Assert.AreEqual(node6, this.treeView.FindNodeByUrl("http://www.sun.com"));
			Assert.IsNull(this.treeView.Nodes[1].Nodes.FindNodeByUrl("http://www.ibm.com"));
		}


		#endregion //Tests
	}
}
