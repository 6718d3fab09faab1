using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

using NUnit.Framework;

using System.Data;
using Telerik.WebControls;

namespace Telerik.WebControls.Tests
{
	#region DataBinderFixture
	[TestFixture]
	public class DataBinderFixture : TreeViewFixture
	{
		#region Fields

		private RadTreeViewDataBinder binder;

		#endregion

		#region Helper methods
		
		#region DataTable
		/// <summary>
		/// Seven rows with IDs 1 to 7; rows 1 and 2 have null ParentID and are roots, 1 has two
		/// children and 2 has three.
		/// </summary>
		public static DataTable FakeDataTable()
		{
			DataTable table = new DataTable();
			table.TableName = "FakeTable";

			table.Columns.Add("Text");
			table.Columns.Add("Value");
			table.Columns.Add("ID");
			table.Columns.Add("ParentID");
			table.Columns.Add("Enabled", typeof(System.Boolean));

			// root nodes
			table.Rows.Add(new object[] {"Root 1", "Value 1", 1, null, false});
			table.Rows.Add(new object[] {"Child 1.1", "Value 3", 3, 1, true});
			table.Rows.Add(new object[] {"Child 1.2", "Value 4", 4, 1, false});
			table.Rows.Add(new object[] {"Root 2", "Value 2", 2, null, true});
			table.Rows.Add(new object[] {"Child 2.1", "Value 3", 5, 2, true});
			table.Rows.Add(new object[] {"Child 2.2", "Value 4", 6, 2, false});
			table.Rows.Add(new object[] {"Child 2.3", "Value 4", 7, 2, false});

			return table;
		}
		#endregion

		#region DataSet
		public static DataSet FakeDataSet()
		{
			DataSet dataSet = new DataSet();
			DataTable table = FakeDataTable();
			dataSet.Tables.Add(table);
			// Relation from ID to ParentID is what the hierarchical tests pass to the binder.
			dataSet.Relations.Add(table.Columns["ID"], table.Columns["ParentID"]);
			return dataSet;
		}
		#endregion

		#region Asserting
		
		#region IEnumerable
		private void AssertIEnumerable(object source, string dataMember)
		{
			IEnumerable convertedObject = binder.ConvertToIEnumerable(source, dataMember);
			Assert.IsNotNull(convertedObject);
		}

		private void AssertIEnumerableBinding(int count, IEnumerable dataSource)
		{
			binder.BindToIEnumerable(dataSource);
			Assert.AreEqual(count, treeView.Nodes.Count);
		}
		#endregion

		#endregion

		#endregion

		#region Test Methods

		#region Data Bound Items (CreateDataBoundItem)
		[Test]
		public void TestAppendDataBoundItems()
		{
			// One existing node plus two bound items gives 3 nodes; each node is also a child
			// control, so Controls.Count must be 3 too.
			treeView.Nodes.Add(new RadTreeNode());
			treeView.AppendDataBoundNodes = true;
			treeView.DataSource = new object[] {1,2};
			treeView.DataBind();

			Assert.AreEqual(3, treeView.Nodes.Count);
			Assert.AreEqual(3, treeView.Controls.Count);
		}
		#endregion

		#region TestSetUp
		[SetUp]
		public override void SetUp()
		{
			base.SetUp();
			// A new binder per test, after the base class has created a fresh tree view.
			binder = new RadTreeViewDataBinder(treeView);
		}
		#endregion

		/// <summary>
		/// Test:
		/// Parent, child rows specified - parent rows have not childs.
		/// </summary>
		[Test]
		public void TestHierarchicalDataBinding()
		{
			DataSet dataSet = FakeDataSet();

			// Roots are the rows with null ParentID: 2 root nodes, with 2 and 3 children from the
			// relation.
			binder.BindRootItems("ParentID", dataSet.Tables[0], dataSet.Relations[0]);
			Assert.AreEqual(2, treeView.Nodes.Count);
			Assert.AreEqual(2, treeView.Nodes[0].Nodes.Count);
			Assert.AreEqual(3, treeView.Nodes[1].Nodes.Count);
		}

