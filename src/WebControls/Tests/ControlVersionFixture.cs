using System;
using NUnit.Framework;
using Telerik.RadTreeviewUtils;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// ControlVersion puts the library's version numbers in place of $m, $n, $b and $r.
	/// </summary>
	[TestFixture]
	public class ControlVersionFixture
	{
		[Test]
		public void TestFormats()
		{
			ControlVersion version = new ControlVersion();
			Version expected = typeof(ControlVersion).Assembly.GetName().Version;

			Assert.AreEqual("RadTreeView", version.AssemblyName);
			Assert.AreEqual(expected.ToString(), version.ToString());
			Assert.AreEqual(expected.Major + "_" + expected.Minor + "_" + expected.Build, version.MajorMinorBuildAsUrl);
			// Macros match in any case; other text, "$x" included, stays as it is.
			Assert.AreEqual("v" + expected.Major + "." + expected.Revision + " $x", version.ToString("v$M.$R $x"));
		}
	}
}
