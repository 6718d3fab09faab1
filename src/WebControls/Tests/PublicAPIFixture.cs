/*
 * Checks the tree view's public API with NUnit tests. Some tests build node hierarchies by hand
 * and check paths, indexes, search, cloning and XML round trips. Others bind the tree to a flat
 * table, to hierarchical data sources, or to an XML data source through node bindings. Tests use
 * the treeView and dotNet members inherited from the base fixture, and many run dotNet in a fixed
 * order: InitializeStage, add controls to MainForm, LoadStage, RenderStage, with assertions made
 * after that sequence. CreateDataSource is the shared XML setup, and the binding-precedence tests
 * trace which RadTreeNodeBinding supplies a node's values when several match.
 */
using System;
using System.Collections;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using NUnit.Framework;


namespace Telerik.WebControls.Tests
{
    /// <summary>
    /// Tests add nodes straight to the inherited treeView and assert exact node counts, so each
    /// test expects treeView to start with no root nodes.
    /// </summary>
    [TestFixture]
    public class PublicAPIFixture : TreeViewFixture
    {
        [Test]
        public void TestMapPath()
        {
            // The expected path is the parent of the working directory, joined with forward
            // slashes, so the assertion requires MapPath to return exactly that form.
            string projectDirectoryName = Directory.GetParent(Environment.CurrentDirectory).FullName;
            // The next line reads HttpContext.Current, which this stage is expected to provide.
            dotNet.InitializeStage();

            string pathToTreeViewFile = System.Web.HttpContext.Current.Request.MapPath("~/Code/RadTreeView.cs");

            Assert.AreEqual(projectDirectoryName + "/Code/RadTreeView.cs", pathToTreeViewFile);
        }

        [Test]
        public void TestGetFullPath()
        {
            // GetFullPath joins node texts from the root down to the node with the given
            // separator, here "First" + "@" + "Second".
            treeView.Nodes.Add(new RadTreeNode("First"));
            treeView.Nodes[0].Nodes.Add(new RadTreeNode("Second"));

            Assert.AreEqual("First@Second", treeView.Nodes[0].Nodes[0].GetFullPath("@"));
        }

        [Test]
        public void TestFullPath()
        {
            treeView.Nodes.Add(new RadTreeNode("First"));
            treeView.Nodes[0].Nodes.Add(new RadTreeNode("Second"));

            // Same two-level tree as the GetFullPath test; FullPath gives "First/Second", so it
            // uses "/" as the separator.
            Assert.AreEqual("First/Second", treeView.Nodes[0].Nodes[0].FullPath);
        }

        [Test]
        public void TestGetAllItems()
        {
            // Three roots; root 1 gets three children and one grandchild, root 2 gets two
            // children, root 3 gets one child: 3 + 3 + 1 + 2 + 1 = 10.
            treeView.Nodes.Add(new RadTreeNode("Root 1", "Value 1"));
            treeView.Nodes.Add(new RadTreeNode("Root 2", "Value 2"));
            treeView.Nodes.Add(new RadTreeNode("Root 3", "Value 3"));

            treeView.Nodes[0].Nodes.Add(new RadTreeNode("Child 1.1", "Value 1.1"));
            treeView.Nodes[0].Nodes.Add(new RadTreeNode("Child 1.2", "Value 1.2"));
            // This child reuses the text "Child 1.2" but is still a separate node, so it is
            // counted on its own.
            treeView.Nodes[0].Nodes.Add(new RadTreeNode("Child 1.2", "Value 1.3"));
            treeView.Nodes[0].Nodes[0].Nodes.Add(new RadTreeNode("Child 1.1.1", "Value 1.1.1"));

            treeView.Nodes[1].Nodes.Add(new RadTreeNode("Child 2.1", "Value 2.1"));
            treeView.Nodes[1].Nodes.Add(new RadTreeNode("Child 2.2", "Value 2.2"));

            treeView.Nodes[2].Nodes.Add(new RadTreeNode("Child 3.1", "Value 3.1"));
            // GetAllNodes flattens every depth, not just the roots, which is how the total reaches
            // 10.
            ArrayList allNodes = treeView.GetAllNodes();
            Assert.AreEqual(10, allNodes.Count);
        }

