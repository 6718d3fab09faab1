using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// A node of the RadTreeView. A node is a control: its child nodes and the controls of its
	/// template are its Controls, and its id "t&lt;index&gt;" makes client ids such as
	/// "RadTreeView1_t1_t0".
	/// </summary>
	[ParseChildren(true), PersistChildren(false), ToolboxItem(false)]
	public class RadTreeNode : WebControl, INamingContainer, IRadTreeNodeContainer, IStateManager, ICloneable
	{
		#region Private fields

		private RadTreeNodeCollection _nodes;
		private IRadTreeNodeContainer _owner;
		private RadTreeView _treeView;
		private ITemplate _nodeTemplate;
		private object _dataItem;
		private int _imageIndex = -1;
		private int _imageExpandedIndex = -1;

		#endregion

		#region Constructors

		public RadTreeNode()
		{
			_nodes = new RadTreeNodeCollection(this);
		}

		public RadTreeNode(string text) : this()
		{
			Text = text;
		}

		public RadTreeNode(string text, string value) : this(text)
		{
			Value = value;
		}

		public RadTreeNode(string text, string value, string navigateUrl) : this(text, value)
		{
			NavigateUrl = navigateUrl;
		}

		#endregion

		#region Properties

		[Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string Text
		{
			get { return GetString("Text"); }
			set { ViewState["Text"] = value; }
		}

		[Category("Behavior"), DefaultValue("")]
		public string Value
		{
			get { return GetString("Value"); }
			set { ViewState["Value"] = value; }
		}

		[Category("Behavior"), DefaultValue(""), UrlProperty]
		public string NavigateUrl
		{
			get { return GetString("NavigateUrl"); }
			set { ViewState["NavigateUrl"] = value; }
		}

		[Category("Behavior"), DefaultValue("")]
		public string Target
		{
			get { return GetString("Target"); }
			set { ViewState["Target"] = value; }
		}

		[Category("Appearance"), DefaultValue(""), UrlProperty]
		public string ImageUrl
		{
			get { return GetString("ImageUrl"); }
			set { ViewState["ImageUrl"] = value; }
		}

		/// <summary>
		/// The image shown instead of ImageUrl while the node is expanded.
		/// </summary>
		[Category("Appearance"), DefaultValue(""), UrlProperty]
		public string ImageExpandedUrl
		{
			get { return GetString("ImageExpandedUrl"); }
			set { ViewState["ImageExpandedUrl"] = value; }
		}

		[Category("Behavior"), DefaultValue(false)]
		public bool Expanded
		{
			get { return GetBool("Expanded", false); }
			set { ViewState["Expanded"] = value; }
		}

		[Category("Behavior"), DefaultValue(false)]
		public bool Selected
		{
			get { return GetBool("Selected", false); }
			set { ViewState["Selected"] = value; }
		}

		[Category("Behavior"), DefaultValue(ExpandMode.ClientSide)]
		public ExpandMode ExpandMode
		{
			get
			{
				object mode = ViewState["ExpandMode"];
				return (mode == null) ? ExpandMode.ClientSide : (ExpandMode)mode;
			}
			set { ViewState["ExpandMode"] = value; }
		}

		/// <summary>
		/// Also kept in the state bag, so a value set before the node is tracked is saved too.
		/// </summary>
		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				ViewState["Enabled"] = value;
			}
		}

		/// <summary>
		/// Also kept in the state bag, so a value set before the node is tracked is saved too.
		/// </summary>
		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;
				ViewState["Visible"] = value;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
		public RadTreeNodeCollection Nodes
		{
			get { return _nodes; }
		}

		/// <summary>
		/// The node's own template; when null, the tree's NodeTemplate is used.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(RadTreeNode)), Browsable(false), DefaultValue(null)]
		public ITemplate NodeTemplate
		{
			get { return _nodeTemplate; }
			set { _nodeTemplate = value; }
		}

		/// <summary>
		/// The data item the node was bound to; set only while the tree is data binding.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		/// <summary>
		/// The tree or node whose Nodes hold this node.
		/// </summary>
		[Browsable(false)]
		public IRadTreeNodeContainer Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// The parent node, or null for a root node.
		/// </summary>
		[Browsable(false)]
		public new RadTreeNode Parent
		{
			get { return _owner as RadTreeNode; }
		}

		[Browsable(false)]
		public RadTreeView TreeView
		{
			get { return _treeView; }
		}

		[Browsable(false)]
		public int Index
		{
			get { return (_owner == null) ? -1 : _owner.Nodes.IndexOf(this); }
		}

		[Browsable(false)]
		public int Level
		{
			get { return (Parent == null) ? 0 : Parent.Level + 1; }
		}

		[Browsable(false)]
		public string FullPath
		{
			get { return GetFullPath("/"); }
		}

		/// <summary>
		/// The node's Attributes without the standard HTML attributes.
		/// </summary>
		[Browsable(false)]
		public Hashtable CustomAttributes
		{
			get { return RadTreeView.FilterCustomAttributes(Attributes); }
		}

		/// <summary>
		/// Position of ImageUrl in the client image array, set by RadTreeViewImages.
		/// </summary>
		internal int ImageIndex
		{
			get { return _imageIndex; }
			set { _imageIndex = value; }
		}

		internal int ImageExpandedIndex
		{
			get { return _imageExpandedIndex; }
			set { _imageExpandedIndex = value; }
		}

		#endregion

		#region Methods

		public string GetFullPath(string separator)
		{
			return (Parent == null) ? Text : Parent.GetFullPath(separator) + separator + Text;
		}

		public bool IsAncestorOf(RadTreeNode node)
		{
			for (RadTreeNode parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (parent == this)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsDescendantOf(RadTreeNode node)
		{
			return node.IsAncestorOf(this);
		}

		/// <summary>
		/// Inserts node at this node's place among its siblings, before this node.
		/// </summary>
		public void InsertBefore(RadTreeNode node)
		{
			_owner.Nodes.Insert(Index, node);
		}

		public void InsertAfter(RadTreeNode node)
		{
			_owner.Nodes.Insert(Index + 1, node);
		}

		/// <summary>
		/// Expands every ancestor, so that this node shows.
		/// </summary>
		internal void ExpandParentNodes()
		{
			for (RadTreeNode parent = Parent; parent != null; parent = parent.Parent)
			{
				parent.Expanded = true;
			}
		}

		internal void SetID(string id)
		{
			ID = id;
		}

		internal void SetTreeView(RadTreeView treeView)
		{
			_treeView = treeView;
		}

		/// <summary>
		/// Marks the whole state dirty, so values set before tracking began are saved too.
		/// </summary>
		internal void SetDirty()
		{
			ViewState.SetDirty(true);
			if (ControlStyleCreated)
			{
				// Setting the style again while tracking marks its values as set.
				Style style = new Style();
				style.CopyFrom(ControlStyle);
				ControlStyle.CopyFrom(style);
			}
			foreach (string key in new ArrayList(Attributes.Keys))
			{
				Attributes[key] = Attributes[key];
			}
		}

		object ICloneable.Clone()
		{
			RadTreeNode clone = new RadTreeNode(Text, Value, NavigateUrl);
			clone.Target = Target;
			clone.ToolTip = ToolTip;
			clone.ImageUrl = ImageUrl;
			clone.ImageExpandedUrl = ImageExpandedUrl;
			clone.CssClass = CssClass;
			clone.Enabled = Enabled;
			clone.ExpandMode = ExpandMode;
			return clone;
		}

		private string GetString(string key)
		{
			object value = ViewState[key];
			return (value == null) ? string.Empty : (string)value;
		}

		private bool GetBool(string key, bool defaultValue)
		{
			object value = ViewState[key];
			return (value == null) ? defaultValue : (bool)value;
		}

		#endregion

		#region View state

		/// <summary>
		/// The node's own state and that of its child nodes, so a node rebuilt by its collection
		/// gets its children back too. Never null: a node with no property set is rebuilt as well.
		/// </summary>
		protected override object SaveViewState()
		{
			return new Pair(base.SaveViewState(), ((IStateManager)_nodes).SaveViewState());
		}

		protected override void LoadViewState(object savedState)
		{
			Pair state = savedState as Pair;
			if (state == null)
			{
				return;
			}
			base.LoadViewState(state.First);
			((IStateManager)_nodes).LoadViewState(state.Second);
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			((IStateManager)_nodes).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		#endregion
	}
}
