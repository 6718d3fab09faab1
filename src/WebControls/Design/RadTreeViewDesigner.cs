/*
 * Provides design-surface support for a RadTreeView: preview rendering, node template editing,
 * property-grid overrides, skin-based auto formats and the dialogs reached from the action list.
 * Initialize must run first, because it stores the component in _treeView, which later calls read.
 * The preview runs DataBind, which binds only when a data source is set, and then
 * GetDesignTimeHtml, which rebuilds the preview control's node controls and renders them. Node and
 * binding edits run inside designer transactions with change notifications.
 * RadTreeViewTypeDescriptorContext sends editor dialog requests back to this designer's
 * IWindowsFormsEditorService implementation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Windows.Forms;
using Telerik.WebControls.Design;


using System.Web.UI.WebControls;
using System.Collections.Generic;
namespace Telerik.WebControls.Design
{
	public class RadTreeViewDesigner : System.Web.UI.Design.WebControls.DataBoundControlDesigner, System.Windows.Forms.Design.IWindowsFormsEditorService
	{
		DesignerAutoFormatCollection _autoFormats;
		RadTreeView _treeView;

		public override void Initialize(IComponent component) 
		{
			base.Initialize(component);
			this._treeView = (RadTreeView)this.Component;
			// Turns on template editing so the groups built in TemplateGroups can be opened on the
			// design surface.
			this.SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}


		/// <summary>
		/// Gives each binding the current data source schema, so field pickers on the bindings can
		/// list columns; nothing happens while DesignerView is null.
		/// </summary>
		void UpdateBindingsDataSourceSchema()
		{
			if (this.DesignerView != null)
			{
				foreach (IDataSourceViewSchemaAccessor accessor in this._treeView.DataBindings)
				{
					accessor.DataSourceViewSchema = this.DesignerView.Schema;
				}
			}
		}

		protected override void DataBind(BaseDataBoundControl dataBoundControl)
		{
			this.UpdateBindingsDataSourceSchema();
			RadTreeView treeView = (RadTreeView)dataBoundControl;
			// With neither DataSourceID nor DataSource set, base binding is skipped, so the
			// preview keeps the declared nodes instead of sample data.
			if (((treeView.DataSourceID != null) && (treeView.DataSourceID.Length > 0)) || (treeView.DataSource != null))
			{
				base.DataBind(treeView);
			}
		}
		#region template editing
		TemplateGroupCollection _templateGroups;

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection groups = base.TemplateGroups;
				// The groups are built once and cached, so only the nodes that exist on first
				// access get a per-node template entry. Later-added nodes do not appear until a
				// new designer instance is made.
				if (this._templateGroups == null)
				{
					this._templateGroups = new TemplateGroupCollection();
					TemplateGroup treeGroup = new TemplateGroup("RadTreeView Node Template");
					TemplateDefinition treeTemplate = new TemplateDefinition(this, "Node Template", this.Component, "NodeTemplate");
					treeTemplate.SupportsDataBinding = true;
					treeGroup.AddTemplateDefinition(treeTemplate);
					this._templateGroups.Add(treeGroup);
					TemplateGroup nodeGroup = new TemplateGroup("Node Templates");
					foreach (RadTreeNode node in this._treeView.GetAllNodes())
					{
						TemplateDefinition nodeTemplate = new TemplateDefinition(this, node.Text, node, "NodeTemplate");
						nodeTemplate.SupportsDataBinding = true;
						nodeGroup.AddTemplateDefinition(nodeTemplate);
					}
					this._templateGroups.Add(nodeGroup);
				}
				// The base collection is fetched on every call, and the cached groups are appended
				// to it each time.
				groups.AddRange(this._templateGroups);
				return groups;
			}
		}


		#endregion


		/// <summary>
		/// Swaps the component's descriptor for one on this designer with extra attributes, so the
		/// designer's same-named property below is what the grid edits. The named property must
		/// already be in the dictionary, or descriptor is null and the call throws.
		/// </summary>
		void CreateProperty(string propertyName, IDictionary properties, Attribute[] attributes)
		{
			PropertyDescriptor descriptor = (PropertyDescriptor)properties[propertyName];
			properties[descriptor.Name] =
				TypeDescriptor.CreateProperty(this.GetType(), descriptor, attributes);
		}

		protected override void PreFilterProperties(IDictionary properties) 
		{
			base.PreFilterProperties(properties);

			// Each data field property is replaced by the designer's pass-through property of the
			// same name, with a DataFieldConverter attached for field names. Nodes gets the tree
			// node collection editor instead.
			Attribute[] fieldAttributes = new Attribute[1];
			fieldAttributes[0] = new TypeConverterAttribute(typeof(DataFieldConverter));
			this.CreateProperty("DataTextField", properties, fieldAttributes);
			this.CreateProperty("DataValueField", properties, fieldAttributes);
			this.CreateProperty("DataNavigateUrlField", properties, fieldAttributes);
			this.CreateProperty("DataFieldID", properties, fieldAttributes);
			this.CreateProperty("DataFieldParentID", properties, fieldAttributes);
			this.CreateProperty("Nodes", properties,
				new Attribute[] { new EditorAttribute(typeof(TreeNodeCollectionEditor).FullName, typeof(UITypeEditor).FullName) });

		}

		/// <summary>
		/// Read-only, because the property grid edits the collection in place through the editor
		/// attached in PreFilterProperties.
		/// </summary>
		public RadTreeNodeCollection Nodes
		{
			get
			{
				return this._treeView.Nodes;
			}
		}

		public string DataNavigateUrlField
		{
			get
			{
				return this._treeView.DataNavigateUrlField;
			}
			set
			{
				this._treeView.DataNavigateUrlField = value;
			}
		}

		public string DataFieldParentID
		{
			get
			{
				return this._treeView.DataFieldParentID;
			}
			set
			{
				this._treeView.DataFieldParentID = value;
			}
		}

		public string DataFieldID
		{
			get
			{
				return this._treeView.DataFieldID;
			}
			set
			{
				this._treeView.DataFieldID = value;
			}
		}

		public string DataTextField
		{
			get
			{
				return this._treeView.DataTextField;
			}
			set
			{
				this._treeView.DataTextField = value;
			}
		}

		public string DataValueField
		{
			get
			{
				return this._treeView.DataValueField;
			}
			set
			{
				this._treeView.DataValueField = value;
			}
		}
		/// <summary>
		/// Uses the default view (empty name) of a hierarchical data source designer when one is
		/// attached. Any other designer, or none, falls back to the base flat design-time data.
		/// </summary>
		protected override IEnumerable GetDesignTimeDataSource()
		{
			System.Web.UI.Design.DesignerHierarchicalDataSourceView view = null;
			if (this.DataSourceDesigner != null && (this.DataSourceDesigner is System.Web.UI.Design.HierarchicalDataSourceDesigner))
			{
				System.Web.UI.Design.HierarchicalDataSourceDesigner dsDesigner = (this.DataSourceDesigner as System.Web.UI.Design.HierarchicalDataSourceDesigner);
				view = dsDesigner.GetView(string.Empty);
			}

			if (view != null)
			{
				bool actualData;
				return view.GetDesignTimeData(out actualData);
			}
			return base.GetDesignTimeDataSource();
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Right-click and select Build RadTreeView...");
		}

		/// <summary>
		/// Starts from the placeholder HTML so that an empty tree shows the build hint. Any
		/// exception during rendering is turned into the designer's error HTML rather than being
		/// thrown to the host.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			RadTreeView previewTree = (RadTreeView)this.ViewControl;
			string html = this.GetEmptyDesignTimeHtml();

			try
			{
				UpdateTreeView();

				RadTreeViewRenderer renderer = new RadTreeViewRenderer(previewTree);

				html = renderer.RenderAllHtml();

				StringWriter styleWriter = new StringWriter();
				HtmlTextWriter htmlStyleWriter = new HtmlTextWriter(styleWriter);
				previewTree.RenderDesignTimeStyleSheet(htmlStyleWriter);

				// Removes the last six characters, taken to be the closing "</div>", and adds the
				// stylesheet before closing the element again. The styles therefore end up inside
				// the rendered wrapper.
				html = html.Substring(0, html.Length - 6) + styleWriter.ToString() + "</div>";

				// Rendering still runs for an empty tree, but its output is replaced by the
				// placeholder.
				if (previewTree.Nodes.Count == 0) {
					html = this.GetEmptyDesignTimeHtml();
				}


			}
			catch (Exception ex)
			{
				html = this.GetErrorDesignTimeHtml(ex);
			}
			return html;
		}


		protected override void OnSchemaRefreshed()
		{
			// Redraws before the base handler runs, so the preview reflects the new schema.
			this.UpdateDesignTimeHtml();
			base.OnSchemaRefreshed();
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actions = new DesignerActionListCollection();
				actions.AddRange(base.ActionLists);
				actions.Add(new RadTreeViewActionList(this));
				return actions;
			}
		}

		/// <summary>
		/// Each folder under the skins path gives one format. If a folder has subfolders, there is
		/// one format per subfolder, named "folder/sub". For example, A with no subfolders gives
		/// "A", and B with subfolders C and D gives "B/C" and "B/D". The list is cached after the
		/// first successful scan, so skin folders added later are not seen.
		/// </summary>
		public override DesignerAutoFormatCollection AutoFormats
		{
			get
			{
				if (_autoFormats == null)
				{
					string skinsLocation = _treeView.ResolvePhysicalLocation(_treeView.SkinsPath);
					skinsLocation = skinsLocation.TrimEnd('/');
					if (Directory.Exists(skinsLocation))
					{
						_autoFormats = new DesignerAutoFormatCollection();
						foreach (string skinDir in Directory.GetDirectories(skinsLocation))
						{
							if (Directory.GetDirectories(skinDir).Length > 0)
							{
								foreach (string subskinDir in Directory.GetDirectories(skinDir))
								{
									_autoFormats.Add(new TreeViewAutoFormat(Path.GetFileName(skinDir) + "/" + Path.GetFileName(subskinDir)));
								}
							}
							else
							{
								_autoFormats.Add(new TreeViewAutoFormat(Path.GetFileName(skinDir)));
							}
						}
					}
					else
					{
						// Nothing is cached here, so a missing skins folder is checked again on
						// every call.
						return base.AutoFormats;
					}
				}
				return _autoFormats;
			}
		}

		#region Inside developer methods

		internal void BuildTreeView()
		{
			ComponentEditor editor = new RadTreeViewComponentEditor(this.Component);
			editor.EditComponent(this.Component);
		}

		internal void EditBindings()
		{
			// New binding items created by this editor get the schema of the current designer
			// view.
			CollectionEditor editor = new TreeNodeBindingCollectionEditor(this.DesignerView);
			RadTreeViewTypeDescriptorContext context = new RadTreeViewTypeDescriptorContext(this.Component, this);
			IDesignerHost designerHost = (IDesignerHost)context.GetService(typeof(IDesignerHost));
			DesignerTransaction transaction = designerHost.CreateTransaction("TreeNodeBindingCollectionEditor");
			try
			{
				IComponentChangeService componentChangeSvc = (IComponentChangeService)
					context.GetService(typeof(IComponentChangeService));
				// The finally block raises the changed notification even when the editor throws.
				// The outer catch then cancels the transaction and swallows the exception.
				componentChangeSvc.OnComponentChanging(context.Instance, null);
				try
				{
					editor.EditValue(context, context, this._treeView.DataBindings);
				}
				finally
				{
					componentChangeSvc.OnComponentChanged(context.Instance, null, null, null);
				}
				transaction.Commit();
			}
			catch (Exception)
			{
				transaction.Cancel();
			}
		}


		/// <summary>
		/// Returns true only when the node editor dialog ends with OK. A checkout that the user
		/// cancels returns false, and any other checkout failure is rethrown. Leaving the using
		/// block without Commit disposes the transaction, which cancels it.
		/// </summary>
		internal bool InvokeItemsCollectionEditor()
		{
			IDesignerHost host = (IDesignerHost)this.Component.Site.GetService(typeof(IDesignerHost));

			using (DesignerTransaction tx = host.CreateTransaction("NodesCollectionEditor"))
			{
				IComponentChangeService componentChangeSvc = (IComponentChangeService)this.Component.Site.GetService(typeof(IComponentChangeService));

				if (componentChangeSvc != null)
				{
					try
					{
						componentChangeSvc.OnComponentChanging(this.Component, null);
					}
					catch (CheckoutException cex)
					{
						if (cex != CheckoutException.Canceled)
						{
							throw cex;
						}
						else
						{
							return false;
						}
					}
				}

				// A declined or refused edit cancels the transaction, so no changed notification
				// follows the changing one.
				if (!EditMenuItems())
				{
					tx.Cancel();
					return false;
				}

				if (componentChangeSvc != null)
				{
					componentChangeSvc.OnComponentChanged(this.Component, null, null, null);
				}
				tx.Commit();

				return true;
			}
		}

		private bool EditMenuItems()
		{
			RadTreeViewEditorForm editor = new RadTreeViewEditorForm(this._treeView);
			// A tree with a ContentFile makes the form refuse and close itself when it is made.
			if (editor.IsDisposed)
			{
				return false;
			}

			using (editor)
			{
				return editor.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>
		/// Clears and rebuilds the child controls of every preview node before rendering, so a
		/// render uses the current node setup.
		/// </summary>
		private void UpdateTreeView()
		{
			this.ViewControl.Controls.Clear();
			this.UpdateRecursively((RadTreeView)this.ViewControl);

		}

		/// <summary>
		/// Depth-first over the container's nodes, calling SetUpTreeViewNode on each child before
		/// descending into its own nodes.
		/// </summary>
		private void UpdateRecursively(IRadTreeNodeContainer container)
		{
			foreach (RadTreeNode child in container.Nodes)
			{
				child.Controls.Clear();
				((RadTreeView)this.ViewControl).SetUpTreeViewNode(container, child, null, false);

				if (child.Nodes.Count > 0)
				{
					UpdateRecursively(child);
				}
			}
		}
		#endregion


		#region IWindowsFormsEditorService Members

		/// <summary>
		/// Drop-down editing is not supported; this member and DropDownControl do nothing.
		/// </summary>
		void System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown()
		{
		}

		void System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
		}

		/// <summary>
		/// Shows the dialog through the host's IUIService, found through the component's site.
		/// </summary>
		DialogResult System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog(System.Windows.Forms.Form dialog)
		{
			System.Windows.Forms.Design.IUIService uiService = (System.Windows.Forms.Design.IUIService)this.Component.Site.GetService(typeof(System.Windows.Forms.Design.IUIService));
			return uiService.ShowDialog(dialog);
		}

		#endregion
	}


	/// <summary>
	/// Gives the binding collection editor a context in which Instance is the tree and
	/// PropertyDescriptor is its DataBindings property. Editor dialog service requests resolve to
	/// the designer.
	/// </summary>
	class RadTreeViewTypeDescriptorContext : System.ComponentModel.ITypeDescriptorContext, System.IServiceProvider
	{
		private IComponent _instance;
		private RadTreeViewDesigner _designer;
		public RadTreeViewTypeDescriptorContext(IComponent instance, RadTreeViewDesigner designer)
		{
			this._instance = instance;
			this._designer = designer;
		}

		/// <summary>
		/// This member and OnComponentChanging do nothing; EditBindings raises the real change
		/// notifications itself.
		/// </summary>
		public void OnComponentChanged()
		{
		}

		public IContainer Container
		{
			get
			{
				return this._instance.Site.Container;
			}
		}

		public bool OnComponentChanging()
		{
			return true;
		}

		public object Instance
		{
			get
			{
				return this._instance;
			}
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return TypeDescriptor.GetProperties(this._instance)["DataBindings"];
			}
		}

		/// <summary>
		/// Every other service request goes to the component's site.
		/// </summary>
		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
			{
				return this._designer;
			}
			return this._instance.Site.GetService(serviceType);
		}
	}


	class TreeNodeBindingCollectionEditor : CollectionEditor
	{
		DesignerDataSourceView _view = null;
		public TreeNodeBindingCollectionEditor(DesignerDataSourceView view) : base(typeof(RadTreeNodeBindingCollection))
		{
			_view = view;
		}

		/// <summary>
		/// Items added in the editor get the view schema immediately, so their field properties can
		/// offer column names. With no view, items are created without a schema.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			IDataSourceViewSchemaAccessor accessor = (IDataSourceViewSchemaAccessor)base.CreateInstance(itemType);

			if (_view != null)
			{
				accessor.DataSourceViewSchema = _view.Schema;
			}

			return accessor;
		}
	}

	class TreeViewAutoFormat : DesignerAutoFormat
	{
		public TreeViewAutoFormat(string name) : base(name)
		{
		}
		/// <summary>
		/// Sets Skin to the format name, which may be a "folder/sub" path from AutoFormats.
		/// </summary>
		public override void Apply(System.Web.UI.Control control)
		{
			RadTreeView target = (RadTreeView)control;
			target.Skin = this.Name;
			target.AutoFormat = true;
		}
	}
}