        [Test]
        public void TestDoNotAppendDataItems()
        {
            // Two nodes exist before binding; the count of 1 afterwards shows DataBind replaced
            // them with the single item from the array instead of appending to them.
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            treeView.DataSource = new string[] {"One"};
            treeView.DataBind();
            Assert.AreEqual(1, treeView.Nodes.Count);
        }

        [Test]
        public void TestNullDataSource()
        {
            treeView.Nodes.Add(new RadTreeNode());
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            // Unlike the array case above, a null DataSource leaves the existing node in place, so
            // the count stays 1.
            treeView.DataSource = null;
            treeView.DataBind();
            Assert.AreEqual(1, treeView.Nodes.Count);
        }

        [Test]
        public void TestFindNodeByText()
        {
            RadTreeNode node = new RadTreeNode();
            node.Text = "TestText";
            treeView.Nodes.Add(node);
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            // The lookup returns the same instance that holds the text, and null when no node
            // matches; the other two nodes keep their default text.
            Assert.AreSame(node, treeView.FindNodeByText("TestText"));
            Assert.AreSame(null, treeView.FindNodeByText("FakeItem"));
        }

        [Test]
        public void TestFindNodeByValue()
        {
            RadTreeNode node = new RadTreeNode();
            node.Value = "TestValue";
            treeView.Nodes.Add(node);
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            // Same pattern as the text search: the instance is returned on a match, null
            // otherwise.
            Assert.AreSame(node, treeView.FindNodeByValue("TestValue"));
            Assert.AreSame(null, treeView.FindNodeByValue("FakeItem"));
        }

        [Test]
        public void TestFindNodeByUrl()
        {
            RadTreeNode node = new RadTreeNode();
            node.NavigateUrl = "http://www.vendor.example";
            treeView.Nodes.Add(node);
            treeView.Nodes.Add(new RadTreeNode());
            treeView.Nodes.Add(new RadTreeNode());
            // Same pattern again, matching on NavigateUrl.
            Assert.AreSame(node, treeView.FindNodeByUrl("http://www.vendor.example"));
            Assert.AreSame(null, treeView.FindNodeByUrl("FakeItem"));
        }

        /// <summary>
        /// Runs two render cycles and asserts on a new tree from CreateDummyTreeView, not the tree
        /// whose node got the class.
        /// </summary>
        [Test]
        public void TestCssClass()
        {
            RadTreeNode node = new RadTreeNode("TestItem");
            treeView.Nodes.Add(node);
            treeView.Nodes[0].CssClass = "TestCssClass";
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            dotNet.InitializeStage();
            // The new tree never has CssClass set in this test, so the assertion passes only if
            // the value reaches it from the first cycle through state dotNet keeps between cycles.
            treeView = CreateDummyTreeView();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("TestCssClass", treeView.Nodes[0].CssClass);
        }

        /// <summary>
        /// Binding is declarative here: only DataSourceID is set and DataBind is never called, so
        /// the nodes must be created during LoadStage/RenderStage.
        /// </summary>
        [Test]
        public void TestDeclarativeBindToCustomHierarchicalDataSource()
        {
            dotNet.InitializeStage();
            TestHierarchicalDataSource dataSource = new TestHierarchicalDataSource();
            dataSource.ID = "DataSource1";
            dotNet.MainForm.Controls.Add(dataSource);
            dotNet.MainForm.Controls.Add(treeView);
            treeView.DataSourceID = "DataSource1";
            dotNet.LoadStage();
            dotNet.RenderStage();
            // The counts of 2 roots and 2 children under the first root are the shape
            // TestHierarchicalDataSource yields; the direct-binding test below expects the same
            // shape.
            Assert.AreEqual(2, treeView.Nodes.Count);
            Assert.AreEqual(2, treeView.Nodes[0].Nodes.Count);
        }

        [Test]
        public void TestBindToCustomHierarchicalDataSource()
        {
            dotNet.InitializeStage();
            TestHierarchicalDataSource dataSource = new TestHierarchicalDataSource();
            dataSource.ID = "DataSource1";
            dotNet.MainForm.Controls.Add(dataSource);
            dotNet.MainForm.Controls.Add(treeView);
            // Passes the data source object itself and calls DataBind explicitly; the assertions
            // match the declarative test, so both paths should give the same tree.
            treeView.DataSource = dataSource;            
            treeView.DataBind();
            Assert.AreEqual(2, treeView.Nodes.Count);
            Assert.AreEqual(2, treeView.Nodes[0].Nodes.Count);
        }

