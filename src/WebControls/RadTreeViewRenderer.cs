using System.Collections;
using System.IO;
using System.Web.UI;

namespace Telerik.WebControls
{
	/// <summary>
	/// Writes the markup of a whole tree: an outer div with the tree's ClientID holding every node
	/// row (line images, node image, text or template) and its children, then the client image
	/// array and image cache. It needs no Page, so the designer uses it for its preview.
	/// </summary>
	internal class RadTreeViewRenderer
	{
		private RadTreeView _treeView;
		private RadTreeViewImages _images;

		public RadTreeViewRenderer(RadTreeView treeView)
		{
			_treeView = treeView;
		}

		/// <summary>
		/// The tree's markup, which always ends with the outer div's "&lt;/div&gt;".
		/// </summary>
		public string RenderAllHtml()
		{
			_images = new RadTreeViewImages(_treeView, _treeView.GetImageUrl(string.Empty), string.Empty);
			StringWriter text = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(text);

			writer.AddAttribute(HtmlTextWriterAttribute.Id, _treeView.ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, ("RadTreeView " + _treeView.CssClass).Trim());
			AddCustomAttributes(writer, _treeView.CustomAttributes);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			foreach (RadTreeNode node in _treeView.Nodes)
			{
				RenderNode(writer, node);
			}
			if (_treeView.Page != null)
			{
				writer.Write(_images.GetClientImageArray());
				writer.Write(_images.GetClientImageCache());
			}
			writer.RenderEndTag();
			return text.ToString();
		}

		private void RenderNode(HtmlTextWriter writer, RadTreeNode node)
		{
			if (!node.Visible)
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, node.ClientID);
			AddCustomAttributes(writer, node.CustomAttributes);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeNodeRow");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			RenderLines(writer, node);
			RenderNodeImage(writer, node);
			RenderText(writer, node);
			writer.RenderEndTag();

			if (node.Nodes.Count > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, node.ClientID + "_children");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, node.Expanded ? "block" : "none");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				foreach (RadTreeNode child in node.Nodes)
				{
					RenderNode(writer, child);
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// One image for each ancestor (a line down while the ancestor has a later sibling), then
		/// the node's own line, or its plus/minus image when it has children.
		/// </summary>
		private void RenderLines(HtmlTextWriter writer, RadTreeNode node)
		{
			ArrayList ancestors = new ArrayList();
			for (RadTreeNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				ancestors.Insert(0, parent);
			}
			foreach (RadTreeNode ancestor in ancestors)
			{
				RenderImage(writer, IsLast(ancestor) ? "WhiteSpace.gif" : "MiddleCrossLine.gif", null);
			}

			string position;
			switch (GetPosition(node))
			{
				case RadTreeNodePosition.Top:
					position = IsLast(node) ? "Single" : "Top";
					break;
				case RadTreeNodePosition.Bottom:
					position = "Bottom";
					break;
				default:
					position = "Middle";
					break;
			}
			if (node.Nodes.Count == 0)
			{
				RenderImage(writer, (position == "Single") ? "WhiteSpace.gif" : position + "Line.gif", null);
			}
			else
			{
				RenderImage(writer, position + (node.Expanded ? "Minus.gif" : "Plus.gif"), node);
			}
		}

		private static RadTreeNodePosition GetPosition(RadTreeNode node)
		{
			if (node.Parent == null && node.Index == 0)
			{
				return RadTreeNodePosition.Top;
			}
			return IsLast(node) ? RadTreeNodePosition.Bottom : RadTreeNodePosition.Middle;
		}

		private static bool IsLast(RadTreeNode node)
		{
			return node.Index == node.Owner.Nodes.Count - 1;
		}

		/// <summary>
		/// A line image; the plus/minus image of toggleNode also carries its index in the client
		/// image array (minus is always one before plus) and expands or collapses the node.
		/// </summary>
		private void RenderImage(HtmlTextWriter writer, string name, RadTreeNode toggleNode)
		{
			if (toggleNode != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, toggleNode.ClientID + "_toggle");
				writer.AddAttribute("imageindex", _images.ImageList.IndexOf(name).ToString());
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
					string.Format("RadTreeView_Toggle('{0}','{1}')", _treeView.ClientID, toggleNode.ClientID));
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeLine");
			writer.AddAttribute(HtmlTextWriterAttribute.Src, _treeView.GetImageUrl(name));
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		/// <summary>
		/// ImageUrl, or ImageExpandedUrl while expanded, by the indexes RadTreeViewImages gave.
		/// </summary>
		private void RenderNodeImage(HtmlTextWriter writer, RadTreeNode node)
		{
			int index = (node.Expanded && node.ImageExpandedIndex >= 0) ? node.ImageExpandedIndex : node.ImageIndex;
			if (index < 0)
			{
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, node.ClientID + "_image");
			writer.AddAttribute("collapsedindex", node.ImageIndex.ToString());
			writer.AddAttribute("expandedindex", node.ImageExpandedIndex.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "TreeNodeImage");
			writer.AddAttribute(HtmlTextWriterAttribute.Src, (string)_images.NodeImageList[index - _images.ImageList.Count]);
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}

		/// <summary>
		/// The node's template controls, or its text: a link when it has a NavigateUrl, otherwise a
		/// span that posts back NodeClick. A disabled node gets neither.
		/// </summary>
		private void RenderText(HtmlTextWriter writer, RadTreeNode node)
		{
			string cssClass = "TreeNode";
			if (!node.Enabled)
			{
				cssClass += " TreeNodeDisabled";
			}
			if (node.Selected)
			{
				cssClass += " TreeNodeSelect";
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Class, (cssClass + " " + node.CssClass).Trim());
			if (node.ToolTip.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title, node.ToolTip);
			}

			HtmlTextWriterTag tag = HtmlTextWriterTag.Span;
			if (node.Enabled && node.NavigateUrl.Length > 0)
			{
				tag = HtmlTextWriterTag.A;
				writer.AddAttribute(HtmlTextWriterAttribute.Href, RadTreeView.ResolveApplicationUrl(node.NavigateUrl));
				if (node.Target.Length > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Target, node.Target);
				}
			}
			else if (node.Enabled && _treeView.Page != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
					_treeView.Page.ClientScript.GetPostBackEventReference(_treeView, RadTreeView.NodeClickCommand + node.ClientID));
			}
			writer.RenderBeginTag(tag);

			bool templated = false;
			foreach (Control control in node.Controls)
			{
				if (!(control is RadTreeNode))
				{
					control.RenderControl(writer);
					templated = true;
				}
			}
			if (!templated)
			{
				writer.Write(node.Text);
			}
			writer.RenderEndTag();
		}

		private static void AddCustomAttributes(HtmlTextWriter writer, Hashtable attributes)
		{
			foreach (DictionaryEntry attribute in attributes)
			{
				writer.AddAttribute((string)attribute.Key, (string)attribute.Value);
			}
		}
	}
}