		#region ConvertDataViewToDataTable

		/// <summary>
		/// This tests that tht method returns a data table containing the columns and rows from the specified DataView.
		/// </summary>
		[Test]
		public void TestConvertDataViewToDataTable()
		{
			DataTable originalTable = DataBinderFixture.FakeDataTable();

			DataTable convertedTable = this.binder.ConvertDataViewToDataTable(originalTable.DefaultView);

			Assert.AreEqual(convertedTable.Rows[0].ItemArray, originalTable.Rows[0].ItemArray);
		}
		
		#endregion

		#region TestHierarchicalDataBindingFromDataView
		
		/// <summary>
		/// Test:
		/// Parent, child rows specified - parent rows have not childs.
		/// </summary>
		[Test]
		public void TestHierarchicalDataBindingFromDataView()
		{
			DataSet dataSet = FakeDataSet();
			DataView view = dataSet.Tables[0].DefaultView;
			// Filter keeps both roots and the children of root 1, so root 2 shows with 0 children.
			view.RowFilter = "ParentID=1 Or ParentID IS NULL";
			treeView.DataSource = view;
			
			// test databinding without relations
			treeView.DataFieldID = "ID";
			treeView.DataFieldParentID = "ParentID";
			
			treeView.DataBind();

			Assert.AreEqual(2, treeView.Nodes.Count);
			Assert.AreEqual(2, treeView.Nodes[0].Nodes.Count);
			Assert.AreEqual(0, treeView.Nodes[1].Nodes.Count);
		}
		#endregion

		#region CreateDataBoundItemWithChildren
		
		[Test]
		public void TestCreateDataBoundItemsWithChildren()
		{
			DataSet dataSet = FakeDataSet();
			
			DataRow row = dataSet.Tables[0].Rows[0];
			
			// Sorts by the relation's parent column before binding children of the first row.
			dataSet.Tables[0].DefaultView.Sort = dataSet.Relations[0].ParentColumns[0].ColumnName;
			
			// Binds only row 0 ("Root 1"), giving one node with its two children.
			binder.BindChildItems(treeView, row, treeView.Nodes, dataSet.Relations[0], 0);
			Assert.AreEqual(1, treeView.Nodes.Count);
			Assert.AreEqual(2, treeView.Nodes[0].Nodes.Count);

		}
		#endregion

		#region ConvertToIEnumerable
		/// <summary>
		/// Test:
		/// Attempt to convert a null object.
		/// Assert:
		/// null is returned.
		/// </summary>
		[Test]
		public void TestConvertToIEnumerableWithNull()
		{
			Assert.IsNull(this.binder.ConvertToIEnumerable(null, null));
		}

