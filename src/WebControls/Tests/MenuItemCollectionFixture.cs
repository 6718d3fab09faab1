/*
 * Checks node collections owned by the fixture's tree view. Each collection test builds a small
 * standalone collection and asserts a position, count or membership after one operation. The three
 * find tests build one two-level tree straight into this.treeView.Nodes. They compare searches
 * over the whole tree with searches limited to one child collection, using a duplicate key to show
 * which match wins.
 */
#region Using Directives

using System;
using NUnit.Framework;
using Telerik.WebControls;

#endregion


namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// Relies on TreeViewFixture for treeView. The find tests assume its Nodes holds no other node
	/// with the searched text, value or URL, since a stray match would change which node comes
	/// back.
	/// </summary>
	[TestFixture]
	public class MenuItemCollectionFixture : TreeViewFixture
	{
	

		#region Constructor

		public MenuItemCollectionFixture()
		{
		}

		#endregion //Constructor

		#region Tests

		//common methods testing

		[Test]
		public void AddRange()
		{	
			// Created with the tree view as owner but never added to treeView.Nodes, so these
			// tests touch only this collection.
			RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);

			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r2=new RadTreeNode("Item 2");
			RadTreeNode r3=new RadTreeNode("Item 3");
			RadTreeNode[] radTreeItems = new RadTreeNode[]{r,r2,r3};
		
			rNodes.AddRange(radTreeItems);
			// AddRange keeps array order, with r at 0, r2 at 1 and r3 at 2, so r2's index is 1.
			Assert.AreEqual(1,rNodes.IndexOf(r2));
		}


		[Test]
		public void ItemGetter()
		{	
			RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);

			RadTreeNode r=new RadTreeNode("Item 1");
			
			rNodes.Add(r);
			// The indexer hands back the node that Add stored at position 0.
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
			rNodes.Clear();

			Assert.IsTrue(rNodes.Count==0);

		}

		[Test]
		public void Remove()
		{	RadTreeNodeCollection rNodes=new RadTreeNodeCollection(this.treeView);
			RadTreeNode r=new RadTreeNode("Item 1");
			RadTreeNode r1=new RadTreeNode("Item 2");

			rNodes.Add(r);
			rNodes.Add(r1);
			rNodes.Remove(r);

			// Only r's absence is asserted; r1 is expected to stay.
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
			// Inserting at 1 shifts r1 from 1 to 2, giving r, r2, r1, so r2's index is 1. Only
			// this test calls SetUpNodes before adding.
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
			
			// Resulting tree: node1 with children node3 and node4, and node2 with children node5
			// and node6. node3 and node5 share the text TestItem.
			this.treeView.Nodes.Add(node1);
			this.treeView.Nodes.Add(node2);
			
			this.treeView.Nodes[0].Nodes.Add(node3);
			this.treeView.Nodes[0].Nodes.Add(node4);
			this.treeView.Nodes[1].Nodes.Add(node5);
			this.treeView.Nodes[1].Nodes.Add(node6);
			
			// The whole-tree search returns node3, the match under the first root, ahead of node5
			// under the second root.
			Assert.AreEqual(node3, this.treeView.FindNodeByText("TestItem"));
			// Searching only node2's children skips node3, so the same text now yields node5.
			Assert.AreEqual(node5, this.treeView.Nodes[1].Nodes.FindNodeByText("TestItem"));
			Assert.AreEqual(node6, this.treeView.Nodes[1].Nodes.FindNodeByText("Item 6"));	
			// A whole-tree search also reaches second-level nodes under the second root.
			Assert.AreEqual(node6, this.treeView.FindNodeByText("Item 6"));
			// node4 sits under node1, so a search on node2's children returns null instead of
			// looking into the sibling branch.
			Assert.IsNull(this.treeView.Nodes[1].Nodes.FindNodeByText("Item 4"));
		}

		[Test]
		public void TestFindNodeByValue()
		{
			RadTreeNode node1 = new RadTreeNode("Item 1");
			// Each Value copies its Text, so the tree and the expected matches are the same as in
			// the text search test, now keyed on Value.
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
			// Each NavigateUrl copies its Text. node3 and node5 share a URL, mirroring the
			// duplicate text in the text search test.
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
			// node4's URL exists only under node1, so the search on node2's children comes back
			// null.
			Assert.IsNull(this.treeView.Nodes[1].Nodes.FindNodeByUrl("http://www.ibm.com"));
		}


		#endregion //Tests
	}
}
