using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Telerik.RadTreeviewUtils
{
	/// <summary>
	/// Base of the data-bound controls that take their look from a skin folder.
	/// </summary>
	public abstract class RadSkinnableControl : DataBoundControl
	{
		/// <summary>
		/// The name of the skin folder, "Default" unless set; a sub-skin is written "Skin/Sub".
		/// </summary>
		[Category(PropertyCategory.Appearance), DefaultValue("Default")]
		public virtual string Skin
		{
			get
			{
				object skin = ViewState["Skin"];
				return (skin == null) ? "Default" : (string)skin;
			}
			set
			{
				ViewState["Skin"] = value;
			}
		}
	}
}