        [Test]
        public void TestDeclarativeDataBinding()
        {
            // The XML root Items becomes the single root node, and its only child is the Item with
            // Text="One".
            CreateDataSource();
            // Value, Text and NavigateUrl all come from the Text attribute, so the depth-1 node
            // reads "One" for all three.
            treeView.DataValueField = "Text";
            treeView.DataTextField = "Text";
            treeView.DataNavigateUrlField = "Text";
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual(1, treeView.Nodes.Count);
            Assert.AreEqual(1, treeView.Nodes[0].Nodes.Count);
            Assert.AreEqual("One", treeView.Nodes[0].Nodes[0].Text);
            Assert.AreEqual("One", treeView.Nodes[0].Nodes[0].Value);
            Assert.AreEqual("One", treeView.Nodes[0].Nodes[0].NavigateUrl);
        }

        /// <summary>
        /// Builds the shared XML source: Items (Text ZERO) at depth 0, Item One at depth 1, Item
        /// Two at depth 2, and at depth 3 Item Three followed by AnotherItem. It stops before
        /// LoadStage, so callers can add bindings or handlers before nodes are bound.
        /// </summary>
        private void CreateDataSource()
        {
            XmlDataSource dataSource = new XmlDataSource();
            dataSource.ID = "DataSource1";
            dataSource.Data =
                @"
            		                <Items Text=""ZERO"">
            		                    <Item Text=""One"" Value=""OneValue"">
            		                        <Item Text=""Two"" Value=""TwoValue"">
                                                <Item Text=""Three"" Value=""ThreeValue"" Kind=""Kind 3""/>
                                                <AnotherItem Text=""AnotherThreeText"" Value=""AnotherThreeValue"" Kind=""AnotherThreeKind""/>
                                            </Item>
            		                    </Item>
            		                </Items>
            		            ";

            // The stage is initialized before any control is added to MainForm; the tree is then
            // linked to the source by its ID.
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(dataSource);
            dotNet.MainForm.Controls.Add(treeView);
            treeView.DataSourceID = "DataSource1";
        }

        [Test]
        public void TestDataItemInXmlDataSource()
        {
            CreateDataSource();
            // The real check is in treeView_NodeBound; it is attached before LoadStage so it is in
            // place when nodes are bound.
            treeView.NodeBound += new RadTreeView.RadTreeViewEventHandler(treeView_NodeBound);
            dotNet.LoadStage();
            dotNet.RenderStage();
        }

        private void treeView_NodeBound(object o, RadTreeNodeEventArgs e)
        {
            // Comparing Type objects with AreSame demands the exact XmlElement type, not a
            // subclass, for each node bound from the XML source.
            Assert.AreSame(typeof (System.Xml.XmlElement), e.NodeBound.DataItem.GetType());
        }

