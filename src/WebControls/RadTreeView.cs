using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Telerik.RadTreeviewUtils;
using Telerik.RadTreeViewUtils;

[assembly: WebResource("RadTreeView.js", "text/javascript")]

namespace Telerik.WebControls
{
	/// <summary>
	/// Tree-view server control. Its nodes are child controls, kept in its state across postbacks,
	/// built in code, in markup, from XML or by data binding.
	/// </summary>
	[ParseChildren(true), PersistChildren(false), DefaultEvent("NodeClick")]
	[Designer(typeof(Telerik.WebControls.Design.RadTreeViewDesigner))]
	[ToolboxData("<{0}:RadTreeView runat=\"server\"></{0}:RadTreeView>")]
	public class RadTreeView : RadSkinnableControl, INamingContainer, IRadTreeNodeContainer, IPostBackEventHandler
	{
		public delegate void RadTreeViewEventHandler(object o, RadTreeNodeEventArgs e);

		#region Private fields

		internal const string NodeClickCommand = "NodeClick#";
		private const string DefaultSkinsPath = "~/RadControls/TreeView/Skins";
		private const string StyleSheetName = "Styles.css";

		/// <summary>
		/// Attributes that HTML itself defines; CustomAttributes leaves them out.
		/// </summary>
		private static readonly string[] StandardAttributes = new string[] {
			"accesskey", "class", "dir", "id", "lang", "name", "style", "tabindex", "title",
			"onclick", "ondblclick", "onmousedown", "onmouseup", "onmouseover", "onmousemove",
			"onmouseout", "onkeypress", "onkeydown", "onkeyup", "onfocus", "onblur" };

		private RadTreeNodeCollection _nodes;
		private RadTreeNodeBindingCollection _dataBindings;
		private ArrayList _contextMenus = new ArrayList();
		private ITemplate _nodeTemplate;

		/// <summary>
		/// Url of the current site-map node, whose bound node is selected and shown expanded.
		/// </summary>
		internal string currentSiteMapUrl;

		#endregion

		public RadTreeView()
		{
			_nodes = new RadTreeNodeCollection(this);
			_nodes.SetUpNodes(this);
		}

		#region Events

		public event RadTreeViewEventHandler NodeClick;
		public event RadTreeViewEventHandler NodeBound;
		public event RadTreeViewEventHandler NodeCreated;

		protected virtual void OnNodeClick(RadTreeNodeEventArgs e)
		{
			if (NodeClick != null)
			{
				NodeClick(this, e);
			}
		}

		protected virtual void OnNodeBound(RadTreeNodeEventArgs e)
		{
			if (NodeBound != null)
			{
				NodeBound(this, e);
			}
		}

		protected virtual void OnNodeCreated(RadTreeNodeEventArgs e)
		{
			if (NodeCreated != null)
			{
				NodeCreated(this, e);
			}
		}

		#endregion

		#region Properties

		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public RadTreeNodeCollection Nodes
		{
			get { return _nodes; }
		}

		IRadTreeNodeContainer IRadTreeNodeContainer.Owner
		{
			get { return null; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Category(PropertyCategory.Data)]
		public RadTreeNodeBindingCollection DataBindings
		{
			get
			{
				if (_dataBindings == null)
				{
					_dataBindings = new RadTreeNodeBindingCollection(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_dataBindings).TrackViewState();
					}
				}
				return _dataBindings;
			}
		}

		/// <summary>
		/// The template of every node that has none of its own.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadTreeNode)), Browsable(false), DefaultValue(null)]
		public ITemplate NodeTemplate
		{
			get { return _nodeTemplate; }
			set { _nodeTemplate = value; }
		}

