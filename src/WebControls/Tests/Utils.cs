using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Hosting;
using System.Reflection;
using System.IO;
using System.Collections.Specialized;
using System.Text;

using NUnit.Framework;

namespace Telerik.WebControls.Tests
{
	/// <summary>
	/// Hierarchical data source for tests; every view path yields the same fixed view, so the path
	/// argument is ignored.
	/// </summary>
	public class TestHierarchicalDataSource : HierarchicalDataSourceControl
	{
		protected override HierarchicalDataSourceView GetHierarchicalView(string viewPath)
		{
			return new TestHierarchicalDataSourceView();
		}
	}

	public class TestHierarchicalDataSourceView : HierarchicalDataSourceView
	{
		/// <summary>
		/// Returns two root items at level 1; with children built down to level 2 this gives 2
		/// roots and 4 children in all.
		/// </summary>
		public override IHierarchicalEnumerable Select()
		{
			TestIHierarchicalEnumerable list = new TestIHierarchicalEnumerable();
			list.Add(new TestIHierarchyData(1, null));
			list.Add(new TestIHierarchyData(1, null));
			return list;
		}
	}

	/// <summary>
	/// ArrayList that also satisfies IHierarchicalEnumerable; items that are not IHierarchyData map
	/// to null.
	/// </summary>
	public class TestIHierarchicalEnumerable : System.Collections.ArrayList, IHierarchicalEnumerable
	{
		public IHierarchyData GetHierarchyData(object enumeratedItem)
		{
			return enumeratedItem as IHierarchyData;
		}
	}

	/// <summary>
	/// Fixed-depth node: items below level 2 report two children each, items at level 2 or deeper
	/// are leaves.
	/// </summary>
	public class TestIHierarchyData : IHierarchyData 
	{
		private int _level;
		private IHierarchyData _parent;

		public TestIHierarchyData(int level, IHierarchyData parent)
		{
			_level = level;
			_parent = parent;
		}

		/// <summary>
		/// HasChildren and GetChildren must agree on the level-2 cutoff, or a binder would expect
		/// children and find an empty list.
		/// </summary>
		public IHierarchicalEnumerable GetChildren()
		{
			TestIHierarchicalEnumerable list = new TestIHierarchicalEnumerable();
			if (_level < 2)
			{
				list.Add(new TestIHierarchyData(_level + 1, this));
				list.Add(new TestIHierarchyData(_level + 1, this));
			}
			return list;
		}

		public IHierarchyData GetParent()
		{
			return _parent;
		}

		public bool HasChildren
		{
			get
			{
				return (_level < 2);
			}
		}

		/// <summary>
		/// The node is its own data item, so field lookups during binding run against this object.
		/// </summary>
		public object Item
		{
			get 
			{
				return this; 
			}
		}

