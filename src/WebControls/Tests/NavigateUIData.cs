/*
 * Read-only INavigateUIData holder: the constructor stores the four strings, nulls included, and
 * each property returns its field unchanged.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web;


namespace Telerik.WebControls.Tests
{
	internal class NavigateUIData : INavigateUIData
	{			
		private string _description;
		private string _name;
		private string _value;
		private string _navigateUrl;

		public string Description
		{
			get	
			{ 
				return _description; 
			}
		}	

		public string Name
		{
			get	
			{ 
				return _name; 
			}
		}		

		public string NavigateUrl
		{
			get	
			{ 
				return _navigateUrl; 
			}
		}


		public string Value
		{
			get	
			{ 
				return _value; 
			}
		}	

		/// <summary>
		/// Parameters run name, description, navigateUrl, value, so two swapped string arguments
		/// compile without warning.
		/// </summary>
		public NavigateUIData(string name, string description, string navigateUrl, string value)
		{
			_name = name;
			_description = description;
			_navigateUrl = navigateUrl;
			_value = value;
		}
	}
}