		[Browsable(false)]
		public ArrayList ContextMenus
		{
			get { return _contextMenus; }
		}

		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataTextField
		{
			get { return GetString("DataTextField"); }
			set { ViewState["DataTextField"] = value; }
		}

		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataTextFormatString
		{
			get { return GetString("DataTextFormatString"); }
			set { ViewState["DataTextFormatString"] = value; }
		}

		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataValueField
		{
			get { return GetString("DataValueField"); }
			set { ViewState["DataValueField"] = value; }
		}

		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataNavigateUrlField
		{
			get { return GetString("DataNavigateUrlField"); }
			set { ViewState["DataNavigateUrlField"] = value; }
		}

		/// <summary>
		/// The key column of a self-referencing table.
		/// </summary>
		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataFieldID
		{
			get { return GetString("DataFieldID"); }
			set { ViewState["DataFieldID"] = value; }
		}

		/// <summary>
		/// The column of a self-referencing table that holds the parent row's key.
		/// </summary>
		[Category(PropertyCategory.Data), DefaultValue("")]
		public string DataFieldParentID
		{
			get { return GetString("DataFieldParentID"); }
			set { ViewState["DataFieldParentID"] = value; }
		}

		/// <summary>
		/// When true, data binding adds its nodes after the existing ones instead of replacing them.
		/// </summary>
		[Category(PropertyCategory.Data), DefaultValue(false)]
		public bool AppendDataBoundNodes
		{
			get
			{
				object value = ViewState["AppendDataBoundNodes"];
				return (value == null) ? false : (bool)value;
			}
			set { ViewState["AppendDataBoundNodes"] = value; }
		}

		/// <summary>
		/// Name of the client function called before a node is checked.
		/// </summary>
		[Category(PropertyCategory.ClientSideEvents), DefaultValue("")]
		public string BeforeClientCheck
		{
			get { return GetString("BeforeClientCheck"); }
			set { ViewState["BeforeClientCheck"] = value; }
		}

		/// <summary>
		/// An XML file, in the form GetXml writes, that the nodes are loaded from.
		/// </summary>
		[Category(PropertyCategory.Behavior), DefaultValue(""), UrlProperty]
		public string ContentFile
		{
			get { return GetString("ContentFile"); }
			set { ViewState["ContentFile"] = value; }
		}

		/// <summary>
		/// The folder of the skins; each skin is a sub-folder with its stylesheet and line images.
		/// </summary>
		[Category(PropertyCategory.Appearance), DefaultValue(DefaultSkinsPath)]
		public string SkinsPath
		{
			get
			{
				object value = ViewState["SkinsPath"];
				return (value == null) ? DefaultSkinsPath : (string)value;
			}
			set { ViewState["SkinsPath"] = value; }
		}

		/// <summary>
		/// True when the skin was chosen from the designer's auto formats.
		/// </summary>
		[Browsable(false), DefaultValue(false)]
		public bool AutoFormat
		{
			get
			{
				object value = ViewState["AutoFormat"];
				return (value == null) ? false : (bool)value;
			}
			set { ViewState["AutoFormat"] = value; }
		}

		/// <summary>
		/// The Attributes without the standard HTML attributes.
		/// </summary>
		[Browsable(false)]
		public Hashtable CustomAttributes
		{
			get { return FilterCustomAttributes(Attributes); }
		}

		private string GetString(string key)
		{
			object value = ViewState[key];
			return (value == null) ? string.Empty : (string)value;
		}

		/// <summary>
		/// Writes the link to the current skin's stylesheet.
		/// </summary>
		public void RenderDesignTimeStyleSheet(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Rel, "stylesheet");
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.AddAttribute(HtmlTextWriterAttribute.Href, GetImageUrl(StyleSheetName));
			writer.RenderBeginTag(HtmlTextWriterTag.Link);
			writer.RenderEndTag();
		}

		/// <summary>
		/// The url of an image of the current skin.
		/// </summary>
		internal string GetImageUrl(string name)
		{
			return ResolveApplicationUrl(SkinsPath + "/" + Skin + "/" + name);
		}