		public string Path
		{
			get
			{
				// Any binding path that reads Path fails here, so tests using this source must not
				// depend on it.
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public string Type
		{
			get 
			{ 
				return this.GetType().ToString();
			}
		}
	}

	public class DotNetFrameworkMock
	{
		/// <summary>
		/// Created inside the application domain set up by ApplicationHost, so its
		/// HostingEnvironment can be read across the domain boundary.
		/// </summary>
		private class AspNetInstance : MarshalByRefObject 
		{
			public HostingEnvironment HostingEnvironment
			{
				get 
				{
					// Reads the private static singleton field of HostingEnvironment; this depends
					// on that field name existing in the loaded System.Web.
					Type type = typeof(HostingEnvironment);
					FieldInfo field = type.GetField(
						"_theHostingEnvironment",
						BindingFlags.GetField |
						BindingFlags.NonPublic |
						BindingFlags.Static);
					return (HostingEnvironment)field.GetValue(null);
				}
			}
		}

		/// <summary>
		/// Page subclass that turns off automatic wiring of Page_ methods.
		/// </summary>
		private class MockPage : Page 
		{
			protected override bool SupportAutoEvents
			{
				get 
				{
					return false;
				}
			}
		}

		//Create private Members for Object input and control parameters
		private Page _mainPage = null;
		private HtmlForm _mainForm = null;
		//Variable saveViewStateCalled is used to determine if ViewState needs to be loaded or not
		private bool saveViewStateCalled = false;
		//postCollection is used to mock posting back to a page
		private NameValueCollection postCollection = new NameValueCollection();
		//Member savedViewState passes viewstate from Render to Load
		private object savedViewState;
	
		private static bool aspNetInitialized = false;

		private static AspNetInstance aspNet;

		public Page MainPage 
		{
			get 
			{
				return _mainPage;
			}
		}

		public HtmlForm MainForm
		{
			get 
			{
				return _mainForm;
			}
		}

		/// <summary>
		/// Internal methods to call protected methods on Control or Page
		/// </summary>
		private object SaveControlViewState(Control control)
		{
			//Save ViewState of a control with Reflection
			Type controlType = typeof(Control);
			// Tries SaveViewStateRecursive first and falls back to SaveAllState, whichever name
			// the loaded System.Web exposes.
			MethodInfo saveViewState = controlType.GetMethod(
				"SaveViewStateRecursive", BindingFlags.Instance | BindingFlags.NonPublic);
			if (saveViewState == null)
			{
				saveViewState = controlType.GetMethod(
					"SaveAllState", BindingFlags.Instance | BindingFlags.NonPublic);
			}
			return saveViewState.Invoke(control, null);
		}

		public string ControlOutput(Control control)
		{
			//Gets the rendered output from a control
		
			// implement function the "normal" ASP.NET way
			StringBuilder sb = new StringBuilder();
			control.RenderControl(new HtmlTextWriter(new StringWriter(sb)));
			return sb.ToString();
		}

		public void AddPostValue(string name, string value)
		{
			postCollection.Add(name, value);
		}

		private void LoadControlViewState(Control control, object viewState)
		{
			//Load Viewstate with reflexion.
			Type pageType = typeof(Page);

			// Injects the mock post collection as the page's request values so IsPostBack reports
			// true without a real request.
			FieldInfo inputCollection = pageType.GetField(
				"_requestValueCollection", BindingFlags.Instance | BindingFlags.NonPublic);
			postCollection.Add("__VIEWSTATE", "");
			postCollection.Add("sdfas", "asdf");
			inputCollection.SetValue(control, postCollection);

			//Set is PostBack:
			FieldInfo inCrossPage = pageType.GetField(
				"_isCrossPagePostBack", BindingFlags.Instance | BindingFlags.NonPublic);
			// null for ASP.NET >= 1.0.3 (no longer neccessary?)
			if(inCrossPage != null)
			{
				inCrossPage.SetValue(control, true);
			}
			// Mono keeps the postback flag in its own field.
			FieldInfo isPostBack = pageType.GetField(
				"isPostBack", BindingFlags.Instance | BindingFlags.NonPublic);
			if(isPostBack != null)
			{
				isPostBack.SetValue(control, true);
			}
			// Stops here if the injected values did not make the page a postback, before view
			// state is loaded.
			Assert.IsTrue(((Page)control).IsPostBack);

			MethodInfo loadViewState = typeof(Control).GetMethod(
					"LoadViewStateRecursive", BindingFlags.Instance | BindingFlags.NonPublic);
			// View state must be loaded before post data is processed so controls compare posted
			// values against restored state.
			loadViewState.Invoke(control, new object[] {viewState});
		}

		private void CallPrerender(Control control)
		{
			//Call Page_Prerender
			MethodInfo preRendering = typeof(Control).GetMethod("PreRenderRecursiveInternal",
				BindingFlags.Instance | BindingFlags.NonPublic);
			preRendering.Invoke(control, null);
		}

		private void CallOnLoad(Control control)
		{
			//Call Page_Load
			MethodInfo loadRecursive = typeof(Control).GetMethod("LoadRecursive",
				BindingFlags.Instance | BindingFlags.NonPublic);
			loadRecursive.Invoke(control, null);
		}

		private void CallInit(Control control)
		{
			//Call Page OnInit event
			MethodInfo initRecursive = typeof(Control).GetMethod("InitRecursive",
				BindingFlags.Instance | BindingFlags.NonPublic);
			// InitRecursive takes a naming container argument; null is passed for the top-level
			// page.
			initRecursive.Invoke(control, new object[] {null});
		}

		private void CallLoadPostData(Page page)
		{
			//Invoke page.ProcessPostData

			Type pageType = typeof(Page);
			FieldInfo inputCollection = pageType.GetField("_requestValueCollection", 
				BindingFlags.Instance | BindingFlags.NonPublic);
			inputCollection.SetValue(page, postCollection);

			MethodInfo processPostData = pageType.GetMethod(
				"ProcessPostData", BindingFlags.Instance | BindingFlags.NonPublic,
				null, new Type[] {typeof(NameValueCollection), typeof(bool)}, null);
			// The second argument is passed as true.
			processPostData.Invoke(page,	new object[] {postCollection, true});
		}

		private void CallRaiseChangedEvents(Page page)
		{
			//Invoke page.RaiseChangedEvents
			Type pageType = typeof(Page);
			MethodInfo raiseChangedEvents = pageType.GetMethod("RaiseChangedEvents",
				BindingFlags.Instance | BindingFlags.NonPublic);
			raiseChangedEvents.Invoke(page, null);

			// The postback event comes last, after the changed events: RaisePostBackEvents in
			// Mono, RaisePostBackEvent(NameValueCollection) in ASP.NET.
			MethodInfo raisePostBackEvents = pageType.GetMethod("RaisePostBackEvents",
				BindingFlags.Instance | BindingFlags.NonPublic);
			if (raisePostBackEvents != null)
			{
				raisePostBackEvents.Invoke(page, null);
			}
			MethodInfo raisePostBackEvent = pageType.GetMethod(
				"RaisePostBackEvent", BindingFlags.Instance | BindingFlags.NonPublic,
				null, new Type[1] {postCollection.GetType()}, new ParameterModifier[0]);

			if(raisePostBackEvent != null)
			{
				raisePostBackEvent.Invoke(page, new object[] {postCollection});
			}
		}

		
		/// <summary>
		/// Returns an HttpContext object to mock ASP.NET context of a request.
		/// NOTE: HttpContext.Current MUST be set in the test method if we are not going to run
		/// in an ASP.NET application. Read the documentation carefully.
		/// </summary>
		/// <param name="appPath">The physical path to the ASP.NET application. This directory must contain a web.config file.</param>
		/// <param name="virtualPath">The virtual path to the ASP.NET application. The App config file will be located in this directory.</param>
		/// <param name="page">Name of the page which should be the fake caller of this method.</param>
		/// <param name="queryString">Query string for the fake ASP.NET request.</param>
		/// <returns>A new HttpContext that mocks an actual ASP.NET context given the constructor of HttpContext and the fake call.</returns>
		public static HttpContext GetHttpContext(string appPath, string virtualPath, string page, string queryString)
		{
			// Trailing separator is added so the application path in the domain data matches a
			// directory.
			if (!appPath.EndsWith("/")) appPath += "/";
        
			// this trick is necessary so that the ASP.NET host doesn't
			// reject the fact that we're setting a virtual path in the context
			// which doesn't match the current directory
			AppDomain.CurrentDomain.SetData(".appDomain", "*");
			// These domain keys are what HttpRuntime reads for the application path, virtual path
			// and install directory when no real host set them.
			AppDomain.CurrentDomain.SetData(".appPath", appPath);
			AppDomain.CurrentDomain.SetData(".appVPath", virtualPath);
			AppDomain.CurrentDomain.SetData(
				".hostingVirtualPath", virtualPath);
			AppDomain.CurrentDomain.SetData(
				".hostingInstallDir", System.Web.HttpRuntime.AspInstallDirectory);
        
			//IMPORTANT: For NUnit+ASP.NET tests to work, you must use a version of SimpleWorkerRequest
			// that passes a *physical file path* as the first contructor argument, NOT the virtual path expected
			// by the published MSDN documentation on MSDN. This is confirmed to be a bug in the published docs, so if
			// you don't pass a physical file path, your tests will fail!
			HttpWorkerRequest workerRequest = new System.Web.Hosting.SimpleWorkerRequest(
				page, queryString, TextWriter.Null);
			HttpContext context = new HttpContext(workerRequest);
			// The context is stored under both call-context slot names so either lookup finds it.
			System.Runtime.Remoting.Messaging.CallContext.SetData("HttpContext", context);
			System.Runtime.Remoting.Messaging.CallContext.SetData("HtCt", context);
			return context;
		}

		public void InitializeStage()
		{
			string appPath = Directory.GetParent(Environment.CurrentDirectory).FullName;
			// Application path is the parent of the working directory; the page and empty query
			// string describe the fake request.
			HttpContext.Current = GetHttpContext(appPath, "/RadTabStrip/", "default.aspx", "");
			HttpContext.Current.Request.Browser = new HttpBrowserCapabilities();
			HttpContext.Current.Trace.IsEnabled = true;

			Type hostingEnvType = typeof(HostingEnvironment);
			FieldInfo theHost = hostingEnvType.GetField("_theHostingEnvironment", 
				BindingFlags.GetField | 
				BindingFlags.Static | 
				BindingFlags.NonPublic);
			// Mono has no such singleton field, and needs no hosted domain for path mapping.
			if (theHost != null)
			{
			// The application host is created once per process, since ApplicationHost starts a new
			// domain on every call; later calls reuse it.
			if (!aspNetInitialized)
			{
				new HostingEnvironment();

				// Create an instance of our helper class inside of the appdomain. This 
				// let's us use that appdomain to call into the virtual directory.
				aspNet = (AspNetInstance) ApplicationHost.CreateApplicationHost(
					typeof(AspNetInstance), "/", appPath);
				aspNetInitialized = true;
			}

			// Points this domain's hosting singleton at the one living in the hosted domain so
			// path mapping works here.
			theHost.SetValue(null, aspNet.HostingEnvironment);
			}

			// Replaces the capability table so the browser reports cookie support without a
			// browser definition file.
			HttpContext.Current.Request.Browser.Capabilities = new System.Collections.Hashtable();
			HttpContext.Current.Request.Browser.Capabilities["cookies"] = "true";

			_mainPage = new Page();
			// Event validation is off so injected postback values are not rejected.
			_mainPage.EnableEventValidation = false;
			_mainForm = new HtmlForm();
			_mainPage.Controls.Add(MainForm);

			// Init runs only after the form is attached, so the form and its children see the Init
			// event.
			CallInit(_mainPage);
		}

		/// <summary>
		/// Order follows the real page lifecycle: restore view state from the previous render, then
		/// post data, Load, and then the changed and postback events.
		/// </summary>
		public void LoadStage()
		{
			// View state exists only after a prior RenderStage, so the first load is not a
			// postback.
			if (saveViewStateCalled)
			{
				LoadControlViewState(_mainPage, savedViewState);
				savedViewState = null;
			}

			if (_mainPage.IsPostBack)
			{
				CallLoadPostData(_mainPage);
			}
			CallOnLoad(_mainPage);
			if (_mainPage.IsPostBack)
			{
				CallRaiseChangedEvents(_mainPage);
			}
		
		}
		/// <summary>
		/// PreRender must precede saving view state, and the tree must be built before Render, as
		/// in a real request; the rendered output is discarded.
		/// </summary>
		public void RenderStage()
		{
			CallPrerender(_mainPage);
			CallBuildProfileTree(_mainPage);
			savedViewState = SaveControlViewState(_mainPage);
			saveViewStateCalled = true;

			CallRender(_mainPage);
		}

		public void CallBuildProfileTree(Control control)
		{
			//Call to BuildTree to enable its output
			Type controlType = control.GetType();
			MethodInfo buildProfileTree = controlType.GetMethod(
				"BuildProfileTree", BindingFlags.Instance | BindingFlags.NonPublic);
			// BuildProfileTree is resolved on the runtime type, with "ROOT" as the parent id.
			buildProfileTree.Invoke(control, new object[] {"ROOT", control.EnableViewState});
		}

		public void CallRender(Control control)
		{
			//Render Page to StringWriter
			Type controlType = typeof(System.Web.UI.Control);
			MethodInfo renderPage = controlType.GetMethod(
				"Render", BindingFlags.Instance | BindingFlags.NonPublic);
			renderPage.Invoke(control, new object[] {new HtmlTextWriter(new StringWriter())});
		}

		/// <summary>
		/// Only queues values; they take effect at the next LoadStage after a RenderStage.
		/// </summary>
		public void RaisePostBackFor(string eventSource, string eventArguments)
		{
			//Add post data to collection
			postCollection["__EVENTTARGET"] = eventSource;
			postCollection["__EVENTARGUMENT"] = eventArguments;
		}

	}
}