		/// <summary>
		/// Test:
		/// Attempt to convert an empty DataSet.
		/// Assert:
		/// ArgumentExcpetion is thrown.
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentException))]
		public void TestConvertToIEnumerableWithEmptyDataSet()
		{
			binder.ConvertToIEnumerable(new DataSet(), null);
		}

		/// <summary>
		/// Test:
		/// Convert a non-empty DataSet using no table data member and the first table data member.
		/// Assert:
		/// ConvertToIEnumerable method converts DataSet to IEnumerable using the table specified by the dataMember.
		/// </summary>
		[Test]
		public void TestConvertToIEnumerableWithDataSet()
		{
			DataSet dataSet = FakeDataSet();
			AssertIEnumerable(dataSet, null);
			AssertIEnumerable(dataSet, dataSet.Tables[0].TableName);
		}

		/// <summary>
		/// Test:
		/// Convert a non-empty DataTable.
		/// Assert:
		/// ConvertToIEnumerable can convert a non-empty DataTable.
		/// </summary>
		[Test]
		public void TestConvertToIEnumerableWithDataTable()
		{
			AssertIEnumerable(FakeDataTable(), null);
		}

		/// <summary>
		/// Test:
		/// Convert a non-empty DataView.
		/// Assert:
		/// ConvertToIEnumerable can convert a non-empty DataView.
		/// </summary>
		[Test]
		public void TestConvertToIEnumerableWithDataView()
		{
			AssertIEnumerable(FakeDataTable().DefaultView, null);
		}

		[Test]
		public void TestConvertToIEnumerableWithIEnumerable()
		{
			Object[] expectedObject = new Object[]{"Test1", "Test2"};
			IEnumerable convertedObject = this.binder.ConvertToIEnumerable(expectedObject, null);
			// Any other IEnumerable is returned as the same instance, not copied.
			Assert.AreSame(convertedObject, expectedObject);
		}

		/// <summary>
		/// Test:
		/// Convert a DataSet using operation with this overload method.
		/// Assert:
		/// ConvertToIEnumerable method throws an ArgumentException exception if table data member
		/// cannot be found and an second overload method call is requested.
		/// </summary>
		[Test]
		[ExpectedException(typeof(ArgumentException))]
		public void TestConvertToIEnumerableWithWrongDataMember()
		{
			binder.ConvertToIEnumerable(FakeDataSet(), "DummyDataMember");
		}
		#endregion

		#region GetDataTableToBindTo
		[Test]
		public void TestDataTableToBindToWithDataSet()
		{
			DataSet dataSet = FakeDataSet();
			// Called once with no DataMember and once with the table name; passing means neither
			// call throws.
			binder.GetDataTableToBindTo(dataSet);
			treeView.DataMember = dataSet.Tables[0].TableName;
			binder.GetDataTableToBindTo(dataSet);
		}

		[Test]
		[ExpectedException(typeof(ArgumentException))]
		public void TestDataTableToBindWithView()
		{
			binder.GetDataTableToBindTo(new FakeIListSource());
		}
		#endregion

		#region BindToIEnumerable
		[Test]
		public void TestSimpleBindToIEnumerable()
		{
			int[] numbers = new int[] {1, 2};
			AssertIEnumerableBinding(2, numbers);
			Assert.AreEqual(numbers[0].ToString(), treeView.Nodes[0].Text);
		}

		[Test]
		public void TestBindToIEnumerableWithDataTextField()
		{
			Person[] persons = new Person[] {new Person("John")};
			treeView.DataTextField = "Name";
			AssertIEnumerableBinding(1, persons);
			Assert.AreEqual("John", treeView.Nodes[0].Text);
		}

		[Test]
		public void TestBindToIEnumerableWithDataNavigateUrlField()
		{
			Person[] persons = new Person[] {new Person("John")};
			treeView.DataNavigateUrlField = "Name";
			AssertIEnumerableBinding(1, persons);
			Assert.AreEqual("John", treeView.Nodes[0].NavigateUrl);
		}

		[Test]
		public void TestBindToIEnumerableWithDataValueField()
		{
			Person[] persons = new Person[] {new Person("John")};
			treeView.DataValueField = "Name";
			AssertIEnumerableBinding(1, persons);
			Assert.AreEqual("John", treeView.Nodes[0].Value);
		}

		#endregion

		#region BindToIListSource
		
		#region BindHierarchical Tests
		
		[Test]
		[ExpectedException(typeof(System.ArgumentException))]
		public void TestBindToIListSourceWithDataTableWithNoParentChildKeySet()
		{
			// Same call as the next test: a plain DataTable with no parent and child fields set is
			// expected to throw ArgumentException.
			binder.BindToIListSource(FakeDataTable());
		}
		#endregion

		[Test]
		[ExpectedException(typeof(System.ArgumentException))]
		public void TestBindToIListSourceWithDataTable()
		{
			binder.BindToIListSource(FakeDataTable());
		}
		#endregion

		#endregion
	}
	#endregion
}
