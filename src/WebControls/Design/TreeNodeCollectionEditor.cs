using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Telerik.WebControls.Design
{
    /// <summary>
    /// Opens the node editor of the RadTreeView designer.
    /// </summary>
    public class TreeNodeCollectionEditor : UITypeEditor
    {
        /// <summary>
        /// Method for editing the tree nodes
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context,
                                         System.IServiceProvider provider, object value)
        {
            // Requires a designer host and a component instance whose designer is a
            // RadTreeViewDesigner. Otherwise the cast throws.
            IDesignerHost host = (IDesignerHost)context.GetService(typeof(IDesignerHost));
            IComponent instance = (IComponent)context.Instance;

            RadTreeViewDesigner designer = (RadTreeViewDesigner)host.GetDesigner(instance);
            // The incoming value is ignored, and whatever the designer's node editor returns
            // becomes the property value.
            return designer.InvokeItemsCollectionEditor();
        }

        /// <summary>
        /// Method for editing the tree nodes in a modal dialog
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
