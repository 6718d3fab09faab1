/*
 * Provides the design-time behavior of RadTreeView: a data-source entry for the property grid, a
 * preview of the tree, editing of the node template, and a verb that opens the node builder
 * dialog. The DataSource value is kept as a data binding in the designer's DataBindings rather
 * than on the control, and PreFilterProperties points the grid's DataSource and DataMember entries
 * at this designer's properties, each with a list converter. GetDesignTimeHtml reads that binding
 * to choose between a sample tree and the control's real nodes, then renders nested DIVs through
 * GetNodeDesignTimeHtml. Template verbs are cached and rebuilt only after they are marked dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.HtmlControls;
using Telerik.WebControls;


namespace Telerik.WebControls.Design
{
	/// <summary>
	/// Every member that touches the control casts Component to RadTreeView.
	/// </summary>
	public class RadTreeViewDesigner : TemplatedControlDesigner, IDataSourceProvider
	{
		#region Constructor

		public RadTreeViewDesigner()
		{
			// Starts dirty so that the first request for template verbs builds them.
			this.templateVerbsDirty = true;
		}
		
		#endregion

		#region IDataSourceProvider Members

		/// <summary>
		/// DataFieldID, DataFieldParentID and DataMember pass straight through to the control's own
		/// properties.
		/// </summary>
		public string DataFieldID
		{
			get
			{
				return ((RadTreeView)Component).DataFieldID;
			}
			set
			{
				((RadTreeView)Component).DataFieldID = value;
			}
		}

		public string DataFieldParentID
		{
			get
			{
                return ((RadTreeView)Component).DataFieldParentID;
			}
			set
			{
                ((RadTreeView)Component).DataFieldParentID = value;
			}
		}

		public string DataMember
		{
			get
			{
				return ((RadTreeView)Component).DataMember;
			}
			set
			{
				((RadTreeView)Component).DataMember = value;
			}
		}

		/// <summary>
		/// Unlike the other data properties, this one is not stored on the control. Its value is
		/// the expression of a design-time data binding named DataSource, and an empty string means
		/// there is no binding.
		/// </summary>
		public string DataSource
		{
			get
			{
				DataBinding binding = DataBindings["DataSource"];
				if (binding != null)
				{
					return binding.Expression;
				}
				return String.Empty;
			}
			set
			{
				// A null or empty value removes the binding, which switches the design-time
				// preview back to the control's own nodes.
				if ((value == null) || (value.Length == 0))
				{
					DataBindings.Remove("DataSource");
				}
				else
				{
					DataBinding binding = DataBindings["DataSource"];
					if (binding == null)
					{
						binding = new DataBinding("DataSource", typeof(IListSource), value);
					}
					else
					{
						binding.Expression = value;
					}
					DataBindings.Add(binding);
				}
				// Raised on every set, including removal, so the designer picks up the changed
				// binding.
				OnBindingsCollectionChanged("DataSource");
			}
		}

		#endregion

		#region Standard overrides

		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Renders one node and its subtree as nested DIVs, each level indented 16px relative to
		/// its parent DIV, e.g. level 2 stands 32px in.
		/// </summary>
		public void GetNodeDesignTimeHtml(RadTreeNode node, HtmlGenericControl currentElement, int level)
		{
			HtmlGenericControl div = new HtmlGenericControl("DIV");
			div.Style["padding-left"] = (level > 0 ? 16 : 0).ToString() + "px";
			div.InnerHtml = node.Text;
			currentElement.Controls.Add(div);
			
			foreach(RadTreeNode subNode in node.Nodes)
			{
				GetNodeDesignTimeHtml(subNode, div, level + 1);
			}
		}

		/// <summary>
		/// Builds a DIV that carries the control's ClientID, inline style and size, labels it
		/// Databound or UnBound, and fills it with nested DIVs for the nodes.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			RadTreeView treeView = (RadTreeView)Component;
			HtmlGenericControl div = new HtmlGenericControl("DIV");
			div.ID = treeView.ClientID;
			div.Attributes["style"] = treeView.Attributes["style"];
			div.Style["width"] = treeView.Width.ToString();
			div.Style["height"] = treeView.Height.ToString();
			div.InnerHtml = string.Format("RadTreeView ({0})", (DataSource.Length > 0 ? "Databound" : "UnBound"));

			// When a data source is bound, the control's own nodes are ignored. A throwaway
			// RadTreeView with a fixed sample tree is rendered instead: Root Node holds Node 1
			// (with Node 1.1) and Node 2 (with Node 2.1 and Node 2.2).
			if(DataSource.Length > 0)
			{
				treeView = new RadTreeView();
				RadTreeNode rootNode =  new RadTreeNode("Root Node");
				RadTreeNode node1 =  new RadTreeNode("Node 1");
				RadTreeNode node2 =  new RadTreeNode("Node 2");
				RadTreeNode node11 =  new RadTreeNode("Node 1.1");
				RadTreeNode node21 =  new RadTreeNode("Node 2.1");
				RadTreeNode node22 =  new RadTreeNode("Node 2.2");

				rootNode.Nodes.Add(node1);
				rootNode.Nodes.Add(node2);
				node1.Nodes.Add(node11);
				node2.Nodes.Add(node21);
				node2.Nodes.Add(node22);

				treeView.Nodes.Add(rootNode);
			}

			foreach(RadTreeNode subNode in treeView.Nodes)
			{
				GetNodeDesignTimeHtml(subNode, div, 0);
			}

			System.IO.StringWriter writer = new System.IO.StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);
			// Rendering into a StringWriter produces the markup string that the design surface
			// displays.
			div.RenderControl(htmlWriter);
			return writer.ToString();
		}

		/// <summary>
		/// Replaces the grid's DataSource and DataMember descriptors with string properties
		/// declared on this designer's type. Each copies the original attributes and adds a
		/// converter that offers data sources or members as choices. Because the descriptor belongs
		/// to the designer type, the grid reads and writes the designer's property, so DataSource
		/// lands in DataBindings.
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			PropertyDescriptor descriptor = (PropertyDescriptor) properties["DataSource"];

            if (descriptor != null)
            {
				System.ComponentModel.AttributeCollection attrs = descriptor.Attributes;
				// The one extra slot holds the added TypeConverterAttribute, placed after the
				// copied attributes.
				Attribute[] destArray = new Attribute[attrs.Count + 1];
				attrs.CopyTo(destArray, 0);
				destArray[attrs.Count] = new TypeConverterAttribute(typeof(System.Web.UI.Design.DataSourceConverter));
				descriptor = TypeDescriptor.CreateProperty(this.GetType(), "DataSource", typeof(string), destArray);
				properties["DataSource"] = descriptor;
			}
			
			descriptor = (PropertyDescriptor)properties["DataMember"];

			if (descriptor != null)
			{
				System.ComponentModel.AttributeCollection attrs = descriptor.Attributes;
				Attribute[] destArray = new Attribute[attrs.Count + 1];
				attrs.CopyTo(destArray, 0);
				destArray[attrs.Count] = new TypeConverterAttribute(typeof(System.Web.UI.Design.DataMemberConverter));
				descriptor = TypeDescriptor.CreateProperty(this.GetType(),"DataMember", typeof(string), destArray);
				properties["DataMember"] = descriptor;
			}
		}

		/// <summary>
		/// Returns null when there is no DataSource binding. Otherwise it resolves the bound
		/// expression, narrowed by DataMember, to a design-time enumerable.
		/// </summary>
		IEnumerable IDataSourceProvider.GetResolvedSelectedDataSource()
		{
			DataBinding binding = DataBindings["DataSource"];
			
			if (binding != null)
			{
				return DesignTimeData.GetSelectedDataSource(Component, binding.Expression, DataMember);
			}

			return null;
		}

		/// <summary>
		/// Works like the resolved variant but does not apply DataMember, so it returns the bound
		/// object itself or null.
		/// </summary>
		object IDataSourceProvider.GetSelectedDataSource()
		{
			DataBinding binding = DataBindings["DataSource"];
			if (binding != null)
			{
				return DesignTimeData.GetSelectedDataSource(Component, binding.Expression);
			}
			return null;
		}
		#endregion

		#region Template stuff

		private bool templateVerbsDirty;
		private TemplateEditingVerb[] templateVerbs;
		private DesignerVerbCollection _verbs = null;

		/// <summary>
		/// Each verb opens a frame that holds only NodeTemplate, titled with the verb's text.
		/// </summary>
		protected override ITemplateEditingFrame CreateTemplateEditingFrame(TemplateEditingVerb verb)
		{
			ITemplateEditingService service =  (ITemplateEditingService) GetService(typeof(ITemplateEditingService));
			string[] templateNames = new string[]{"NodeTemplate"};
			ITemplateEditingFrame frame = service.CreateFrame(this, verb.Text, templateNames);
			return frame;
		}

		/// <summary>
		/// Returns the cached array while it is clean. When dirty, it disposes the old verb, builds
		/// a fresh single Node Template verb, then clears the flag.
		/// </summary>
		protected override TemplateEditingVerb[] GetCachedTemplateEditingVerbs()
		{
			if (templateVerbsDirty)
			{
				DisposeTemplateVerbs();
				templateVerbs = new TemplateEditingVerb[1];
				templateVerbs[0] = new TemplateEditingVerb("Node Template", 0, this);
				templateVerbsDirty = false;
			}
			return templateVerbs;
		}

		/// <summary>
		/// templateName is not consulted: NodeTemplate is the only template, returned as text, or
		/// an empty string when none is set.
		/// </summary>
		public override string GetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, out bool allowEditing)
		{
			allowEditing = true;
			ITemplate template = ((RadTreeView) Component).NodeTemplate;
			string content = string.Empty;
			if (template != null)
			{
				content = GetTextFromTemplate(template);
			}
			return content;
		}

		public override void SetTemplateContent(ITemplateEditingFrame editingFrame, string templateName, string templateContent)
		{
			ITemplate template = null;
			// Null or empty text clears NodeTemplate by assigning null rather than an empty
			// template.
			if ((templateContent != null) && (templateContent.Length != 0))
			{
				template = GetTemplateFromText(templateContent);
			}

			((RadTreeView)Component).NodeTemplate = template;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DisposeTemplateVerbs();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Disposes index 0 only, because the array is built with exactly one verb. Setting the
		/// dirty flag makes the next GetCachedTemplateEditingVerbs call rebuild it.
		/// </summary>
		private void DisposeTemplateVerbs()
		{
			if (templateVerbs != null)
			{
				templateVerbs[0].Dispose();
				templateVerbs = null;
				this.templateVerbsDirty = true;
			}
		}

		/// <summary>
		/// Only marks the cache dirty; the verbs are rebuilt lazily on the next request.
		/// </summary>
		protected void OnTemplateEditingVerbsChanged()
		{
			this.templateVerbsDirty = true;
		}

		#endregion

        /// <summary>
        /// Goes through ComponentEditor's one-argument EditComponent, which reaches
        /// RadTreeViewEditor's three-argument override with no context and no owner window.
        /// </summary>
        private void OnBuildRadTreeView(object sender, EventArgs e)
        {
            RadTreeViewEditor editor = new RadTreeViewEditor();
            editor.EditComponent(this.Component);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built once and reused; the collection holds the single Build RadTreeView...
                // verb.
                if (this._verbs == null)
                {

                    DesignerVerb[] designerVerbs = new DesignerVerb[]{
				        new DesignerVerb("Build RadTreeView...", new EventHandler(this.OnBuildRadTreeView))
				   };
                    this._verbs = new DesignerVerbCollection(designerVerbs);

                }
				
                return this._verbs;
            }
        }
    }
}
