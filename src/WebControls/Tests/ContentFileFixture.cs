using System;
using System.IO;
using NUnit.Framework;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// ContentFile loads the nodes from an XML file of the application when the tree starts.
	/// </summary>
	[TestFixture]
	public class ContentFileFixture : TreeViewFixture
	{
		[Test]
		public void TestNodesLoadedFromContentFile()
		{
			dotNet.InitializeStage();
			// The mock request's application folder is the parent of the working directory.
			string file = Path.Combine(Directory.GetParent(Environment.CurrentDirectory).FullName, "ContentFileFixture.xml");
			File.WriteAllText(file, "<Tree><Node Text=\"Root\"><Node Text=\"Child\" isActive=\"True\" /></Node></Tree>");
			try
			{
				treeView.ContentFile = "~/ContentFileFixture.xml";
				dotNet.MainForm.Controls.Add(treeView);

				Assert.AreEqual(1, treeView.Nodes.Count);
				Assert.AreEqual("Root/Child", treeView.Nodes[0].Nodes[0].FullPath);
				Assert.AreEqual("True", treeView.Nodes[0].Nodes[0].Attributes["isActive"]);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
