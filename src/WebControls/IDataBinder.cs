using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI.WebControls;
namespace Telerik.WebControls
{
    /// <summary>
    /// Binding contract that sorts data sources by kind: IEnumerable and IListSource each get their
    /// own binding method.
    /// </summary>
    internal interface IDataBinder
    {
        /// <summary>
        /// Performs data-binding to an IEnumerable object
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        void BindToIEnumerable(System.Collections.IEnumerable dataSource);

        /// <summary>
        /// Performs data-binding to an IListSource object
        /// </summary>
        /// <param name="listSource">The data source.</param>
        void BindToIListSource(System.ComponentModel.IListSource listSource);

        /// <summary>
        /// Turns a data source into an IEnumerable, using dataMember to pick the list when the
        /// source holds more than one.
        /// </summary>
        System.Collections.IEnumerable ConvertToIEnumerable(object dataSource, string dataMember);

        /// <summary>
        /// Copies the rows a DataView exposes into a DataTable.
        /// </summary>
        System.Data.DataTable ConvertDataViewToDataTable(System.Data.DataView dataView);
    }
}
