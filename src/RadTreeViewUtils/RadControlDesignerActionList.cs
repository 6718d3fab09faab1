/*
 * Supplies the designer smart-tag panel for a web control with learning and support links.
 * GetSortedActionItems builds a list of headers, method items and one text property item. The
 * designer later invokes the method items by name, so each name passed as a string must match a
 * method here. Each Open method shows a wait cursor, runs its callback inside a designer
 * transaction and then restores the cursor. Each callback formats a URL from productName or the
 * search text and starts it with Process.Start.
 */
using System;
using System.Drawing.Design;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;


namespace Telerik.RadTreeviewUtils
{
	internal class RadControlDesignerActionList : DesignerActionList
	{
		private ControlDesigner parent;
		/// <summary>
		/// Inserted into every link label and into the examples, help, code library and knowledge
		/// base URLs, so changing it changes all of them at once.
		/// </summary>
		private string productName = "treeview";
		/// <summary>
		/// Backs the SearchString property that the panel's text box edits; OpenSearchCallback
		/// reads it through that property.
		/// </summary>
		internal string searchString = "";

		#region Constructor
		public RadControlDesignerActionList(ControlDesigner parent) : base(parent.Component)
		{
			this.parent = parent;
		}
		#endregion

		/// <summary>
		/// All items share the "Learning" category, so the panel shows them as one group in the
		/// order added: four links, then the search header, the text box, the Search button and the
		/// support link.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionHeaderItem("Learning center:", "Learning"));
			items.Add(new DesignerActionMethodItem(this, "OpenOnlineExamples", string.Format("Online Rad{0} examples", productName), "Learning", "Open on-line examples"));
			items.Add(new DesignerActionMethodItem(this, "OpenHelp", string.Format("Online Rad{0} help", productName), "Learning", "Open on-line help"));
            items.Add(new DesignerActionMethodItem(this, "OpenCL", string.Format("Online Rad{0} Code Library projects", productName), "Learning", "Open on-line Code Library projects"));
            items.Add(new DesignerActionMethodItem(this, "OpenKB", string.Format("Online Rad{0} KB articles", productName), "Learning", "Open on-line KB articles"));

            items.Add(new DesignerActionHeaderItem("Search www.vendor.example for:", "Learning"));
            // Binds by name to the public SearchString property, so the Search item below uses
            // whatever text was typed last.
            items.Add(new DesignerActionPropertyItem("SearchString", "", "Learning", ""));
            items.Add(new DesignerActionMethodItem(this, "OpenSearch", "Search", "Learning", "Open on-line Telerik search"));
            items.Add(new DesignerActionMethodItem(this, "OpenSupportCenter", "Go to online Telerik support center", "Learning", "Go to on-line Telerik support center"));
            return items;
        }

		/// <summary>
		/// Appends items in source order without checking for duplicates, which lets a derived list
		/// add its own items first and these after them.
		/// </summary>
		public virtual void CopyActionItemsTo(DesignerActionItemCollection sourceCollection, DesignerActionItemCollection targetCollection)
		{
			foreach (DesignerActionItem item in sourceCollection)
			{
				targetCollection.Add(item);
			}
		}

        #region OpenOnlineExamples
        protected virtual void OpenOnlineExamples()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The work runs as a named designer transaction on the component. The callback
                // opens a page rather than editing the component and returns true, so the
                // transaction is committed.
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenOnlineExamplesCallback), null, "OpenOnlineExamples");
            }
            finally
            {
                // Restored in finally, so the wait cursor does not stay if the callback throws.
                Cursor.Current = oldCursor;
            }
        }
        #endregion

        #region OpenHelp
        protected virtual void OpenHelp()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenHelpCallback), null, "OpenHelp");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion

        #region OpenKB
        protected virtual void OpenKB()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenKBCallback), null, "OpenKB");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion
       
        #region Skin
        /// <summary>
        /// The value comes from casting the component to RadSkinnableControl, so the cast throws
        /// for any other component type. The attribute picks the editor used in the panel.
        /// </summary>
        [Editor(typeof(RadControlSkinEditor), typeof(UITypeEditor))]
        public virtual string Skin
        {
            get
            {
                return ((RadSkinnableControl)this.Component).Skin;
            }
        }
        #endregion

        #region OpenCL
        protected virtual void OpenCL()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenCLCallback), null, "OpenCL");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion

        #region SearchString
        public virtual string SearchString
        {
            get
            {
                if (this.searchString == "")
                {
                    return "";
                }
                else
                {
                    return this.searchString;
                }
            }

            set
            {
                Cursor oldCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
                finally
                {
                    Cursor.Current = oldCursor;
                    this.searchString = value;
                }
            }
        }
        #endregion

        #region OpenSearch
        protected virtual void OpenSearch()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenSearchCallback), null, "OpenSearch");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion 

        #region OpenSupportCenter
        protected virtual void OpenSupportCenter()
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ControlDesigner.InvokeTransactedChange(Component, new TransactedChangeCallback(OpenSupportCenterCallback), null, "OpenSupportCenter");
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        #endregion 

		/// <summary>
		/// Always true, and assignments are ignored, so the panel opens automatically when the
		/// control is placed.
		/// </summary>
		public override bool AutoShow
		{
			get { return true; }
			set { }
		}

		#region OpenOnlineExamplesCallback
		protected virtual bool OpenOnlineExamplesCallback(object context)
		{
			Process.Start(string.Format("http://www.vendor.example/demos/aspnet/{0}/", productName));

			return true;
		}
		#endregion 

		#region OpenHelpCallback
		protected virtual bool OpenHelpCallback(object context)
		{
			Process.Start(string.Format("http://www.vendor.example/help/aspnet/{0}/ ", productName));

			return true;
		}
		#endregion 

		#region OpenCLCallback
		protected virtual bool OpenCLCallback(object context)
		{
			Process.Start(string.Format("http://www.vendor.example/community/aspnet/code-library/{0}/", productName));

			return true;
		}
		#endregion 

		#region OpenKBCallback
		protected virtual bool OpenKBCallback(object context)
		{
			Process.Start(string.Format("http://www.vendor.example/support/aspnet/kb/{0}/", productName));

			return true;
		}
		#endregion 

		#region OpenSearchCallback
        protected virtual bool OpenSearchCallback(object context)
        {
			// The search text is percent-encoded before it goes into the query, and null becomes
			// an empty query. For example, a&b becomes a%26b, so it cannot start a new parameter.
			Process.Start(string.Format("http://search.vendor.example/search?q={0}&btnG.x=0&btnG.y=0&btnG=Search&filter=0&output=xml_no_dtd&sort=date%3AD%3AL%3Ad1&client=telerik&oe=UTF-8&ie=UTF-8&proxystylesheet=telerik", Uri.EscapeDataString(this.SearchString ?? "")));

            return true;
        }
		#endregion 

        #region OpenSupportCenterCallback
        protected virtual bool OpenSupportCenterCallback(object context)
        {
            // Unlike the other callbacks, this URL does not depend on productName.
            Process.Start("http://www.vendor.example/support/");

            return true;
        }
        #endregion 
	}
}
