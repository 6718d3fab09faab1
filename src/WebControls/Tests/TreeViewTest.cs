/*
 * NUnit tests that drive RadTreeView through simulated ASP.NET page lifecycles with
 * DotNetFrameworkMock and check state carried between requests, generated node IDs, attribute
 * filtering, child control bookkeeping and node templates. The base fixture gives every test a
 * fresh tree and mock. Tests call InitializeStage, add the tree to the mock's MainForm, then run
 * LoadStage and RenderStage. For a round trip they swap in a new tree instance and repeat the
 * stages, with RaisePostBackFor placed before LoadStage when a postback is simulated. The small
 * ITemplate classes at the end build labels filled from a node's data item or from the node
 * itself.
 */
namespace Telerik.WebControls.Tests
{
    using System;
    using System.CodeDom;
    using System.Collections;
    using System.Data;
    using System.Web;
    using System.Web.Caching;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using NUnit.Framework;

    /// <summary>
    /// Base class for every fixture below; it is not a fixture itself and holds only shared setup
    /// and helpers.
    /// </summary>
    public class TreeViewFixture
    {
        /// <summary>
        /// Dummy protected TreeView reused by all test fixtures.
        /// </summary>
        protected RadTreeView treeView;
        /// <summary>
        /// Simulated page environment; tests drive its stages in order (InitializeStage, then
        /// adding controls to MainForm, then LoadStage and RenderStage), and a later
        /// InitializeStage starts the next request.
        /// </summary>
        protected DotNetFrameworkMock dotNet;
        /// <summary>
        /// Set up member variable objects to be reused by all members of derived fixtures.
        /// </summary>
        [SetUp]
        public virtual void SetUp()
        {
            // SetUp runs before each test, so no tree, node or mock state leaks between tests;
            // derived fixtures that override it must call this base version first.
            treeView = CreateDummyTreeView();
            dotNet = new DotNetFrameworkMock();
        }

        /// <summary>
        /// Create instance of TreeView.
        /// </summary>
        public RadTreeView CreateDummyTreeView()
        {
            RadTreeView treeView = new RadTreeView();
            // Every instance gets the same fixed ID, so a replacement tree created for a later
            // lifecycle keeps the ID of the tree it replaces.
            treeView.ID = "RadTreeView1";

            return treeView;
        }


        /// <summary>
        /// Helper function that forces the tree view to create its child controls.
        /// </summary>
        protected void EnsureChildControls()
        {
            // Query to a non existing control, but will enforce EnsureChildControls
            treeView.FindControl("dummy");
        }
    }

    #region Issue Tests
    /// <summary>
    /// Each test here runs two lifecycles: the first sets a value on the tree, the second uses a
    /// brand-new tree that never has the value set and asserts it is present anyway.
    /// </summary>
    [TestFixture]
    public class ObjectWithStateFixture : TreeViewFixture
    {
        /// <summary>
        /// ObjectWithState property should be saved.
        /// </summary>
        [Test]
        public void MenuWithState()
        {
            // Page lifecycle 1
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            // Set after the tree joins the form but before LoadStage, so the value is in place
            // when the first request's state is saved.
            treeView.BeforeClientCheck="Check";
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            // State should be remembered
			treeView = CreateDummyTreeView();
            // Page lifecycle 2
            dotNet.InitializeStage();
            // The new instance is added at the same place in the form with the same ID as the
            // first one, which is what lets the second request's state line up with it.
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();

            // Passes only if "Check" came back through the simulated round trip, since the second
            // tree never assigns BeforeClientCheck.
            Assert.AreEqual("Check", treeView.BeforeClientCheck);
        }

