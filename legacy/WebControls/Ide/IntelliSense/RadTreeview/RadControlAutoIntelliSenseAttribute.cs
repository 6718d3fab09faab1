using System;

namespace Telerik.WebControls.Ide.IntelliSense.RadTreeview
{
	/// <summary>
	/// Specify which IntelliSense helper should be used for this specific control
	/// </summary>
	[AttributeUsage(AttributeTargets.Class,AllowMultiple=false)]
	internal class RadControlAutoIntelliSenseAttribute : Attribute 
	{
		/// <summary>
		/// Holds the namespace passed to the constructor.
		/// </summary>
		private string _ControlSpecifficNamespace = string.Empty;
		public RadControlAutoIntelliSenseAttribute(string intellisenseNamespace) 
		{
			_ControlSpecifficNamespace = intellisenseNamespace;
		}
	
		public string ControlSpecifficNamespace
		{
			get
			{
				return _ControlSpecifficNamespace;
			}
		}

	}
}
