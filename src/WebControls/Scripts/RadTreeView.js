// Client script of the tree view: expands and collapses nodes in the browser. The tree writes
// window["<tree client id>ImageData"], the urls of its images by index; a node's plus/minus image
// carries its index there (minus is always one before plus), its node image carries the indexes
// of its collapsed and expanded images.
function RadTreeView_Toggle(treeId, nodeId)
{
	var images = window[treeId + "ImageData"];
	var children = document.getElementById(nodeId + "_children");
	var expand = children.style.display == "none";
	children.style.display = expand ? "block" : "none";

	var toggle = document.getElementById(nodeId + "_toggle");
	var index = parseInt(toggle.getAttribute("imageindex"), 10) + (expand ? -1 : 1);
	toggle.setAttribute("imageindex", index);
	toggle.src = images[index];

	var image = document.getElementById(nodeId + "_image");
	if (image != null)
	{
		var imageIndex = parseInt(image.getAttribute(expand ? "expandedindex" : "collapsedindex"), 10);
		if (imageIndex >= 0)
		{
			image.src = images[imageIndex];
		}
	}
}