		/// <summary>
		/// An application url ("~/...") made absolute while a request runs; any other url as it is.
		/// </summary>
		internal static string ResolveApplicationUrl(string url)
		{
			if (HttpContext.Current != null && VirtualPathUtility.IsAppRelative(url))
			{
				return VirtualPathUtility.ToAbsolute(url);
			}
			return url;
		}

		#endregion

		#region Nodes

		/// <summary>
		/// Joins a node to the tree: its owner and Controls, the tree view, the node's own or the
		/// tree's template (with DataItem set while binding), then NodeBound or NodeCreated.
		/// </summary>
		internal void SetUpTreeViewNode(IRadTreeNodeContainer owner, RadTreeNode node, object dataItem, bool dataBound)
		{
			node.Owner = owner;
			Control container = (Control)owner;
			if (((Control)node).Parent != container)
			{
				container.Controls.AddAt(node.Index, node);
			}
			node.SetTreeView(this);
			if (dataBound)
			{
				node.DataItem = dataItem;
			}

			ITemplate template = (node.NodeTemplate != null) ? node.NodeTemplate : NodeTemplate;
			if (template != null)
			{
				template.InstantiateIn(node);
				node.DataBind();
			}

			if (dataBound)
			{
				OnNodeBound(new RadTreeNodeEventArgs(node));
			}
			else
			{
				OnNodeCreated(new RadTreeNodeEventArgs(node));
			}
		}

		/// <summary>
		/// Every node of the tree, each parent before its children.
		/// </summary>
		public ArrayList GetAllNodes()
		{
			ArrayList allNodes = new ArrayList();
			AddAllNodes(allNodes, Nodes);
			return allNodes;
		}

		private static void AddAllNodes(ArrayList allNodes, RadTreeNodeCollection nodes)
		{
			foreach (RadTreeNode node in nodes)
			{
				allNodes.Add(node);
				AddAllNodes(allNodes, node.Nodes);
			}
		}

		public RadTreeNode FindNodeByText(string text)
		{
			foreach (RadTreeNode node in GetAllNodes())
			{
				if (node.Text == text)
				{
					return node;
				}
			}
			return null;
		}

		public RadTreeNode FindNodeByValue(string value)
		{
			foreach (RadTreeNode node in GetAllNodes())
			{
				if (node.Value == value)
				{
					return node;
				}
			}
			return null;
		}

		public RadTreeNode FindNodeByUrl(string url)
		{
			foreach (RadTreeNode node in GetAllNodes())
			{
				if (node.ResolveUrl(node.NavigateUrl) == url)
				{
					return node;
				}
			}
			return null;
		}

		internal static Hashtable FilterCustomAttributes(System.Web.UI.AttributeCollection attributes)
		{
			Hashtable custom = new Hashtable();
			foreach (string key in attributes.Keys)
			{
				if (Array.IndexOf(StandardAttributes, key.ToLower(CultureInfo.InvariantCulture)) < 0)
				{
					custom[key] = attributes[key];
				}
			}
			return custom;
		}

		#endregion

		#region XML

		/// <summary>
		/// Adds the nodes of an XML string such as
		/// &lt;Tree&gt;&lt;Node Text="a" /&gt;&lt;/Tree&gt;. An attribute that names a node
		/// property sets it; any other goes to the node's Attributes.
		/// </summary>
		public void LoadXmlString(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			LoadXmlNodes(Nodes, document.DocumentElement);
		}

