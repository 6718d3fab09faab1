/*
 * Wraps DteServices to give RadTreeView's design-time code access to the development environment's
 * active project. Instances come only from GetProjectManagementInstance, which picks a constructor
 * by whether a designer is supplied and returns null when there is no service provider. The static
 * helpers build a throwaway DteServices on each call to read the project's full path or its URL
 * property.
 */
#region Using directives

using System;
using Telerik.WebControls;
using Telerik.WebControls.ImportManagement;
using Telerik.WebControls.Design;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Web.UI.Design;
using System.IO.IsolatedStorage;
using Telerik.WebControls.Ide.ClientObjectModelIntellisense;
#endregion	

namespace Telerik.WebControls.Ide.Common.RadTreeview
{
    class ProjectManagement
    {
        #region Private Fields
        private DteServices _Services = null;
        #endregion

        //Used for clientside scripts
        private ProjectManagement(IServiceProvider provider)
        {
            _Services = new DteServices(provider);
        }

        //Used for server side controls
        private ProjectManagement(ControlDesigner designer, IServiceProvider provider)
        {
            _Services = new DteServices(designer, provider);
        }

        #region public methods

        internal static ProjectManagement GetProjectManagementInstance(ControlDesigner designer, IServiceProvider provider)
        {
            // A designer supplied without a provider also gets null.
            if (designer == null && provider != null)
            {
                return new ProjectManagement(provider);
            }
            else if (designer != null && provider != null)
            {
                return new ProjectManagement(designer, provider);
            }
            return null;
        }
              
        internal static string GetProjectFolder(IServiceProvider provider)
        {
            DteServices services = new DteServices(provider);
            return services.GetActiveProjectFullPath();
        }

        /// <summary>
        /// Returns an empty string when provider is null or the project has no URL property. The
        /// result is null when the property's value is not a string.
        /// </summary>
        internal static string GetProjectVirtualFolder(IServiceProvider provider)
        {
            if (provider != null)
            {
                DteServices services = new DteServices(provider);
                services.GetActiveProjectProperties();
                object path = services.GetProjectPropertyByName("URL");

                if (path != null)
                {
                    return services.GetProjectPropertyValue(path) as string;
                }
            }

            return string.Empty;
        }

        #endregion

        #region Public properties

        public DteServices Services
        {
            get
            {
                return _Services;
            }
        }

        #endregion

    }
}
