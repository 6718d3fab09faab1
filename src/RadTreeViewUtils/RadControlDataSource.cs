/*
 * Wraps a hierarchical data source so it can also be passed to code that expects a flat
 * IDataSource. Hierarchical requests go straight through to the wrapped source. The flat side
 * returns a view whose select yields an empty array, so flat consumers see no rows.
 */
using System;
using System.Web.UI;
namespace Telerik.RadTreeViewUtils
{
	internal class RadControlDataSource : IDataSource, IHierarchicalDataSource
	{
		private IHierarchicalDataSource _dataSource;
		public RadControlDataSource(IHierarchicalDataSource dataSource)
		{
			_dataSource = dataSource;
		}
		public event EventHandler dataSourceChanged;
        event EventHandler IDataSource.DataSourceChanged
        {
            add { dataSourceChanged += value; }
            remove { dataSourceChanged -= value; }
        }
        DataSourceView IDataSource.GetView(string viewName)
        {
            return new RadControlDataSourceView(this);
        }

        System.Collections.ICollection IDataSource.GetViewNames()
        {
            return null;
        }

        /// <summary>
        /// Handlers attach to the wrapped source's own event. The flat DataSourceChanged above uses
        /// this class's local event instead.
        /// </summary>
        event EventHandler IHierarchicalDataSource.DataSourceChanged
        {
            add { _dataSource.DataSourceChanged += value; }
            remove { _dataSource.DataSourceChanged -= value; }
        }

        HierarchicalDataSourceView IHierarchicalDataSource.GetHierarchicalView(string viewPath)
        {
            return _dataSource.GetHierarchicalView(viewPath);
        }
    }

	internal class RadControlDataSourceView : DataSourceView
	{
		protected override System.Collections.IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
		{
			return new object[0];
		}

		public RadControlDataSourceView(IDataSource owner) : base(owner, "") { }
	}
}
