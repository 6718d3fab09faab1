using System.Drawing.Design;

namespace Telerik.RadTreeviewUtils
{
	/// <summary>
	/// The editor that RadControlDesignerActionList names for its read-only Skin entry. Skins are
	/// chosen through the designer's auto formats, so it adds nothing to UITypeEditor's own
	/// behaviour: the value is shown and kept as it is.
	/// </summary>
	internal class RadControlSkinEditor : UITypeEditor
	{
	}
}
