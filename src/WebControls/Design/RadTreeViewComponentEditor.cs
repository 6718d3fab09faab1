/*
 * Component editor that opens the tree's item collection editor. It gets the designer host from
 * the instance's site, looks up the tree's designer, and returns that editor's result.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Telerik.WebControls.Design
{
    /// <summary>
    ///		Component editor for the RadTreeView class.
    /// </summary>
    class RadTreeViewComponentEditor : ComponentEditor
    {
        IComponent _instance;

        public RadTreeViewComponentEditor(IComponent instance)
        { 
            _instance = instance;
        }

        #region EditComponent
        public override bool EditComponent(ITypeDescriptorContext context, object component)
        {
            // Uses the instance given to the constructor, not the component argument, and throws
            // if that instance has no site.
            IDesignerHost host = (IDesignerHost)_instance.Site.GetService(typeof(IDesignerHost));
            RadTreeView treeView = (RadTreeView)_instance;
            RadTreeViewDesigner designer = (RadTreeViewDesigner)host.GetDesigner(treeView);

            return designer.InvokeItemsCollectionEditor();
        }
        #endregion
    }
}
