/*
 * Builds RadTreeNode trees from three kinds of source. Flat enumerables make every item a root. A
 * DataSet or DataTable forms a self-referencing tree through its ID and parent ID columns.
 * Hierarchical enumerables are walked recursively. Every node passes through CreateTreeNode, which
 * first applies the tree-level Data*Field properties. It then applies the binding matching the
 * data member and depth, or, with no binding, site map navigation data. The table path works on a
 * copy of the source table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Globalization;

namespace Telerik.WebControls
{
    internal class RadTreeViewDataBinder : IDataBinder
    {
        private RadTreeView _treeView;


        public RadTreeViewDataBinder(RadTreeView treeView)
        {
            _treeView = treeView;
        }

        public void BindToIEnumerable(IEnumerable dataSource)
        {
            // Every item becomes a root node at depth 0 with an empty data member, so only
            // bindings for that member and depth apply.
            foreach (object dataItem in dataSource)
            {
                BindTreeNode(_treeView, _treeView.Nodes, dataItem, 0, string.Empty);
            }
        }

        public void BindToIListSource(IListSource listSource)
        {
            DataTable data = this.GetDataTableToBindTo(listSource);
            DataView view = data.DefaultView;

            // The ID column is the relation's parent and the parent ID column is its child. Both
            // must exist in the table, or binding stops with an ArgumentException.
            DataColumn primaryKey = data.Columns[_treeView.DataFieldID];
            DataColumn foreignKey = data.Columns[_treeView.DataFieldParentID];

            if ((primaryKey == null) || (foreignKey == null))
            {
                throw new ArgumentException("Columns specified by DataFieldID/DataFieldParentID not found.");
            }

            // The table is a copy with no DataSet, which is what allows it to be added to this new
            // set.
            DataSet set = new DataSet();
            set.Tables.Add(data);

            set.Relations.Clear();
            // This overload also creates constraints, so duplicate IDs, or a parent ID matching no
            // row's ID, make Add throw.
            set.Relations.Add(primaryKey, foreignKey);

            BindRootItems(_treeView.DataFieldParentID, data, set.Relations[0]);
        }

        public IEnumerable ConvertToIEnumerable(object dataSource, string dataMember)
        {
            // A list source that is not a collection of lists is returned as its list. For a
            // DataSet-like source, the named member, or the first one when no name is given, is
            // read from the list's first item. Other enumerables are returned unchanged, and
            // anything else yields null.
            if (dataSource != null)
            {
                IListSource listSource = dataSource as IListSource;
                if (listSource != null)
                {
                    IList list = listSource.GetList();
                    if (!listSource.ContainsListCollection)
                    {
                        return list;
                    }
                    if ((list != null) && (list is ITypedList))
                    {
                        PropertyDescriptorCollection members = ((ITypedList)list).GetItemProperties(new PropertyDescriptor[0]);
                        if ((members == null) || (members.Count == 0))
                        {
                            throw new ArgumentException("DataSet without DataMembers.");
                        }
                        PropertyDescriptor member = null;
                        if ((dataMember != null) && (dataMember.Length != 0))
                        {
                            member = members.Find(dataMember, true);
                        }
                        else
                        {
                            member = members[0];
                        }
                        if (member != null)
                        {
                            object memberList = member.GetValue(list[0]);
                            if ((memberList != null) && (memberList is IEnumerable))
                            {
                                return (IEnumerable)memberList;
                            }
                        }
                        throw new ArgumentException("Missing DataMember " + dataMember);
                    }
                }
                if (dataSource is IEnumerable)
                {
                    return (IEnumerable)dataSource;
                }
            }
            return null;
        }

        private void SetItemProperties(RadTreeNode item, object dataItem)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(dataItem);
            // Text uses DataTextField, formatted when DataTextFormatString is set. For example,
            // "Item {0}" with "7" gives "Item 7". A missing field or an empty value falls back to
            // the item's ToString. Value and NavigateUrl are only written when non-empty.
            string text = Eval(_treeView.DataTextField, dataItem, properties);

            if (text != string.Empty)
            {
                if (_treeView.DataTextFormatString == string.Empty)
                {
                    item.Text = text;
                }
                else
                {
                    item.Text = string.Format(CultureInfo.CurrentCulture, _treeView.DataTextFormatString, text);
                }
            }
            else
            {
                item.Text = dataItem.ToString();
            }

            string value = Eval(_treeView.DataValueField, dataItem, properties);
            if (value != string.Empty)
            {
                item.Value = value;
            }

            string url = Eval(_treeView.DataNavigateUrlField, dataItem, properties);
            if (url != string.Empty)
            {
                item.NavigateUrl = url;
            }
        }

        /// <summary>
        /// The field lookup ignores case. A missing field gives an empty string, which callers
        /// treat as "not bound".
        /// </summary>
        private string Eval(string expression, object dataItem, PropertyDescriptorCollection properties)
        {
            PropertyDescriptor field = properties.Find(expression, true);
            if (field == null)
            {
                return string.Empty;

            }
            return field.GetValue(dataItem).ToString();
        }

        private RadTreeNode CreateTreeNode(object dataItem, string dataMember, int depth)
        {
            RadTreeNode node = new RadTreeNode();

            SetItemProperties(node, dataItem);

            // A matching binding overrides what SetItemProperties set. Without one, site map data
            // supplies the name, URL, value and description instead.
            RadTreeNodeBinding binding = _treeView.DataBindings.GetBinding(dataMember, depth);

            if (binding != null)
            {
                ApplyBinding(node, dataItem, binding);
            }
            else
            {
                INavigateUIData siteMapData = dataItem as INavigateUIData;

                if (siteMapData != null)
                {
                    node.Text = siteMapData.Name;
                    node.NavigateUrl = siteMapData.NavigateUrl;
                    node.Value = siteMapData.Value;
                    node.ToolTip = siteMapData.Description;
                }
            }
            return node;
        }

        private RadTreeNode BindTreeNode(IRadTreeNodeContainer parent, RadTreeNodeCollection items,
            object dataItem, int depth, string dataMember)
        {
            RadTreeNode newItem = CreateTreeNode(dataItem, dataMember, depth);
            items.AddDataBoundItem(newItem, dataItem);
            return newItem;
        }

        /// <summary>
        /// An empty DataMember picks the DataSet's first table. Only DataSet and DataTable are
        /// accepted, and the result is always a copy.
        /// </summary>
        internal DataTable GetDataTableToBindTo(IListSource listSource)
        {
            DataTable data;

            if (listSource is DataSet)
            {
                if (this._treeView.DataMember == string.Empty)
                {
                    data = ((DataSet)listSource).Tables[0];
                }
                else
                {
                    data = ((DataSet)listSource).Tables[_treeView.DataMember];
                }
            }
            else if (listSource is DataTable)
            {
                data = (DataTable)listSource;
            }
            else
            {
                throw new ArgumentException("Only IListSource (DataSet / DataTable) and IEnumerable collection are supported for data binding.");
            }

            return data.Copy();
        }

        internal void BindRootItems(string parentColumnName, DataTable table, DataRelation relation)
        {
            // Sorting the default view by the ID column lets BindChildItems find a row's view with
            // FindRows. Roots are rows whose parent ID is DBNull, bound in table order. Rows whose
            // parent chain never reaches a null parent are never bound.
            table.DefaultView.Sort = relation.ParentColumns[0].ColumnName;

            foreach (DataRow row in table.Rows)
            {
                if (row[parentColumnName] is DBNull)
                {
                    BindChildItems(_treeView, row, _treeView.Nodes, relation, 0);
                }
            }
        }

        internal void BindChildItems(IRadTreeNodeContainer parent, DataRow row, RadTreeNodeCollection items,
            DataRelation relation, int depth)
        {

            // The node's data item is the row's DataRowView rather than the DataRow, so
            // TypeDescriptor exposes the table's columns as properties for Eval and bindings.
            DataRowView view = row.Table.DefaultView.FindRows(row[relation.ParentColumns[0].ColumnName])[0];
            RadTreeNode item = BindTreeNode(parent, items, view, depth, string.Empty);

            // Each level of children is one deeper. For example, rows 1 (null), 2 (parent 1) and 3
            // (parent 2) bind at depths 0, 1 and 2.
            foreach (DataRow childRow in row.GetChildRows(relation))
            {
                BindChildItems(item, childRow, item.Nodes, relation, depth + 1);
            }
        }

        public DataTable ConvertDataViewToDataTable(DataView dataView)
        {
            // Clone copies only the schema. Importing rows through the view keeps the view's
            // filter and sort order.
            DataTable table = dataView.Table.Clone();
            foreach (DataRowView rowView in dataView)
            {
                table.ImportRow(rowView.Row);
            }
            return table;
        }
        private void ApplyBinding(RadTreeNode node, object dataItem, RadTreeNodeBinding binding)
        {
            // Only Text applies the binding's format string, and Enabled defaults to true.
            this.MapBindingToStringProperty("Text", node, dataItem, binding, true);
            this.MapBindingToStringProperty("Value", node, dataItem, binding, false);
            this.MapBindingToStringProperty("NavigateUrl", node, dataItem, binding, false);
            this.MapBindingToStringProperty("ToolTip", node, dataItem, binding, false);
            this.MapBindingToStringProperty("ImageUrl", node, dataItem, binding, false);
            this.MapBindingToStringProperty("ImageExpandedUrl", node, dataItem, binding, false);
            this.MapBindingToStringProperty("Target", node, dataItem, binding, false);
            this.MapBindingToBoolProperty("Enabled", true, node, dataItem, binding);
        }

        private void MapBindingToStringProperty(string property, RadTreeNode node,
            object dataItem, RadTreeNodeBinding binding, bool useFormatString)
        {
            PropertyDescriptorCollection dataProperties = TypeDescriptor.GetProperties(dataItem);
            PropertyDescriptorCollection bindingProperties = TypeDescriptor.GetProperties(binding);
            PropertyDescriptorCollection nodeProperties = TypeDescriptor.GetProperties(node);
            PropertyDescriptor nodeProperty = nodeProperties.Find(property, true);
            string dataBindingResult = string.Empty;

            // The binding's "<property>Field" property names the column; for Text that is
            // TextField. If the column is named but missing on the item, the property gets the
            // item's ToString and nothing else is checked. For example, TextField "Name" with
            // FormatString "[{0}]" and Name "A" gives "[A]".
            string columnName = (string)bindingProperties.Find(property + "Field", true).GetValue(binding);

            if (columnName.Length > 0)
            {
                PropertyDescriptor propertyDescriptor = dataProperties.Find(columnName, true);
                if (propertyDescriptor == null)
                {

                    nodeProperty.SetValue(node, dataItem.ToString());
                    return;
                }
                object dataBindingValue = propertyDescriptor.GetValue(dataItem);

                if (dataBindingValue != null)
                {
                    if (useFormatString && (binding.FormatString.Length > 0))
                    {
                        dataBindingResult = string.Format(CultureInfo.CurrentCulture,
                            binding.FormatString, dataBindingValue);
                    }
                    else
                    {
                        dataBindingResult = dataBindingValue.ToString();
                    }
                }
            }

            // A static value on the binding, such as its Text, is used only when the column gave
            // nothing.
            string bindingResult = (string)bindingProperties.Find(property, true).GetValue(binding);
            if (((dataBindingResult == null) || (dataBindingResult.Length == 0)) && (bindingResult != null) && (bindingResult.Length > 0))
            {
                dataBindingResult = bindingResult;
            }

            // An empty result is not written when the tree-level field already set this property,
            // so it keeps what SetItemProperties put there.
            if (dataBindingResult == "")
            {
                if ((property == "Text" && !string.IsNullOrEmpty(_treeView.DataTextField))
                    || (property == "Value" && !string.IsNullOrEmpty(_treeView.DataValueField))
                    || (property == "NavigateUrl" && !string.IsNullOrEmpty(_treeView.DataNavigateUrlField)))
                    return;
            }


            nodeProperty.SetValue(node, dataBindingResult);
        }

        private void MapBindingToBoolProperty(string property, bool defaultValue, RadTreeNode node,
            object dataItem, RadTreeNodeBinding binding)
        {
            PropertyDescriptorCollection dataProperties = TypeDescriptor.GetProperties(dataItem);
            PropertyDescriptorCollection bindingProperties = TypeDescriptor.GetProperties(binding);
            PropertyDescriptorCollection nodeProperties = TypeDescriptor.GetProperties(node);

            bool dataBindingResult = defaultValue;

            // A column that is named but missing leaves the node's property untouched. A column
            // value must be a bool or the cast throws. With no column named, the binding's own
            // value is used.
            string columnName = (string)bindingProperties.Find(property + "Field", true).GetValue(binding);

            if (columnName.Length > 0)
            {
                PropertyDescriptor propertyDescriptor = dataProperties.Find(columnName, true);
                if (propertyDescriptor == null)
                {
                    return;
                }
                object dataBindingValue = propertyDescriptor.GetValue(dataItem);

                if ((bool)dataBindingValue != defaultValue)
                {
                    dataBindingResult = (bool)dataBindingValue;
                }
            }
            else
            {
                dataBindingResult = (bool)bindingProperties.Find(property, true).GetValue(binding);
            }

            PropertyDescriptor nodeProperty = nodeProperties.Find(property, true);
            nodeProperty.SetValue(node, dataBindingResult);

        }

        public void BindToIHierarchicalEnumerable(RadTreeNodeCollection nodes, IHierarchicalEnumerable enumerable, int depth)
        {
            // Items without hierarchy data are skipped. Children are bound under their node one
            // level deeper.
            foreach (object item in enumerable)
            {
                IHierarchyData data = enumerable.GetHierarchyData(item);
                if (data != null)
                {
                    RadTreeNode node = this.BindToHierarchyData(nodes, item, data, depth);
                    if (data.HasChildren)
                    {
                        IHierarchicalEnumerable children = data.GetChildren();
                        if (children != null)
                        {
                            this.BindToIHierarchicalEnumerable(node.Nodes, children, depth + 1);
                        }
                    }
                }
            }

        }

        private RadTreeNode BindToHierarchyData(RadTreeNodeCollection nodes, object dataItem, IHierarchyData data, int depth)
        {
            // The hierarchy data's Type acts as the data member when looking up a binding.
            RadTreeNode node = CreateTreeNode(dataItem, data.Type, depth);
            nodes.AddDataBoundItem(node, data.Item); 
            // A site map node whose path matches the current site map URL, ignoring case, is
            // selected and its ancestors are expanded.
            if ((data is INavigateUIData)
                && String.Equals(data.Path, _treeView.currentSiteMapUrl, StringComparison.OrdinalIgnoreCase))
            {
                node.ExpandParentNodes();
                node.Selected = true; 

            }
            return node; 
        }

    }

}
