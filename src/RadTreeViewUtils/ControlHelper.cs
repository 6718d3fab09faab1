/*
 * Holds the tree view control's lowercase name and a cached title form, in a class that cannot be
 * instantiated.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.Globalization;


namespace Telerik.RadTreeviewUtils
{ 
	internal class ControlHelper
	{
        private static string _controlUpper = "TreeView";
        #region Control name

        internal const string ControlName = "treeview";
        
        internal static string ControlTitle
        {
            get
            {
                // The title is rebuilt only while the cache is empty: "treeview" becomes "T" +
                // "reeview", upper-cased with the invariant culture so the locale cannot change
                // the letter.
                if (_controlUpper == string.Empty)
                    _controlUpper = ControlName.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) + ControlName.Substring(1);

                return _controlUpper;
            }
        }
		#endregion

		#region Constructor

		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private ControlHelper()
        { 
        }

		#endregion
    }
}