        /// <summary>
        /// TreeNode with state should be preserved.
        /// </summary>
        [Test]
        public void MenuItemWithState()
        {
            // The node is added before InitializeStage, unlike in the previous test, so the node
            // collection exists before the tree enters the page.
            RadTreeNode firstNode = new RadTreeNode();
            firstNode.Value = "Test";
            treeView.Nodes.Add(firstNode);

            // Page lifecycle 1
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();

            // State should be remembered
			treeView = CreateDummyTreeView();
            // Page lifecycle 2
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();

            // The second tree has no nodes added in code, so Nodes[0] must have been rebuilt from
            // the first request's state for this index to exist.
            Assert.AreEqual("Test", treeView.Nodes[0].Value);
        }
    }

    /// <summary>
    /// These tests expect node IDs to follow the node's current position as "t" plus the index,
    /// renumbered when the collection changes.
    /// </summary>
    [TestFixture]
    public class GenerateIdFixture : TreeViewFixture
    {
        [Test]
        public void TestAddItem()
        {
            dotNet.InitializeStage();
            RadTreeNode item = new RadTreeNode();
            treeView.Nodes.Add(item);
            
            // First node in an empty collection sits at index 0, so its ID is "t0".
            Assert.AreEqual("t0", item.ID);
        }
        
        [Test]
        public void TestInsertItem()
        {
            dotNet.InitializeStage();
            RadTreeNode item = new RadTreeNode();
            treeView.Nodes.Add(item);
            
            RadTreeNode item2 = new RadTreeNode();
            treeView.Nodes.Insert(0, item2);
            
            // The first node was added as "t0"; inserting item2 at index 0 pushes it to index 1,
            // and the test expects its ID to become "t1".
            Assert.AreEqual("t1", treeView.Nodes[1].ID);
        }
        
        [Test]
        public void TestRemoveAt()
        {
            dotNet.InitializeStage();
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            
            treeView.Nodes.RemoveAt(0);
            
            // Two nodes start as "t0" and "t1"; after removing index 0 the former "t1" node is at
            // index 0 and is expected to read "t0".
            Assert.AreEqual("t0", treeView.Nodes[0].ID);
        }
    }

    
    /// <summary>
    /// CustomAttributes is expected to hold only non-standard HTML attributes, for both the tree
    /// and its nodes.
    /// </summary>
    [TestFixture]
    public class CustomAttributesFixture : TreeViewFixture
    {
        [Test]
        public void TestStandardAttributesFilter()
        {
            treeView.Attributes.Add("title", "mytitle");
            
            Hashtable attributes = treeView.CustomAttributes;
            // "title" is a standard HTML attribute, so it must be filtered out of CustomAttributes
            // even though it was added to Attributes.
            Assert.IsFalse(attributes.ContainsKey("title"));
        }

        [Test]
        public void TestCustomAttributeFromXml()
        {
            // An XML attribute the node does not recognise is expected to land in the node's
            // Attributes collection under the same name.
            treeView.LoadXmlString("<Tree><Node CustomAttribute='Value1' /></Tree>");
            
            Assert.AreEqual(treeView.Nodes[0].Attributes["CustomAttribute"], "Value1");
        }

        [Test]
        public void TestCustomAttributesFilter()
        {
            treeView.Attributes.Add("myCustom", "mytitle");

            Hashtable attributes = treeView.CustomAttributes;
            // A name that is not a standard HTML attribute passes the filter and must appear in
            // CustomAttributes.
            Assert.IsTrue(attributes.ContainsKey("myCustom"));
        }
        
        [Test]
        public void ItemTestStandardAttributesFilter()
        {
            treeView.Nodes.Add(new RadTreeNode("text"));
            treeView.Nodes[0].Attributes.Add("title", "mytitle");
            
            Hashtable attributes = treeView.Nodes[0].CustomAttributes;
            Assert.IsFalse(attributes.ContainsKey("title"));
        }

        [Test]
        public void ItemTestCustomAttributesFilter()
        {
            treeView.Nodes.Add(new RadTreeNode("text"));
            treeView.Nodes[0].Attributes.Add("myCustom", "mytitle");

            Hashtable attributes = treeView.Nodes[0].CustomAttributes;
            Assert.IsTrue(attributes.ContainsKey("myCustom"));
        }        
    }


