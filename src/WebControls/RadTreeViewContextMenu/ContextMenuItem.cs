namespace Telerik.WebControls.RadTreeViewContextMenu
{
	/// <summary>
	/// One entry of a ContextMenu.
	/// </summary>
	public class ContextMenuItem
	{
		private string _text;

		public ContextMenuItem(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
