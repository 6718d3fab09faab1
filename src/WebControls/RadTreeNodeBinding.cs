using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;

namespace Telerik.WebControls
{
    /// <summary>
    /// A single mapping of data fields to tree-node properties, chosen by DataMember and Depth.
    /// Every setting lives in a lazily created StateBag, so only values that were actually set are
    /// saved to page state.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal), DefaultProperty("TextField")]
    public sealed class RadTreeNodeBinding : IStateManager, ICloneable, IDataSourceViewSchemaAccessor
    {
        private bool _isTrackingViewState;
        private StateBag _viewState;

        /// <summary>
        /// Marks every entry dirty, so the whole binding is saved even when it was set before
        /// tracking began. The owning collection calls this from SetDirtyObject.
        /// </summary>
        internal void SetDirty()
        {
            ViewState.SetDirty(true);
        }

        object ICloneable.Clone()
        {
            // Every setting that was set is copied: the DataMember, Depth, FormatString, the
            // default values and the field mappings.
            RadTreeNodeBinding clone = new RadTreeNodeBinding();
            if (_viewState != null)
            {
                foreach (string key in _viewState.Keys)
                {
                    clone.ViewState[key] = _viewState[key];
                }
            }
            return clone;
        }

        void IStateManager.LoadViewState(object state)
        {
            // A null state means nothing was saved, so the bag is not created just to load
            // nothing.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);
            }
        }

        object IStateManager.SaveViewState()
        {
            // If no property was ever read or written, the bag does not exist and null is saved,
            // which keeps page state small.
            if (_viewState != null)
            {
                return ((IStateManager)_viewState).SaveViewState();
            }
            return null;
        }

