/*
 * Wraps a DteServices object built from a service provider, optionally with a control designer,
 * and offers static helpers that read the active project's full path and its BrowseURL property.
 * Instances come only from GetProjectManagementInstance, because both constructors are private.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using System.ComponentModel.Design;


namespace Telerik.WebControls.Ide.Common.RadTreeview
{
	/// <summary>
	/// This class provides basic DTE.Project methods and properties.
	/// </summary>
	internal class ProjectManagement
	{
        #region Private members

		private DteServices _Services;                                      // DteServices used in the project file creation

		#endregion

        #region Constructor
               
        private ProjectManagement(IServiceProvider provider)
        {
            this._Services = new DteServices(provider);
        }

        private ProjectManagement(System.Web.UI.Design.ControlDesigner designer, IServiceProvider provider)
        {
            this._Services = new DteServices(designer, provider);
        }

        #endregion

        #region Methods for Project Management
        
        internal static ProjectManagement GetProjectManagementInstance(System.Web.UI.Design.ControlDesigner designer, IServiceProvider provider)
        {
            // A provider is required: without one the factory returns null even when a designer is
            // given, and a designer selects the two-argument DteServices constructor.
            if (designer == null && provider != null)
                return new ProjectManagement(provider);
            else if (designer != null && provider != null)
                return new ProjectManagement(designer, provider);
            else
                return null;
        }
                                                         
        internal static string GetProjectFolder(IServiceProvider provider)
        {
            // Builds a new DteServices on each call; unlike GetProjectVirtualFolder, this does not
            // check the provider for null.
            DteServices services = new DteServices(provider);
            return services.GetActiveProjectFullPath();
        }

        internal static string GetProjectVirtualFolder(IServiceProvider provider)
        {
            if (provider != null)
            {
                DteServices services = new DteServices(provider);                
                // Runs before the lookup by name; its return value is not used.
                services.GetActiveProjectProperties();
                object property = services.GetProjectPropertyByName("BrowseURL");

                if (property != null)
                {                    
                    // A property value that is not a string yields null through the as cast, not
                    // string.Empty.
                    return services.GetProjectPropertyValue(property) as string;
                }
            }
            // A null provider or a missing BrowseURL property gives string.Empty.
            return string.Empty;
        }

		/// <summary>
		/// returns the DTE service manager
		/// </summary>
		public DteServices Services
		{ 
			get { return this._Services;  }
		}

		#endregion
    }
}
