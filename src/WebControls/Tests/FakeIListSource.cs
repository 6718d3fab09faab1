/*
 * Implements IListSource with both members throwing NotImplementedException, so reading its list
 * or flag always fails.
 */
using System;

namespace Telerik.WebControls.Tests
{
	using System.Collections;
	using System.ComponentModel;

	internal class FakeIListSource : IListSource
	{
		#region IListSource Members

		public IList GetList()
		{
			throw new NotImplementedException();
		}

		public bool ContainsListCollection
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		#endregion
	}
}