		private static void LoadXmlNodes(RadTreeNodeCollection nodes, XmlElement parentElement)
		{
			foreach (XmlNode child in parentElement.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element == null)
				{
					continue;
				}
				RadTreeNode node = new RadTreeNode();
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(node);
				foreach (XmlAttribute attribute in element.Attributes)
				{
					PropertyDescriptor property = properties.Find(attribute.Name, false);
					if (property != null && !property.IsReadOnly && property.Converter.CanConvertFrom(typeof(string)))
					{
						property.SetValue(node, property.Converter.ConvertFromInvariantString(attribute.Value));
					}
					else
					{
						node.Attributes[attribute.Name] = attribute.Value;
					}
				}
				nodes.Add(node);
				LoadXmlNodes(node.Nodes, element);
			}
		}

		/// <summary>
		/// The nodes as XML that LoadXmlString reads back: the properties that are set, then the
		/// node's Attributes.
		/// </summary>
		public string GetXml()
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateElement("Tree"));
			AppendXmlNodes(document.DocumentElement, Nodes);
			return document.OuterXml;
		}

		private static readonly string[] XmlProperties = new string[] {
			"Text", "Value", "NavigateUrl", "Target", "ToolTip", "ImageUrl", "ImageExpandedUrl",
			"CssClass", "Enabled", "Expanded", "ExpandMode" };

		private static void AppendXmlNodes(XmlElement parentElement, RadTreeNodeCollection nodes)
		{
			foreach (RadTreeNode node in nodes)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement("Node");
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(node);
				foreach (string name in XmlProperties)
				{
					PropertyDescriptor property = properties[name];
					if (property.ShouldSerializeValue(node))
					{
						element.SetAttribute(name, property.Converter.ConvertToInvariantString(property.GetValue(node)));
					}
				}
				foreach (string key in node.Attributes.Keys)
				{
					element.SetAttribute(key, node.Attributes[key]);
				}
				parentElement.AppendChild(element);
				AppendXmlNodes(element, node.Nodes);
			}
		}

		/// <summary>
		/// The physical path of an application path: through the designer host's web application
		/// at design time, through the request at run time.
		/// </summary>
		public string ResolvePhysicalLocation(string path)
		{
			if (Site != null && Site.DesignMode)
			{
				IWebApplication application = (IWebApplication)Site.GetService(typeof(IWebApplication));
				if (application != null)
				{
					IProjectItem item = application.GetProjectItemFromUrl(path);
					if (item != null)
					{
						return item.PhysicalPath;
					}
				}
			}
			return HttpContext.Current.Request.MapPath(path);
		}

		#endregion

		#region Data binding

		protected override void ValidateDataSource(object dataSource)
		{
			if (dataSource is IHierarchicalDataSource || dataSource is IHierarchicalEnumerable)
			{
				return;
			}
			base.ValidateDataSource(dataSource);
		}

		/// <summary>
		/// A hierarchical source goes to DataBoundControl as a RadControlDataSource, whose flat view
		/// is empty; PerformDataBinding reads the hierarchy itself.
		/// </summary>
		protected override IDataSource GetDataSource()
		{
			IHierarchicalDataSource hierarchicalSource = GetBindingSource() as IHierarchicalDataSource;
			if (hierarchicalSource != null)
			{
				return new RadControlDataSource(hierarchicalSource);
			}
			return base.GetDataSource();
		}

		/// <summary>
		/// DataSource, or the control that DataSourceID names.
		/// </summary>
		private object GetBindingSource()
		{
			if (!IsBoundUsingDataSourceID)
			{
				return DataSource;
			}
			for (Control container = NamingContainer; container != null; container = container.NamingContainer)
			{
				Control dataSourceControl = container.FindControl(DataSourceID);
				if (dataSourceControl != null)
				{
					return dataSourceControl;
				}
			}
			return null;
		}

		protected override void PerformDataBinding(IEnumerable data)
		{
			base.PerformDataBinding(data);
			object source = GetBindingSource();
			if (source == null)
			{
				return;
			}
			if (!AppendDataBoundNodes)
			{
				Nodes.Clear();
			}

			RadTreeViewDataBinder binder = new RadTreeViewDataBinder(this);
			IHierarchicalDataSource hierarchicalSource = source as IHierarchicalDataSource;
			if (hierarchicalSource != null)
			{
				SiteMapDataSource siteMapSource = source as SiteMapDataSource;
				if (siteMapSource != null && siteMapSource.Provider.CurrentNode != null)
				{
					currentSiteMapUrl = siteMapSource.Provider.CurrentNode.Url;
				}
				binder.BindToIHierarchicalEnumerable(Nodes, hierarchicalSource.GetHierarchicalView(string.Empty).Select(), 0);
				return;
			}

			if (IsBoundUsingDataSourceID)
			{
				source = data;
			}
			DataView view = source as DataView;
			if (source is IHierarchicalEnumerable)
			{
				binder.BindToIHierarchicalEnumerable(Nodes, (IHierarchicalEnumerable)source, 0);
			}
			else if (DataFieldID.Length > 0 && DataFieldParentID.Length > 0 && (view != null || source is IListSource))
			{
				binder.BindToIListSource((view != null) ? binder.ConvertDataViewToDataTable(view) : (IListSource)source);
			}
			else
			{
				binder.BindToIEnumerable(binder.ConvertToIEnumerable(source, DataMember));
			}
		}

		#endregion

		#region Life cycle

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (ContentFile.Length > 0)
			{
				LoadXmlString(File.ReadAllText(ResolvePhysicalLocation(ContentFile)));
			}
			// Nodes written in markup are listed by the parser without being joined.
			Nodes.SetUpNodes(this);
		}

		/// <summary>
		/// Registers the client script and links the skin's stylesheet in the page's head, once
		/// for each stylesheet.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page.ClientScript.RegisterClientScriptResource(typeof(RadTreeView), "RadTreeView.js");
			string styleSheetUrl = GetImageUrl(StyleSheetName);
			if (Page.Header != null && Page.Items[styleSheetUrl] == null)
			{
				HtmlLink link = new HtmlLink();
				link.Href = styleSheetUrl;
				link.Attributes["rel"] = "stylesheet";
				link.Attributes["type"] = "text/css";
				Page.Header.Controls.Add(link);
				Page.Items[styleSheetUrl] = link;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write(new RadTreeViewRenderer(this).RenderAllHtml());
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == null || !eventArgument.StartsWith(NodeClickCommand))
			{
				return;
			}
			string clientId = eventArgument.Substring(NodeClickCommand.Length);
			foreach (RadTreeNode node in GetAllNodes())
			{
				if (node.ClientID == clientId)
				{
					OnNodeClick(new RadTreeNodeEventArgs(node));
					return;
				}
			}
		}

		#endregion

		#region View state

		protected override object SaveViewState()
		{
			object[] state = new object[4];
			state[0] = base.SaveViewState();
			state[1] = ((IStateManager)Nodes).SaveViewState();
			state[2] = (_dataBindings != null) ? ((IStateManager)_dataBindings).SaveViewState() : null;
			if (_contextMenus.Count > 0)
			{
				object[] menus = new object[_contextMenus.Count];
				for (int i = 0; i < menus.Length; i++)
				{
					menus[i] = ((RadTreeViewContextMenu.ContextMenu)_contextMenus[i]).SaveState();
				}
				state[3] = menus;
			}
			foreach (object part in state)
			{
				if (part != null)
				{
					return state;
				}
			}
			return null;
		}

		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state[0]);
			((IStateManager)Nodes).LoadViewState(state[1]);
			if (state[2] != null)
			{
				((IStateManager)DataBindings).LoadViewState(state[2]);
			}
			if (state[3] != null)
			{
				_contextMenus.Clear();
				foreach (string[] texts in (object[])state[3])
				{
					_contextMenus.Add(RadTreeViewContextMenu.ContextMenu.FromState(texts));
				}
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			((IStateManager)Nodes).TrackViewState();
			if (_dataBindings != null)
			{
				// Bindings added before tracking began are saved too.
				((IStateManager)_dataBindings).TrackViewState();
				_dataBindings.SetDirty();
			}
		}

		#endregion
	}
}