        [Test]
        public void TestHierarchicalDataBinding()
        {
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            // DataMember restricts this binding to elements named Item, so the depth-1 Item gets
            // its Text attribute "One"; the root Items element is not checked.
            nodeBinding.DataMember = "Item";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual(1, treeView.Nodes.Count);
            Assert.AreEqual(1, treeView.Nodes[0].Nodes.Count);
            Assert.AreEqual("One", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingTextProperty()
        {
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            // A binding with no DataMember or Depth applies at every level, so the fixed Text
            // "Test" replaces the XML text on the depth-1 node.
            nodeBinding.Text = "Test";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual(1, treeView.Nodes.Count);
            Assert.AreEqual(1, treeView.Nodes[0].Nodes.Count);
            Assert.AreEqual("Test", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingMultipleDepths()
        {
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            // Each binding applies only at its own depth, whatever order they are added in: depth
            // 2 reads Text ("Two") and depth 1 reads Value ("OneValue").
            nodeBinding.Depth = 2;
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.Depth = 1;
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Two", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        /// <summary>
        /// A copy of a binding binds as the binding itself does.
        /// </summary>
        [Test]
        public void TestBindingClone()
        {
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.Depth = 1;
            // Only the clone is added, so "OneValue" at depth 1 shows that Clone carried over both
            // TextField and Depth.
            treeView.DataBindings.Add((RadTreeNodeBinding)((ICloneable)nodeBinding).Clone());
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingDepth()
        {
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.Text = "Test";
            // The binding covers only depth 2, so the Two node reads "Test". The depth-1 node
            // matches no binding and shows "Item", the element name.
            nodeBinding.Depth = 2;
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Test", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("Item", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingPrecedenceDepth()
        {
            CreateDataSource();
            // The general binding is added first, yet depth 1 reads Value ("OneValue"). A
            // depth-specific binding wins over a general one at its depth, and depth 2 falls back
            // to the general binding ("Two").
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.Depth = 1;
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Two", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingPlusDataTextField()
        {
            // Flat-table binding: Id and ParentId build the hierarchy. The tree-level Text field
            // gives both Text and NavigateUrl, and the binding adds the tooltip, so both sources
            // apply to the same node.
            treeView.DataTextField = "Text";
            treeView.DataNavigateUrlField = "Text";
            treeView.DataFieldID = "Id";
            treeView.DataFieldParentID = "ParentId";
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.ToolTipField = "Value";
            treeView.DataBindings.Add(nodeBinding);
            // DataBind runs before the page stages, and the asserted values must still hold after
            // the render cycle that follows.
            treeView.DataBind();
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Root 1", treeView.Nodes[0].Text);
            Assert.AreEqual("Root 1", treeView.Nodes[0].NavigateUrl);
            Assert.AreEqual("Value 1", treeView.Nodes[0].ToolTip);
        }

        [Test]
        public void TestBindingPlusDataValueField()
        {
            treeView.DataValueField = "Text";
            treeView.DataFieldID = "Id";
            treeView.DataFieldParentID = "ParentId";
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.ToolTipField = "Value";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataBind();
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Root 1", treeView.Nodes[0].Value);
            // DataValueField and the binding's ToolTipField combine as in the Text test above:
            // Value comes from the Text column, ToolTip from the Value column.
            Assert.AreEqual("Value 1", treeView.Nodes[0].ToolTip);
        }

        [Test]
        public void TestBindingPrecedenceOverDataTextField()
        {
            treeView.DataTextField = "Text";
            treeView.DataFieldID = "Id";
            treeView.DataFieldParentID = "ParentId";
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            // The binding's TextField overrides the tree's DataTextField, so the first root reads
            // "Value 1" instead of "Root 1".
            nodeBinding.TextField = "Value";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataBind();
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Value 1", treeView.Nodes[0].Text);
            // No tooltip source is set, and the unset ToolTip reads as an empty string, not null.
            Assert.AreEqual("", treeView.Nodes[0].ToolTip);
        }

        [Test]
        public void TestIndividualPropertyOverStaticBinding()
        {
            // Five manual nodes are added first, though DataBind below rebuilds the roots from the
            // table, as the replace-not-append test shows.
            for (int i = 0; i < 5; i++)
            {
                RadTreeNode node = new RadTreeNode("TesttreeViewItem " + i.ToString());
                treeView.Nodes.Add(node);
            }
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.Text = "Text";
            nodeBinding.Value = "Value";
            nodeBinding.ImageUrl = "ImageUrl";
            nodeBinding.ImageExpandedUrl = "ImageExpandedUrl";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataBind();
            // Set after DataBind, these node values must outlast the render cycle, while Nodes[0]
            // keeps the static values from the binding.
            treeView.Nodes[1].Text = "IndividualText";
            treeView.Nodes[1].Value = "IndividualValue";
            treeView.Nodes[1].ImageUrl = "IndividualImageUrl";
            treeView.Nodes[1].ImageExpandedUrl = "IndividualImageExpandedUrl";
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Text", treeView.Nodes[0].Text);
            Assert.AreEqual("Value", treeView.Nodes[0].Value);
            Assert.AreEqual("ImageUrl", treeView.Nodes[0].ImageUrl);
            Assert.AreEqual("ImageExpandedUrl", treeView.Nodes[0].ImageExpandedUrl);
            Assert.AreEqual("IndividualText", treeView.Nodes[1].Text);
            Assert.AreEqual("IndividualValue", treeView.Nodes[1].Value);
            Assert.AreEqual("IndividualImageUrl", treeView.Nodes[1].ImageUrl);
            Assert.AreEqual("IndividualImageExpandedUrl", treeView.Nodes[1].ImageExpandedUrl);
        }

        [Test]
        public void TestBindingPrecedenceDataMember()
        {
            // A DataMember binding wins over a general binding for every Item element. Both the
            // depth-1 and depth-2 Items read Value: "OneValue" and "TwoValue".
            CreateDataSource();
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.DataMember = "Item";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("TwoValue", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingPrecedenceDataMemberOverDepth()
        {
            CreateDataSource();
            // At depth 1 both bindings match, and the DataMember binding wins ("OneValue"). At
            // depth 2 only the DataMember binding matches, giving "TwoValue".
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            nodeBinding.Depth = 1;
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.DataMember = "Item";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("TwoValue", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingPrecedenceDataMemberAndDepthOverDepth()
        {
            CreateDataSource();
            // Three candidates: depth 1 only, depth 1 plus Item, and a general fixed text. Depth 1
            // takes the binding with both conditions ("OneValue"). At depth 2 neither depth-1
            // binding applies, so the general binding gives "TestString".
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            nodeBinding.Depth = 1;
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.Depth = 1;
            nodeBinding.DataMember = "Item";
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.Text = "TestString";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("TestString", treeView.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual("OneValue", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingPrecedenceDataMemberAndDepthOverDataMember()
        {
            CreateDataSource();
            // The depth-3 Item Three matches only the second binding (Item at depth 3), which
            // reads its Text attribute, "Three". The AnotherItem binding covers only elements with
            // that name.
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Value";
            nodeBinding.DataMember = "AnotherItem";
            treeView.DataBindings.Add(nodeBinding);
            nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            nodeBinding.Depth = 3;
            nodeBinding.DataMember = "Item";
            treeView.DataBindings.Add(nodeBinding);
            dotNet.LoadStage();
            dotNet.RenderStage();
            Assert.AreEqual("Three", treeView.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindingsInIListSource()
        {
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            // A fixed Text on a general binding also applies to nodes built from a flat table, so
            // the first root reads "Test".
            nodeBinding.Text = "Test";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataFieldID = "ID";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            Assert.AreEqual("Test", treeView.Nodes[0].Text);
        }

        [Test]
        public void TestPropertyFieldFromBinding()
        {
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.ValueField = "Value";
            nodeBinding.NavigateUrlField = "Value";
            nodeBinding.ToolTipField = "Value";
            nodeBinding.ImageUrlField = "Value";
            nodeBinding.ImageExpandedUrlField = "Value";
            nodeBinding.TargetField = "Value";
            // Each *Field binding copies a column into the matching node property. The Enabled
            // column gives false for the first row and true for the second, which the last two
            // assertions check.
            nodeBinding.EnabledField = "Enabled";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataFieldID = "ID";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            Assert.AreEqual("Value 1", treeView.Nodes[0].Value);
            Assert.AreEqual("Value 2", treeView.Nodes[1].Value);
            Assert.AreEqual("Value 1", treeView.Nodes[0].NavigateUrl);
            Assert.AreEqual("Value 1", treeView.Nodes[0].ToolTip);
            Assert.AreEqual("Value 1", treeView.Nodes[0].ImageUrl);
            Assert.AreEqual("Value 1", treeView.Nodes[0].ImageExpandedUrl);
            Assert.AreEqual("Value 1", treeView.Nodes[0].Target);
            Assert.AreEqual(false, treeView.Nodes[0].Enabled);
            Assert.AreEqual(true, treeView.Nodes[1].Enabled);
        }

        [Test]
        public void TestFormatStringFromBinding()
        {
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.TextField = "Text";
            // FormatString wraps the bound field value: "({0})" with "Root 1" gives "(Root 1)".
            nodeBinding.FormatString = "({0})";
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataFieldID = "ID";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            Assert.AreEqual("(Root 1)", treeView.Nodes[0].Text);
        }

        [Test]
        public void TestPropertyFromBinding()
        {
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            // Fixed values on a binding with no Depth or DataMember apply to every node built from
            // the table, including Enabled set to false.
            nodeBinding.Value = "ValueFromBinding";
            nodeBinding.NavigateUrl = "NavigateUrlFromBinding";
            nodeBinding.ToolTip = "ToolTipFromBinding";
            nodeBinding.ImageUrl = "ImageUrlFromBinding";
            nodeBinding.ImageExpandedUrl = "ImageExpandedUrlFromBinding";
            nodeBinding.Target = "TargetFromBinding";
            nodeBinding.Enabled = false;
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataFieldID = "ID";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            Assert.AreEqual("ValueFromBinding", treeView.Nodes[0].Value);
            Assert.AreEqual("NavigateUrlFromBinding", treeView.Nodes[0].NavigateUrl);
            Assert.AreEqual("ToolTipFromBinding", treeView.Nodes[0].ToolTip);
            Assert.AreEqual("ImageUrlFromBinding", treeView.Nodes[0].ImageUrl);
            Assert.AreEqual("ImageExpandedUrlFromBinding", treeView.Nodes[0].ImageExpandedUrl);
            Assert.AreEqual("TargetFromBinding", treeView.Nodes[0].Target);
            Assert.AreEqual(false, treeView.Nodes[0].Enabled);
        }


        [Test]
        public void TestBindingsInIListSourceWithDepth()
        {
            RadTreeNodeBinding nodeBinding = new RadTreeNodeBinding();
            nodeBinding.Text = "TextFromBinding";
            // The depth-1 binding leaves the roots alone, so they keep DataTextField ("Root 1")
            // while their children take the fixed "TextFromBinding". This needs the table's first
            // root to have a child.
            nodeBinding.Depth = 1;
            treeView.DataBindings.Add(nodeBinding);
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataFieldID = "ID";
            treeView.DataTextField = "Text";
            treeView.DataFieldParentID = "ParentID";
            treeView.DataBind();
            Assert.AreEqual("Root 1", treeView.Nodes[0].Text);
            Assert.AreEqual("TextFromBinding", treeView.Nodes[0].Nodes[0].Text);
        }

        [Test]
        public void TestBindToSiteMap()
        {
            // With no text field set, the first node's text equals the first constructor argument
            // of the first array element.
            treeView.DataSource = new NavigateUIData[] {
                new NavigateUIData("telerik", "telerik corp.", "http://www.vendor.example", "telerikValue"),	
                new NavigateUIData("google", "google corp.", "http://www.google.com", "googleValue")};
            treeView.DataBind();
            Assert.AreEqual("telerik", treeView.Nodes[0].Text);
        }

        [Test]
        public void TestFormatStringText()
        {
            treeView.DataSource = DataBinderFixture.FakeDataTable();
            treeView.DataTextField = "Value";
            // DataTextFormatString wraps each bound text: "Value 1" becomes "(Value 1)".
            treeView.DataTextFormatString = "({0})";
            treeView.DataBind();
            Assert.AreEqual("(Value 1)", treeView.Nodes[0].Text);
        }

        [Test]
        public void TestEmptyTarget()
        {
            RadTreeNode treeViewItem = new RadTreeNode("NewItem");
            treeView.Nodes.Add(treeViewItem);
            // A Target that was never set reads string.Empty, not null.
            Assert.AreEqual(string.Empty, treeView.Nodes[0].Target);
        }

        [Test]
        public void TestClone()
        {
            RadTreeNode sourcetreeViewItem = new RadTreeNode();
            sourcetreeViewItem.Text = "SourceText";
            sourcetreeViewItem.Value = "SourceValue";
            sourcetreeViewItem.NavigateUrl = "SourceNavigateUrl";
            sourcetreeViewItem.ToolTip = "SourceToolTip";
            sourcetreeViewItem.ImageUrl = "SourceImageUrl";
            sourcetreeViewItem.Target = "SourceTarget";
            sourcetreeViewItem.Enabled = false;
            treeView.Nodes.Add(sourcetreeViewItem);
            // Clone copies Text, Value, NavigateUrl, ToolTip, ImageUrl, Target and Enabled, and
            // the checks read them back from the copy.
            RadTreeNode cloneItem = (RadTreeNode) ((ICloneable) treeView.Nodes[0]).Clone();
            Assert.AreEqual("SourceText", cloneItem.Text);
            Assert.AreEqual("SourceValue", cloneItem.Value);
            Assert.AreEqual("SourceNavigateUrl", cloneItem.NavigateUrl);
            Assert.AreEqual("SourceToolTip", cloneItem.ToolTip);
            Assert.AreEqual("SourceImageUrl", cloneItem.ImageUrl);
            Assert.AreEqual("SourceTarget", cloneItem.Target);
            Assert.AreEqual(false, cloneItem.Enabled);
        }

        [Test]
        public void TestIndex()
        {
            RadTreeNode item1 = new RadTreeNode("TestItem1");
            RadTreeNode item2 = new RadTreeNode("TestItem2");
            RadTreeNode item3 = new RadTreeNode("TestItem3");
            RadTreeNode item4 = new RadTreeNode("TestItem4");
            treeView.Nodes.Add(item1);
            treeView.Nodes.Add(item2);
            treeView.Nodes[0].Nodes.Add(item3);
            treeView.Nodes[0].Nodes.Add(item4);
            // Index is the position within the parent's own collection, so it restarts at 0 for
            // each level.
            Assert.AreEqual(0, treeView.Nodes[0].Index);
            Assert.AreEqual(1, treeView.Nodes[1].Index);
            Assert.AreEqual(0, treeView.Nodes[0].Nodes[0].Index);
            Assert.AreEqual(1, treeView.Nodes[0].Nodes[1].Index);
        }

        [Test]
        public void TesttreeView()
        {
            RadTreeNode node = new RadTreeNode("TestRadTreeNode");
            treeView.Nodes.Add(node);
            // Adding a node to the root collection sets its TreeView back-reference.
            Assert.AreEqual(treeView, treeView.Nodes[0].TreeView);
        }

        [Test]
        public void TestInsertItem()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            RadTreeNode item = new RadTreeNode("1");
            treeView.Nodes.Add(item);
            item = new RadTreeNode("2");
            treeView.Nodes.Add(item);
            RadTreeNode newItem = new RadTreeNode();
            newItem.Text = "TestItem";
            EnsureChildControls();
            // Inserting at 1 puts newItem between the two existing nodes. The assertion requires
            // its place in treeView.Controls to equal its Index, so Insert must keep the control
            // list in node order and not append.
            treeView.Nodes.Insert(1, newItem);
            Assert.AreEqual(newItem.Index, treeView.Controls.IndexOf(newItem));
        }

        [Test]
        public void TestLoadXmlString()
        {
            string xml = "<Tree><Node Value=\"TreeA_0\" ExpandMode=\"ServerSide\" Text=\"Club Members\" Category=\"UGR\" Image=\"EE.gif\" Enabled=\"True\" isActive=\"True\" /></Tree>";
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);
            // Unknown attributes such as isActive go into the node's Attributes collection, and
            // the ExpandMode text is parsed into the enum value.
            treeView.LoadXmlString(xml);
            Assert.AreEqual(1, treeView.Nodes.Count);
            Assert.AreEqual(treeView.Nodes[0].Attributes["isActive"], "True");
            Assert.AreEqual(treeView.Nodes[0].ExpandMode, ExpandMode.ServerSide);
        }

        [Test]
        public void TestGetXml()
        {
            dotNet.InitializeStage();
            dotNet.MainForm.Controls.Add(treeView);            
            treeView.Nodes.Add(new RadTreeNode("Text1", "Value1"));
            treeView.Nodes.Add(new RadTreeNode("Text2", "Value2"));
            treeView.Nodes.Add(new RadTreeNode("Text3", "Value3"));
            string xml = treeView.GetXml();
            // The exact serialized length is pinned, so any change to the XML GetXml writes breaks
            // this assertion.
            Assert.AreEqual(121, xml.Length);
            
            treeView.Nodes.Clear();

            // Reloading the saved XML after Clear must restore all three nodes in order, with
            // their texts and values.
            treeView.LoadXmlString(xml);            
            Assert.AreEqual(3, treeView.Nodes.Count);
            Assert.AreEqual("Value2", treeView.Nodes[1].Value);
            Assert.AreEqual("Text3", treeView.Nodes[2].Text);
        }
    }
}
