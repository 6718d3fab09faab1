/*
 * Runs two simulated requests through this.dotNet's initialize, load and render stages. The first
 * request renders a tree with one root node. The second builds a fresh tree from
 * CreateDummyTreeView, posts back a node click for it, and checks that the click handler set a
 * shared label to the clicked node's text. Page_Load and the click handler both write the label,
 * so its final text shows which ran last.
 */
#region Using Directives

using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.WebControls;
using NUnit.Framework;

#endregion

namespace Telerik.WebControls.Tests
{
	[TestFixture]
	public class SelectedItemFixture : TreeViewFixture
	{
	

		#region Constructor

		public SelectedItemFixture()
		{
		}

		#endregion //Constructor

		#region Instance Variables

		private RadTreeNode radTreeNode;
		/// <summary>
		/// Written by both Page_Load and the click handler; the assertion reads its final Text.
		/// </summary>
		private Label label = new Label();


		#endregion //Instance Variables


		#region Tests

		[Test]
		public void TestRaiseClickEvent()
		{

			// Initialize ...
			this.dotNet.InitializeStage();
			treeView.Nodes.Add(new RadTreeNode("Item 1"));
			
			this.dotNet.MainForm.Controls.Add(treeView);
			
			// Load ...
			this.dotNet.LoadStage();	
			// Render ...
			this.dotNet.RenderStage();  
			
			// New Request to Fire Event from Client ...
			this.treeView = this.CreateDummyTreeView();
			// The handler is attached to the new tree before its initialize stage and before the
			// postback is raised.
			this.treeView.NodeClick += new RadTreeView.RadTreeViewEventHandler(RadMenu_MenuItemClick);
			
			this.dotNet.InitializeStage();
			this.dotNet.MainForm.Controls.Add(this.treeView);
			// Load comes before the click, as in a real request, so the click has the last word.
			this.dotNet.MainPage.Load += new System.EventHandler(Page_Load);
		
			// The argument names the NodeClick event and, after the #, gives the same ClientID
			// form that other tests assert for the first root node.
			this.dotNet.RaisePostBackFor(this.treeView.UniqueID,"NodeClick#RadTreeView1_t0");
			
			this.dotNet.LoadStage();	
			this.dotNet.RenderStage();  

			Assert.AreEqual("Item 1",this.label.Text);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			label.Text = "Loaded";
		}

		private void RadMenu_MenuItemClick(object sender, Telerik.WebControls.RadTreeNodeEventArgs e)
		{
			label.Text = e.NodeClicked.Text;
		}


		#endregion //Tests


		#region Helper Methods

		/// <summary>
		/// Builds three roots, Item 1 to Item 3, each with children Child Item 0 to Child Item 2.
		/// radTreeNode ends up holding the third root.
		/// </summary>
		private void PopulateMenu()
		{
			for (int i=0; i<3;i++)
			{
				this.radTreeNode = new RadTreeNode();
				this.radTreeNode.Text = "Item " + (i + 1).ToString();

				this.treeView.Nodes.Add(this.radTreeNode);

				for (int j=0; j<3;j++)
				{
					this.treeView.Nodes[i].Nodes.Add(new RadTreeNode("Child Item " + j.ToString()));
				}
	
			}
		}

		#endregion //Helper Methods

		
	}
}