    /// <summary>
    /// Once child controls are created, the tree's Controls collection is expected to track Nodes
    /// one to one through removes, clears and adds.
    /// </summary>
    [TestFixture]
    public class ControlCollectionFixture : TreeViewFixture
    {
        /// <summary>
        /// Items should be removed from ControlCollection if it is populated in the RenderStage.
        /// Issue #3089.
        /// </summary>
        [Test]
        public void TestRemoveItem()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            // Forces child controls into existence first, so the following node change has to
            // update an already-built control collection.
            EnsureChildControls();
            treeView.Nodes.RemoveAt(0);
            // Two node controls were created; removing one node must also drop its control,
            // leaving a count of 1.
            Assert.AreEqual(1, treeView.Controls.Count);
        }



        /// <summary>
        /// Items should be cleared from ControlCollection if it is populated in the RenderStage.
        /// Issue #3108.
        /// </summary>
        [Test]
        public void TestClearItems()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            EnsureChildControls();
            treeView.Nodes.Clear();
            Assert.AreEqual(0, treeView.Controls.Count);
        }

        /// <summary>
        /// Items added after the child controls are created should be added to the ControlCollection.
        /// Issue #3370.
        /// </summary>
        [Test]
        public void TestAddItemAfterCreateChildControls()
        {
            // Lifecycle 1
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.Nodes.Add(new RadTreeNode());
            EnsureChildControls();

            // add item
            treeView.Nodes.Add(new RadTreeNode());			
            // The node added after child controls were created must still gain a control by render
            // time, giving 2 controls for 2 nodes.
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            Assert.AreEqual(2, treeView.Controls.Count);
        }
    }
    


    // The attribute applies to TemplatesFixture below; the region directive between them does not
    // separate an attribute from its class.
    [TestFixture]
    #endregion

    public class TemplatesFixture : TreeViewFixture
    {
        /// <summary>
        /// Set by the NodeBound handler when a bound node has no DataItem; reset at the start of
        /// the test that checks it.
        /// </summary>
        private bool isDataItemNull = false;
        
        /// <summary>
        /// NodeBound handler that looks up the template label first and then reads DataItem, so the
        /// test can tell whether DataItem is still set after FindControl.
        /// </summary>
        private void treeView_ItemDataBound(object o, RadTreeNodeEventArgs e)
        {
            Label itemLabel = (Label)e.NodeBound.FindControl("itemLabel");
            if (e.NodeBound.DataItem == null)
            {
                isDataItemNull = true;
            }
        }

        [SetUp]
        public override void SetUp()
        {
         
            base.SetUp ();
            // Also cleared per test because button_Click sets it and only one test reads it.
            buttonClickedCalled = false;
        }

        [Test]
        public void TestPerItemItemUnboundTemplate()
        {
            dotNet.InitializeStage();
            RadTreeNode firstNode = new RadTreeNode("Text 1");
            firstNode.NodeTemplate = new LabelUnboundTemplate();
            treeView.Nodes.Add(firstNode);
            
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            // The template adds exactly one Label directly to the node, so it is the node's first
            // control; LabelUnboundTemplate reads the node's own Text, giving "Text 1".
            Label label = (Label)(treeView.Nodes[0].Controls[0]);
            Assert.AreEqual("Text 1", label.Text);
        }
        
        /// <summary>
        /// TreeNode templates should be handled properly for child nodes.
        /// </summary>
        [Test]
        public void TestTemplatesForParsedNodes()
        {
            // The template is set on the tree rather than on a node, so it is expected to apply to
            // the nested child node as well.
            treeView.NodeTemplate = new LabelUnboundTemplate();
            RadTreeNode rootItem = new RadTreeNode();
            rootItem.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(rootItem);
            
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();

            // FindControl on the child node finds "itemLabel" only if the tree-level template was
            // instantiated for that nested node.
            Label finished = (Label)treeView.Nodes[0].Nodes[0].FindControl("itemLabel");
            
            Assert.IsNotNull(finished);
        }


        /// <summary>
        /// TreeNodes are now always created.
        /// </summary>
        [Test]
        public void TestChildControls()
        {
            #region Bound Node
            RadTreeNode rootItem = new RadTreeNode();
            rootItem.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(rootItem);
            
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            
            DataGrid gridControl = new DataGrid();
            // The grid is added straight into a child node's Controls, not through a template, so
            // the node must keep arbitrary child controls through the lifecycle.
            rootItem.Nodes[0].Controls.Add(gridControl);
            
            gridControl.DataSource = new string[]{"One"};
            gridControl.DataBind();            
            
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            // One string in the data source gives one grid item, which must survive LoadStage and
            // RenderStage with the grid inside the node.
            Assert.AreEqual(1, gridControl.Items.Count);

            #endregion
                
            #region Parsed Node
            
            // Second half of the test: a fresh tree whose nodes are built by index instead of
            // through a held reference, checked the same way.
            treeView = CreateDummyTreeView();
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes[0].Nodes.Add(new RadTreeNode());
            
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            
            gridControl = new DataGrid();
            treeView.Nodes[0].Nodes[0].Controls.Add(gridControl);
            
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            Assert.AreEqual(1, gridControl.Items.Count);
            #endregion
        }
        
        
        /// <summary>
        /// Issue #3205
        /// </summary>
        [Test]
        public void TestFindControlInItemCreated()
        {
            dotNet.InitializeStage();
            treeView.NodeTemplate = new LabelUnboundTemplate();
            dotNet.MainForm.Controls.Add(treeView);
            
            treeView.Nodes.Add(new RadTreeNode("Test"));
            // The handler asserts inside the event, so the label must already be created and
            // filled with "Test" when NodeCreated fires.
            treeView.NodeCreated += new RadTreeView.RadTreeViewEventHandler(treeView_ItemCreated);
            

            dotNet.LoadStage();
            dotNet.RenderStage();
        }

        /// <summary>
        /// Runs for each created node; the cast requires the template's control with ID "itemLabel"
        /// to be a Label.
        /// </summary>
        private void treeView_ItemCreated(object sender, RadTreeNodeEventArgs e)
        {
            Label label = (Label)e.NodeCreated.FindControl("itemLabel");
            Assert.IsNotNull(label);
            Assert.AreEqual("Test", label.Text);

        }

        [Test]
        public void TestTemplatesLostOnVisibilityChanging()
        {
            // Three requests: an initial bound render, then two postbacks where a button click
            // flips the tree's visibility, each with a fresh tree and no DataBind.
            dotNet.InitializeStage();
            Button b1 = new Button();
            b1.ID = "b1";
            b1.Click += new EventHandler(b1_Click);

            dotNet.MainForm.Controls.Add(b1);
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();

            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataBind();
            
            dotNet.LoadStage();
            dotNet.RenderStage();

            dotNet.InitializeStage();
            b1 = new Button();
            b1.ID = "b1";
            b1.Click += new EventHandler(b1_Click);

            dotNet.MainForm.Controls.Add(b1);
            // The postback is queued before the replacement tree exists; the click handler toggles
            // whatever tree the treeView field refers to when the event is raised.
            dotNet.RaisePostBackFor(b1.UniqueID,"");
            
            treeView = CreateDummyTreeView();
            
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();

            dotNet.LoadStage();
            dotNet.RenderStage();

            dotNet.InitializeStage();
            b1 = new Button();
            b1.ID = "b1";
            b1.Click += new EventHandler(b1_Click);

            dotNet.MainForm.Controls.Add(b1);
            dotNet.RaisePostBackFor(b1.UniqueID, "");

            
            treeView = CreateDummyTreeView();
            
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();

            dotNet.LoadStage();
            dotNet.RenderStage();

            // No DataBind happens in the last two requests, so "Root 1" here must come from state
            // carried from the first request across both visibility flips.
            Label itemLabel = (Label)treeView.Nodes[0].Controls[0];

            Assert.AreEqual("Root 1", itemLabel.Text);
            

        }

        /// <summary>
        /// Inverts Visible on the current tree; two clicks in a row bring it back to its starting
        /// value.
        /// </summary>
        private void b1_Click(object sender, EventArgs e)
        {
            treeView.Visible = ! treeView.Visible;
        }

        [Test]
        public void TestTemplatedDataBinding()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();
          
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataBind();
            
            dotNet.LoadStage();
            dotNet.RenderStage();

            // After binding, the first node's first control is the Label from LabelTemplate,
            // filled from the first row's Text field.
            Label itemLabel = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("Root 1", itemLabel.Text);

            // Second request with no DataSource and no DataBind; the template label is expected to
            // be recreated with its earlier text.
            treeView = CreateDummyTreeView();
            dotNet.InitializeStage();

            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();

            dotNet.LoadStage();
            dotNet.RenderStage();

           itemLabel = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("Root 1", itemLabel.Text);
        }

        [Test]
        public void TestTemplatedDataBindingAndAddItem()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();
          
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataBind();
            // An unbound node inserted at 0 after DataBind pushes the first bound node to index 1,
            // which is where the test looks for "Root 1".
            treeView.Nodes.Insert(0, new RadTreeNode("Text"));
            dotNet.LoadStage();
            dotNet.RenderStage();

            Label itemLabel = (Label) treeView.Nodes[1].Controls[0];
            Assert.AreEqual("Root 1", itemLabel.Text);
        }
        
        [Test]
        public void TestTemplatedUnBound()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            // LabelUnboundTemplate reads the node's own Text, so it works without a data source;
            // the test expects it to be filled "Text 1" at render.
            treeView.NodeTemplate = new LabelUnboundTemplate();
            treeView.Nodes.Add(new RadTreeNode("Text 1"));
            dotNet.LoadStage();
            dotNet.RenderStage();

            Label itemLabel = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("Text 1", itemLabel.Text);

        }

        [Test]
        public void TestTemplatedUnBoundInClickEvent()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            Button button = new Button();
            button.ID = "button";
            dotNet.MainForm.Controls.Add(button);
            // In the first request the template is set but no nodes are added, so nothing is
            // rendered from it.
            treeView.NodeTemplate = new LabelUnboundTemplate();

            dotNet.LoadStage();
            dotNet.RenderStage();

            dotNet.InitializeStage();

            treeView = CreateDummyTreeView();
            treeView.NodeTemplate = new LabelUnboundTemplate();
            // The "First" node is added before the postback fires, so it sits at index 0 and the
            // node added by the click lands at index 1.
            treeView.Nodes.Add(new RadTreeNode("First"));
            dotNet.MainForm.Controls.Add(treeView);
         
            button = new Button();
            button.ID = "button";
            button.Click += new EventHandler(button_Click);
            dotNet.MainForm.Controls.Add(button);

            // Queues a click for the control with UniqueID "button"; the handler attached above
            // adds a node during event handling.
            dotNet.RaisePostBackFor("button","");
            dotNet.LoadStage();
            dotNet.RenderStage();


            Assert.IsTrue(buttonClickedCalled);
            Label itemLabel2 = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("First", itemLabel2.Text);

            Label itemLabel = (Label) treeView.Nodes[1].Controls[0];
            // A node added inside a postback event handler must still receive its template and
            // show its own text by render.
            Assert.AreEqual("Added in postback", itemLabel.Text);
        }
        
        /// <summary>
        /// Cleared in SetUp; set only by button_Click.
        /// </summary>
        bool buttonClickedCalled = false;

        private void button_Click(object sender, EventArgs e)
        {
            buttonClickedCalled= true;
            // Adds a node during event handling, after the tree already took part in earlier
            // stages of the request.
            treeView.Nodes.Add(new RadTreeNode("Added in postback"));
        }

        [Test]
        public void TestTemplatedAndAddedAfterPostBack()
        {
            dotNet.InitializeStage();
            // The first request has no tree at all, so the tree first appears on a postback.
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            
            treeView.NodeTemplate = new LabelUnboundTemplate();
            treeView.Nodes.Add(new RadTreeNode("Text 1"));
            dotNet.LoadStage();
            dotNet.RenderStage();
            
            Label itemLabel = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("Text 1", itemLabel.Text);
        }

        [Test]
        public void TestDataBindingAfterPostBack()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.NodeTemplate = new LabelTemplate();
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            // With DataFieldID and DataFieldParentID set, rows are linked by parent ID into a
            // hierarchy instead of a flat list.
            treeView.DataFieldID = "ID";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            dotNet.LoadStage();
            dotNet.RenderStage();

            treeView = CreateDummyTreeView();
            treeView.NodeTemplate = new LabelTemplate();
            
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();

            // Index 1 is the second root and index 2 its third child, expected to read "Child
            // 2.3"; the second tree never binds, so the hierarchy and label text must come from
            // the carried state.
            Label childLabel = (Label) treeView.Nodes[1].Nodes[2].FindControl("itemLabel");
            Assert.AreEqual("Child 2.3", childLabel.Text);
        }

        [Test]
        public void TestTemplateImediateBinding()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.DataSource = DataBinderFixture.FakeDataTable();

            // LabelImediateBind reads DataItem while the template is instantiated, so the test
            // expects templates to be instantiated during DataBind, while DataItem is set.
            treeView.NodeTemplate = new LabelImediateBind();

            treeView.DataBind();

            dotNet.LoadStage();
            dotNet.RenderStage();

            Label itemLabel = (Label) treeView.Nodes[0].Controls[0];
            Assert.AreEqual("Root 1", itemLabel.Text);
        }
        
        [Test]
        public void TestDataItemAfterFindControl()
        {
            isDataItemNull = false;

            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            
            treeView.NodeBound +=new RadTreeView.RadTreeViewEventHandler(treeView_ItemDataBound);
            
            treeView.NodeTemplate = new LabelTemplate();
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataBind();
            // Checked right after DataBind, where NodeBound has already run for every bound node.
            Assert.IsFalse(isDataItemNull);
        }
        
        [Test]
        public void TestNodesClearAndTemplates()
        {
            treeView.NodeTemplate = new PlaceholderAndLabelTemplate();

            treeView.Nodes.Add(new RadTreeNode());
            
            treeView.Nodes[0].Nodes.Clear();
            // PlaceholderAndLabelTemplate adds one PlaceHolder to the node; clearing the node's
            // child Nodes must not remove that template control.
            Assert.AreEqual(1, treeView.Nodes[0].Controls.Count);
        }



        [Test]
        public void TestFindControlInItemDataBound()
        {

            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            
            // DataBoundComplex appends to the label text, so the result shows whether the label's
            // own DataBinding ran before NodeBound.
            treeView.NodeBound +=new RadTreeView.RadTreeViewEventHandler(this.DataBoundComplex);
            
            treeView.NodeTemplate = new PlaceholderAndLabelTemplate();
            treeView.DataSource = DataBinderFixture.FakeDataTable();
			treeView.DataBind();
            
            
            PlaceHolder ph = (PlaceHolder)treeView.Nodes[0].FindControl("placeholder");
            Label label1 = (Label)ph.FindControl("label");
            
            
            // The label's DataBinding sets "Root 1" from the row and NodeBound then appends
            // "modified"; the other order would leave "Root 1" alone.
            Assert.AreEqual("Root 1modified", label1.Text);
        }

        /// <summary>
        /// The casts require the node's template to contain a PlaceHolder with ID "placeholder"
        /// that holds a Label with ID "label".
        /// </summary>
        private void DataBoundComplex(object o,RadTreeNodeEventArgs e)
        {
            PlaceHolder ph = (PlaceHolder)e.NodeBound.FindControl("placeholder");
            // The label is looked up through the placeholder, so the search goes one level into
            // the template's controls.
            Label label1 = (Label)ph.FindControl("label");
            label1.Text = label1.Text + "modified";
        }
        
        
		[Test]
        public void TestHierarchicalTemplateImediateBinding()
        {
            RadTreeViewDataBinder binder = new RadTreeViewDataBinder(treeView);
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            treeView.DataSource = DataBinderFixture.FakeDataTable();

            treeView.NodeTemplate = new LabelImediateBind();

			DataSet ds = DataBinderFixture.FakeDataSet();
			DataRowView firstView = ds.Tables[0].DefaultView[0];
			// This assignment replaces the table set above, so DataBind works over the DataSet
			// with the field mappings below.
			treeView.DataSource = ds;
            treeView.DataFieldID = "ID";
            treeView.DataValueField = "Value";
            treeView.DataTextField = "Text";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();

            dotNet.LoadStage();
            dotNet.RenderStage();

            // Second root's second child; with immediate binding its label must carry "Child 2.2"
            // from its own row.
            Label itemLabel = (Label) treeView.Nodes[1].Nodes[1].Controls[0];
            Assert.AreEqual("Child 2.2", itemLabel.Text);
			
        }
	}





    #region Templates in Fixture

    /// <summary>
    /// Builds one Label "itemLabel" whose text is set only when the label is data bound, from the
    /// "Text" field of the node's DataItem.
    /// </summary>
    internal class LabelTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            Label label = new Label();
            label.ID = "itemLabel";
            label.DataBinding += new EventHandler(textBox_DataBinding);
            container.Controls.Add(label);
        }

        private void textBox_DataBinding(Object sender, EventArgs e)
        {
            Label label = (Label) sender;
            // BindingContainer is expected to be the RadTreeNode the template was instantiated in;
            // any other container makes this cast throw.
            RadTreeNode node = (RadTreeNode) label.BindingContainer;
            label.Text =  (string) DataBinder.Eval(node.DataItem, "Text");
        }
    }

    /// <summary>
    /// Unlike LabelTemplate, sets the text right away during InstantiateIn, so the container must
    /// already be a node with its DataItem set at that moment.
    /// </summary>
    internal class LabelImediateBind : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            Label label = new Label();
            // The cast requires InstantiateIn to be called with the node itself as the container.
            RadTreeNode node = (RadTreeNode) container;
            label.Text =  (string) DataBinder.Eval(node.DataItem, "Text");
            container.Controls.Add(label);
        }
    }

    /// <summary>
    /// Nests the label inside a PlaceHolder so tests can check FindControl through an inner naming
    /// level; the label fills from DataItem on data binding.
    /// </summary>
    internal class PlaceholderAndLabelTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            PlaceHolder ph = new PlaceHolder();
            ph.ID = "placeholder";
            Label label = new Label();
            label.ID = "label";
            label.DataBinding += new EventHandler(label_DataBinding);
            
            ph.Controls.Add(label);
            container.Controls.Add(ph);
        }

        private void label_DataBinding(object sender, EventArgs e)
        {
            Label label = (Label) sender;
            RadTreeNode node = (RadTreeNode) label.BindingContainer;
            label.Text =  (string) DataBinder.Eval(node.DataItem, "Text");
        }
    }
    
    /// <summary>
    /// Same shape as LabelTemplate but binds to the node's own Text property, so it needs no data
    /// source, only a DataBinding pass over the label.
    /// </summary>
    internal class LabelUnboundTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            Label label = new Label();
            label.ID = "itemLabel";
            label.DataBinding += new EventHandler(textBox_DataBinding);
            container.Controls.Add(label);
        }

        private void textBox_DataBinding(Object sender, EventArgs e)
        {
            Label label = (Label) sender;
            RadTreeNode node = (RadTreeNode) label.BindingContainer;
            // Evaluates "Text" on the node instead of its DataItem, so a node built with new
            // RadTreeNode("Text 1") yields "Text 1".
            label.Text = (string)DataBinder.Eval(node, "Text");
        }
    }
    #endregion
}
