using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

using NUnit.Framework;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// Each test runs two simulated request cycles. The first builds the tree and renders it. The
	/// second uses a fresh tree that gets nothing but its saved state, so every assertion checks
	/// what survived the round trip.
	/// </summary>
	[TestFixture]
	public class ViewStateFixture : TreeViewFixture 
	{
		/// <summary>
		/// Testing of one level load viewstate - the idea is to create a node, to write the viewstate
		/// to the huge pseudo-hiddenfield, to create a new control dynamically and to check whether the
		/// first node exists in it
		/// </summary>
		[Test]
		public void TestOneLevelLoadViewState() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode("Test");
			node.Text = "TestValue";
			treeView.Nodes.Add(node);			
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
			
			// From here on the old instance is dropped. The fresh tree gets no nodes, so the node
			// asserted below can only come from state saved during the first render.
			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			Assert.AreEqual(1, treeView.Nodes.Count);
			Assert.AreEqual("TestValue", treeView.Nodes[0].Text);
		}


		/// <summary>
		/// Tests viewstate peristence of databound nodes - ViewState for Databound nodes is persisted, then
		/// re-created from the first (statically generated node).
		/// </summary>        
		[Test]
		public void TestDataBoundItemsPersistence()
		{
			base.dotNet.InitializeStage();
			treeView.DataTextField = "Text";
			treeView.DataSource = DataBinderFixture.FakeDataTable();
			base.dotNet.MainPage.Controls.Add(treeView);
			// Binding happens after the tree is on the page. The second cycle sets no data source,
			// so the restored text proves bound nodes come back from state without rebinding.
			treeView.DataBind();
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			// This is the text of the first row of the fake table, which checks the binding before
			// persistence is tested.
			Assert.AreEqual("Root 1", treeView.Nodes[0].Text);

			// create a new dummy instance
			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainPage.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
			Assert.AreEqual("Root 1", treeView.Nodes[0].Text);
		}

		/// <summary>
		/// When the view state of the treenode is deserialized, you have to call TrackViewState, to
	    /// correctly build the items. What happens if you do not do that, is shown in this test.
		/// 
		/// When you have your own implementation of the loadviewstate of your composite control, and want
		/// to provide feature of persistence, don't forget to call TrackViewState
		/// </summary>
		[Test]
		public void TestTabTrackViewStateNotCalled() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			node.Text = "TestValue";
			RadTreeNode childNode = new RadTreeNode();
			childNode.Text = "SecondLevel";
			node.Nodes.Add(childNode);
			treeView.Nodes.Add(node);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
			
			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
			Assert.AreEqual("TestValue", treeView.Nodes[0].Text);
			Assert.AreEqual("SecondLevel", treeView.Nodes[0].Nodes[0].Text);
		}


        /// <summary>
        /// When the view state of the treenode is deserialized, you have to call TrackViewState, to
        /// correctly build the items. What happens if you do not do that, is shown in this test.
        /// 
        /// When you have your own implementation of the loadviewstate of your composite control, and want
        /// to provide feature of persistence, don't forget to call TrackViewState
        /// </summary>
        [Test]
        public void TestTabStripTrackViewStateNotCalled()
        {
            // The whole hierarchy is built and attached before the tree joins the form, unlike the
            // test above. Both orders have to restore the same two levels.
            base.dotNet.InitializeStage();
            RadTreeNode node = new RadTreeNode();
            node.Text = "TestValue";
            RadTreeNode childNode = new RadTreeNode();
            childNode.Text = "SecondLevel";
            node.Nodes.Add(childNode);
            treeView.Nodes.Add(node);
            base.dotNet.MainForm.Controls.Add(treeView);
            base.dotNet.LoadStage();
            base.dotNet.RenderStage();

            treeView = CreateDummyTreeView();

            base.dotNet.InitializeStage();
            base.dotNet.MainForm.Controls.Add(treeView);
            base.dotNet.LoadStage();
            base.dotNet.RenderStage();
            Assert.AreEqual("TestValue", treeView.Nodes[0].Text);
            Assert.AreEqual("SecondLevel", treeView.Nodes[0].Nodes[0].Text);
        }


		/// <summary>
		/// Here is shown that in the nested nodes calls to track viewstate will be called, in order
		/// to only create the node hierarchy, and leave the rest to the ViewState poked in from the
		/// root node.        
		/// </summary>
		[Test]
		public void TestLoadHierarchyTrackViewStateCalled() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			node.Text = "TestValue";
			RadTreeNode childNode = new RadTreeNode();
			childNode.Text = "SecondLevel";
			// The parent is added to the tree before its child is attached, the reverse of the
			// earlier tests. The child still has to come back under the restored parent.
			treeView.Nodes.Add(node);
			node.Nodes.Add(childNode);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
			
			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			Assert.AreEqual(1, treeView.Nodes[0].Nodes.Count);
			Assert.AreEqual("SecondLevel", treeView.Nodes[0].Nodes[0].Text);
		}


		/// <summary>
		/// Tests persistance of the enabled state of the node.
		/// </summary>
		[Test]
		public void TestEnabledPersistence()
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			node.Text = "TestValue";
			node.Enabled = false;
			treeView.Nodes.Add(node);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();

			Assert.AreEqual(false, treeView.Nodes[0].Enabled);
			// A change made after state has loaded has to win over the restored false value.
			treeView.Nodes[0].Enabled = true;
			EnsureChildControls();
			Assert.AreEqual(true, treeView.Nodes[0].Enabled);
			base.dotNet.RenderStage();
		}


		/// <summary>
		/// Tests viewstate persistence of the arbitrary attributes that have been set.
		/// </summary>
		[Test]
		public void TestAttributesPersistence() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			node.Text = "TestValue";
			// This is an arbitrary key, not a declared property. It has to round-trip through the
			// attribute collection.
			node.Attributes["TestAttribute"] = "TestAttributeValue";
			treeView.Nodes.Add(node);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();

			Assert.AreEqual("TestAttributeValue", treeView.Nodes[0].Attributes["TestAttribute"]);
		}


		/// <summary>
		/// Tests the persistence of the control style of the node.
		/// </summary>
		[Test]
		public void TestControlStylePersistence() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			// This is the only property set, so it checks that style data alone is enough to
			// persist a node.
			node.Width = Unit.Pixel(123);
			treeView.Nodes.Add(node);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();

			Assert.AreEqual(Unit.Pixel(123), treeView.Nodes[0].Width);
		}


		/// <summary>
		/// Tests persistence of the visible state of the node.
		/// </summary>
		[Test]
		public void TestVisiblePersistence() 
		{			
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			RadTreeNode node = new RadTreeNode();
			node.Text = "TestValue";
			node.Visible = false;
			treeView.Nodes.Add(node);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();

			Assert.AreEqual(false, treeView.Nodes[0].Visible);
			// A change made after state has loaded has to win over the restored hidden value.
			treeView.Nodes[0].Visible = true;
			EnsureChildControls();
			Assert.AreEqual(true, treeView.Nodes[0].Visible);
			base.dotNet.RenderStage();
		}


		/// <summary>
		/// Tests viewstate state persistence of the static (parsed) nodes. (those that you enter in the 
		/// source as such).
		/// </summary>
		[Test]
		public void TestViewStateForParsedNodes() 
		{
			RadTreeNode node = new RadTreeNode("Test");
			treeView.Nodes.Add(node);
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			// The text is changed after initialization, on top of the value given in the
			// constructor. The later value is the one expected to be restored.
			node.Text = "TestValue";
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();
			// This stands in for a node declared in markup, added before initialization the way a
			// parsed node would be. The count of 1 below means loaded state has to be applied to
			// this node rather than appended beside it.
			treeView.Nodes.Add(new RadTreeNode());
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			Assert.AreEqual(1, treeView.Nodes.Count);
			Assert.AreEqual("TestValue", treeView.Nodes[0].Text);
		}


		/// <summary>
		/// Tests what happens if you remove a parsed node (used to be a bug, when ViewState was not created
		/// for that purpose.
		/// </summary>
		[Test]
		public void TestRemovingOfParsedTabs()
		{
			treeView.Nodes.Add(new RadTreeNode());
			treeView.Nodes.Add(new RadTreeNode());
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();
			treeView.Nodes.Add(new RadTreeNode());
			treeView.Nodes.Add(new RadTreeNode());
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			// The parsed node is removed after state has loaded but before render, so the state
			// saved now describes one node. The third cycle adds two parsed nodes again and
			// asserts nothing, so it only has to get through the stages without throwing.
			treeView.Nodes.RemoveAt(1);
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();
			treeView.Nodes.Add(new RadTreeNode());
			treeView.Nodes.Add(new RadTreeNode());
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();
		}


		/// <summary>
		/// Tests the persistence of the bindings that you enter through the 
		/// databinding phase at design/runtime.
		/// </summary>
		[Test]
		public void TestBindingsPersist()
		{
			base.dotNet.InitializeStage();
			RadTreeNodeBinding binding = new RadTreeNodeBinding();
			binding.Text = "Test";
			// The binding is added before the tree joins the form. After reload, the collection
			// has to hold exactly this one entry.
			treeView.DataBindings.Add(binding);
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();

			Assert.AreEqual(1, treeView.DataBindings.Count);
			Assert.AreEqual("Test", treeView.DataBindings[0].Text);
		}


		/// <summary>
		/// Tests the persistence of the context menus.
		/// </summary>
		[Test]
		public void TestContextMenuState() 
		{
			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			Telerik.WebControls.RadTreeViewContextMenu.ContextMenu firstMenu = new Telerik.WebControls.RadTreeViewContextMenu.ContextMenu();
			firstMenu.Items.Add(new Telerik.WebControls.RadTreeViewContextMenu.ContextMenuItem("Text1"));
			firstMenu.Items.Add(new Telerik.WebControls.RadTreeViewContextMenu.ContextMenuItem("Text2"));
			treeView.ContextMenus.Add(firstMenu);			
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			treeView = CreateDummyTreeView();

			base.dotNet.InitializeStage();
			base.dotNet.MainForm.Controls.Add(treeView);
			base.dotNet.LoadStage();
			base.dotNet.RenderStage();

			// One menu with two items was saved. Only the menu count and the first item's text are
			// checked.
			Assert.AreEqual(1, treeView.ContextMenus.Count);
			Telerik.WebControls.RadTreeViewContextMenu.ContextMenu newFirstMenu = (Telerik.WebControls.RadTreeViewContextMenu.ContextMenu)treeView.ContextMenus[0];
			Assert.IsNotNull(newFirstMenu);
			Telerik.WebControls.RadTreeViewContextMenu.ContextMenuItem newFirstMenuFirstItem = 
				(Telerik.WebControls.RadTreeViewContextMenu.ContextMenuItem)newFirstMenu.Items[0];
			Assert.IsNotNull(newFirstMenuFirstItem);
			Assert.AreEqual("Text1", newFirstMenuFirstItem.Text);
		}
	}
}