        void IStateManager.TrackViewState()
        {
            // The flag is recorded even without a bag, so a bag created later by ViewState starts
            // out tracking too.
            _isTrackingViewState = true;
            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }
        }

        /// <summary>
        /// Converts to string
        /// </summary>
        public override string ToString()
        {
            // Gives the design-time list a readable label. A binding without a DataMember shows a
            // fixed placeholder instead of an empty string.
            if (!String.IsNullOrEmpty(DataMember))
            {
                return DataMember;
            }
            else
            {
                return "EmptyBindingText";
            }
        }

        /// <summary>
        /// When the newly created data object is initialized from a collection containing multiple object tyepes, this property is used to indicate the type of objects (the name of the collection) that should be used to initialize the data item.
        /// </summary>
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                // A missing entry means the default of empty. The collection treats an empty
                // DataMember as matching any member.
                object dataMember = ViewState["DataMember"];
                if (dataMember == null)
                {
                    return string.Empty;
                }
                return (string)dataMember;
            }
            set
            {
                ViewState["DataMember"] = value;
            }
        }

        object IDataSourceViewSchemaAccessor.DataSourceViewSchema
        {
            // Holds the schema that design-time type converters use to offer field names. It is
            // kept in the same StateBag as the other settings.
            get { return ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"];}
            set { ViewState["IDataSourceViewSchemaAccessor.DataSourceViewSchema"] = value;}
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this._isTrackingViewState;
            }
        }

        /// <summary>
        /// Gets or sets the text for all menu items when databinding.
        /// </summary>
        [Localizable(true), DefaultValue(""), Description("The default text for all menu items when databinding.")]
        public string Text
        {
            get
            {
                object text = ViewState["Text"];
                if (text == null)
                {
                    return string.Empty;
                }
                return (string)text;
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Text property when databinding"), TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
        public string TextField
        {
            get
            {
                object textField = ViewState["TextField"];
                if (textField == null)
                {
                    return string.Empty;
                }
                return (string)textField;
            }
            set
            {
                ViewState["TextField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The default value for all menu items when databinding.")]
        public string Value
        {
            get
            {
                if (ViewState["Value"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["Value"];
            }
            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Value property when databinding")]
        public string ValueField
        {
            get
            {
                if (ViewState["ValueField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ValueField"];
            }
            set
            {
                ViewState["ValueField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the navigate URL for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The default navigate URL for all menu items when databinding.")]
        public string NavigateUrl
        {
            get
            {
                if (ViewState["NavigateUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["NavigateUrl"];
            }
            set
            {
                ViewState["NavigateUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the navigate URL field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's NavigateUrl property when databinding")]
        public string NavigateUrlField
        {
            get
            {
                if (ViewState["NavigateUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["NavigateUrlField"];
            }
            set
            {
                ViewState["NavigateUrlField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The default tooltip for all menu items when databinding.")]
        public string ToolTip
        {
            get
            {
                if (ViewState["ToolTip"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ToolTip"];
            }
            set
            {
                ViewState["ToolTip"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ToolTip property when databinding")]
        public string ToolTipField
        {
            get
            {
                if (ViewState["ToolTipField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ToolTipField"];
            }
            set
            {
                ViewState["ToolTipField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the image URL for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The default image URL for all menu items when databinding.")]
        public string ImageUrl
        {
            get
            {
                if (ViewState["ImageUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageUrl"];
            }
            set
            {
                ViewState["ImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the image URL field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ImageUrl property when databinding")]
        public string ImageUrlField
        {
            get
            {
                if (ViewState["ImageUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageUrlField"];
            }
            set
            {
                ViewState["ImageUrlField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ImageExpandedUrl for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The URL for the default image when the mouse mover the item when databinding.")]
        public string ImageExpandedUrl
        {
            get
            {
                if (ViewState["ImageExpandedUrl"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageExpandedUrl"];
            }
            set
            {
                ViewState["ImageExpandedUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ImageExpandedUrl field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's ImageExpandedUrl property when databinding")]
        public string ImageExpandedUrlField
        {
            get
            {
                if (ViewState["ImageExpandedUrlField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["ImageExpandedUrlField"];
            }
            set
            {
                ViewState["ImageExpandedUrlField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the target for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The default target for all menu items when databinding.")]
        public string Target
        {
            get
            {
                if (ViewState["Target"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["Target"];
            }
            set
            {
                ViewState["Target"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the target field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Target property when databinding")]
        public string TargetField
        {
            get
            {
                if (ViewState["TargetField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["TargetField"];
            }
            set
            {
                ViewState["TargetField"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the enabled state for all menu items when databinding.
        /// </summary>
        [DefaultValue(true), Description("The default value for the Enabled property for all menu items when databinding.")]
        public bool Enabled
        {
            // An unset entry defaults to enabled, matching the DefaultValue(true) attribute above.
            // Storing false therefore has to be explicit.
            get
            {
                if (ViewState["Enabled"] == null)
                {
                    return true;
                }
                return (bool)ViewState["Enabled"];
            }
            set
            {
                ViewState["Enabled"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the enabled field for all menu items when databinding.
        /// </summary>
        [DefaultValue(""), Description("The table column or XML attribute name to use for the menu item's Enabled property when databinding")]
        public string EnabledField
        {
            get
            {
                if (ViewState["EnabledField"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["EnabledField"];
            }
            set
            {
                ViewState["EnabledField"] = value;
            }
        }

        /// <summary>
        /// The bag is created on first access rather than in the constructor. If tracking was
        /// switched on earlier, the new bag starts tracking at once, so later changes are recorded
        /// as dirty.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (this._viewState == null)
                {
                    this._viewState = new StateBag();
                    if (this._isTrackingViewState)
                    {
                        ((IStateManager)this._viewState).TrackViewState();
                    }
                }
                return this._viewState;
            }
        }

        /// <summary>
        /// -1 means "any depth". A binding with both depth -1 and an empty DataMember is the
        /// collection's fallback binding.
        /// </summary>
        [TypeConverter("System.Web.UI.Design.WebControls.TreeNodeBindingDepthConverter, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"), DefaultValue(-1)]
        public int Depth
        {
            get
            {
                // The unboxing cast assumes only int values are ever stored under "Depth".
                object depth = ViewState["Depth"];
                if (depth == null)
                {
                    return -1;
                }
                return (int)depth;
            }
            set
            {
                ViewState["Depth"] = value;
            }
        }

        [DefaultValue(""), Localizable(true)]
        public string FormatString
        {
            get
            {
                object formatString = ViewState["FormatString"];
                if (formatString == null)
                {
                    return string.Empty;
                }
                return (string)formatString;
            }
            set
            {
                ViewState["FormatString"] = value;
            }
        }
    }
}
