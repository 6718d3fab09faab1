/*
 * Defines an attribute, allowed once per class, that carries a namespace string given at
 * construction and exposes it read-only through ControlSpecifficNamespace.
 */
using System;
namespace Telerik.WebControls.Ide.IntelliSense.RadTreeview
{
	#region RadControlAutoIntelliSenseAttribute

	///<summary>
	/// Holds the control specific IntelliSense namespace.
	///</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	internal class RadControlAutoIntelliSenseAttribute : Attribute
	{
		#region Private members

		/// <summary>
		/// The constructor always overwrites this default with its argument, storing null as given.
		/// </summary>
		private string _ControlSpecifficNamespace = string.Empty;

		#endregion
		
		#region Public constructor

		public RadControlAutoIntelliSenseAttribute(string intellisenseNamespace)
		{
			this._ControlSpecifficNamespace = intellisenseNamespace;
		}

		#endregion

		#region Public Properties

		public string ControlSpecifficNamespace
		{
			get	{ return this._ControlSpecifficNamespace; }
		}	

		#endregion
	}

	#endregion
}
