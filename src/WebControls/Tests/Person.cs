/*
 * Holds one name, which binding tests read through the Name property.
 */
namespace Telerik.WebControls.Tests
{
	class Person
	{
		private string name;

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public Person(string name)
		{
			this.Name = name;
		}
	}
}
