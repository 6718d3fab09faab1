/*
 * Plain data object whose only member, Name, always returns the same constant string;
 * TreeNodeFixture stores one as a node's DataItem.
 */
namespace Telerik.WebControls.Tests
{
	public class TestDataClass
	{
		public string Name 
		{
			get
			{
				return "Pepino";
			}
		}
	}
}
