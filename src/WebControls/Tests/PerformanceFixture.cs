/*
 * Times a full mock page cycle for a tree of 10 roots, each with 10 children and 10 grandchildren
 * (1,110 nodes), failing at 4 seconds or more.
 */
using System;

using NUnit.Framework;
using System.Web.UI;

namespace Telerik.WebControls.Tests
{
	using Telerik.WebControls;

	#region PerformanceFixture
	[TestFixture]
	public class PerformanceFixture : TreeViewFixture
	{
		[Test]
		public void TestGeneratingThousandItems()
		{
			// The clock starts before the mock is built, so setup time counts toward the limit.
			DateTime begin = DateTime.Now;
			dotNet = new DotNetFrameworkMock();
			treeView = CreateDummyTreeView();
			// MainForm stays null until InitializeStage creates it, so this must precede the Add
			// below.
			dotNet.InitializeStage();
			dotNet.MainForm.Controls.Add(treeView);
			for (int i=0; i<10; i++)
			{
				RadTreeNode level1 = new RadTreeNode();
				level1.Text = (i+1).ToString();
				treeView.Nodes.Add(level1);
				for (int j=0; j<10; j++)
				{
					RadTreeNode level2 = new RadTreeNode();
					level2.Text = (j+1).ToString();
					level1.Nodes.Add(level2);
					for (int k=0; k<10; k++)
					{
						RadTreeNode level3 = new RadTreeNode();
						level3.Text = (k+1).ToString();
						level2.Nodes.Add(level3);
					}
				}
			}

			dotNet.LoadStage();
			dotNet.RenderStage();
			
			DateTime end = DateTime.Now;

			TimeSpan time = end-begin;

			Assert.Less(time.TotalSeconds, 4);
		}
	}
	#endregion
}
