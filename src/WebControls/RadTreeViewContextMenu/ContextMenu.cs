using System.Collections;

namespace Telerik.WebControls.RadTreeViewContextMenu
{
	/// <summary>
	/// A context menu of the tree: a list of items kept across postbacks by the tree's state.
	/// </summary>
	public class ContextMenu
	{
		private ArrayList _items = new ArrayList();

		public ArrayList Items
		{
			get { return _items; }
		}

		/// <summary>
		/// The items' texts, in order; the form the tree keeps in its state.
		/// </summary>
		internal string[] SaveState()
		{
			string[] texts = new string[_items.Count];
			for (int i = 0; i < _items.Count; i++)
			{
				texts[i] = ((ContextMenuItem)_items[i]).Text;
			}
			return texts;
		}

		internal static ContextMenu FromState(string[] texts)
		{
			ContextMenu menu = new ContextMenu();
			foreach (string text in texts)
			{
				menu.Items.Add(new ContextMenuItem(text));
			}
			return menu;
		}
	}
}
