/*
 * Builds one index space for tree images, with the fixed connector images first and then each
 * distinct node image URL, and stamps every node with the indices of its images. The constructor
 * fills both lists in that order, because the node indices depend on the fixed count. The combined
 * list is then emitted as a client script array or as hidden img tags.
 */
using System;
using System.Collections;
using System.Text;


namespace Telerik.WebControls
{
	internal class RadTreeViewImages
	{
		private RadTreeView tree;
		private string imagesBaseDir;
		private string controlBaseDir;
		/// <summary>
		/// Order fixes each fixed image's index in the emitted array; node image indices start
		/// after the last entry.
		/// </summary>
		internal ArrayList ImageList = new ArrayList();

		internal ArrayList NodeImageList = new ArrayList();

		public RadTreeViewImages(RadTreeView tree, string controlBaseDir, string imagesBaseDir)
		{
			this.imagesBaseDir = imagesBaseDir;
			this.controlBaseDir = controlBaseDir;
			this.tree = tree;

			PopulateImageList();
			PopulateNodeImageList();
		}

		private void PopulateImageList()
		{
			ImageList.Add("BottomLine.gif");
			ImageList.Add("BottomMinus.gif");
			ImageList.Add("BottomPlus.gif");
			ImageList.Add("MiddleCrossLine.gif");
			ImageList.Add("MiddleLine.gif");
			ImageList.Add("MiddleMinus.gif");
			ImageList.Add("MiddlePlus.gif");
			ImageList.Add("SingleMinus.gif");
			ImageList.Add("SinglePlus.gif");
			ImageList.Add("TopLine.gif");
			ImageList.Add("TopMinus.gif");
			ImageList.Add("TopPlus.gif");
			ImageList.Add("WhiteSpace.gif");
		}

		private void PopulateNodeImageList()
		{
			ArrayList allNodes  = tree.GetAllNodes();
			foreach (RadTreeNode tn in allNodes)
			{
				// An empty URL leaves the node's ImageIndex untouched here.
				if (tn.ImageUrl != String.Empty)
				{
					if (!NodeImageList.Contains(imagesBaseDir + tn.ImageUrl))
						NodeImageList.Add(imagesBaseDir + tn.ImageUrl);
					// Offset by the fixed count: with 13 fixed images, the first distinct URL gets
					// IndexOf 0 + 13 = 13, the next 14, and a repeated URL reuses its earlier
					// index.
					tn.ImageIndex = NodeImageList.IndexOf(imagesBaseDir + tn.ImageUrl) + ImageList.Count;
				}

				if (tn.ImageExpandedUrl != String.Empty)
				{
					if (!NodeImageList.Contains(imagesBaseDir + tn.ImageExpandedUrl))
						NodeImageList.Add(imagesBaseDir + tn.ImageExpandedUrl);
					tn.ImageExpandedIndex = NodeImageList.IndexOf(imagesBaseDir + tn.ImageExpandedUrl) + ImageList.Count;
				}
			}
		}

		/// <summary>
		/// Fixed images are resolved through tree.GetImageUrl, while node entries already carry
		/// imagesBaseDir, so array positions match the indices assigned above.
		/// </summary>
		internal void InitClientImageArray(StringBuilder sb)
		{
			sb.AppendFormat("window[\"{0}ImageData\"] = [", tree.ClientID);
			for (int i = 0; i < ImageList.Count; i++)
			{
				sb.AppendFormat("'{0}'", tree.GetImageUrl((string)ImageList[i]));

				if (i < ImageList.Count - 1)
					sb.Append(",");
			}

			// The leading comma is valid because the fixed list always has 13 entries before this
			// loop.
			foreach (string s in NodeImageList)
			{
				sb.Append(",");
				sb.AppendFormat("'{0}'", s);
			}
			sb.Append("];");
		}

		/// <summary>
		/// Emits the same images, in the same order, as img tags inside a hidden div.
		/// </summary>
		internal string GetClientImageCache()
		{
			StringBuilder imgSb = new StringBuilder();
			imgSb.Append("<div style='display:none'>");
				for (int i = 0; i < ImageList.Count; i++)
					imgSb.AppendFormat("<img src='{0}' alt='' />", tree.GetImageUrl((string)ImageList[i]));

				foreach (string s in NodeImageList)
					imgSb.AppendFormat("<img src='{0}' alt='' />", s);

			imgSb.Append("</div>");
			return imgSb.ToString();
		}

		internal string GetClientImageArray()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<script type=\"text/javascript\">");		
			InitClientImageArray(sb);
			sb.AppendFormat("</script>");
			return sb.ToString();
		}
	}
}
