<%@ Page Language="C#" %>
<%@ Register TagPrefix="rad" Namespace="Telerik.WebControls" Assembly="RadTreeView" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Telerik.WebControls" %>
<script runat="server">
	// The second tree is bound to a self-referencing table: ParentID points at the parent's ID.
	void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("ParentID", typeof(int));
			table.Columns.Add("Text");
			table.Rows.Add(new object[] { 1, DBNull.Value, "Europe" });
			table.Rows.Add(new object[] { 2, 1, "Bulgaria" });
			table.Rows.Add(new object[] { 3, 2, "Sofia" });
			table.Rows.Add(new object[] { 4, 1, "Norway" });
			table.Rows.Add(new object[] { 5, DBNull.Value, "Asia" });
			table.Rows.Add(new object[] { 6, 5, "Japan" });
			TableTree.DataSource = table;
			TableTree.DataBind();
		}
	}

	void Tree_NodeClick(object sender, RadTreeNodeEventArgs e)
	{
		Clicked.Text = e.NodeClicked.Text;
	}
</script>
<html>
<head runat="server">
	<title>Tree view example</title>
</head>
<body>
	<form id="Form1" runat="server">
		<p>Clicked node: <asp:Label ID="Clicked" runat="server" /></p>

		<h3>Declared in markup</h3>
		<rad:RadTreeView ID="MarkupTree" runat="server" OnNodeClick="Tree_NodeClick">
			<Nodes>
				<rad:RadTreeNode Text="Documents" ImageUrl="Img/Folder.gif" Expanded="true">
					<Nodes>
						<rad:RadTreeNode Text="Letters">
							<Nodes>
								<rad:RadTreeNode Text="To the bank" />
								<rad:RadTreeNode Text="To a friend" />
							</Nodes>
						</rad:RadTreeNode>
						<rad:RadTreeNode Text="This page again" NavigateUrl="Default.aspx" ToolTip="A link" />
					</Nodes>
				</rad:RadTreeNode>
				<rad:RadTreeNode Text="Pictures" />
			</Nodes>
		</rad:RadTreeView>

		<h3>Bound to a DataTable</h3>
		<rad:RadTreeView ID="TableTree" runat="server" DataFieldID="ID" DataFieldParentID="ParentID"
			DataTextField="Text" OnNodeClick="Tree_NodeClick" />

		<h3>Bound to an XmlDataSource</h3>
		<asp:XmlDataSource ID="Catalog" runat="server">
			<Data>
				<Catalog Name="Books">
					<Genre Name="Fiction">
						<Book Title="The first novel" />
						<Book Title="The second novel" />
					</Genre>
					<Genre Name="Poetry">
						<Book Title="Collected poems" />
					</Genre>
				</Catalog>
			</Data>
		</asp:XmlDataSource>
		<rad:RadTreeView ID="XmlTree" runat="server" DataSourceID="Catalog" OnNodeClick="Tree_NodeClick">
			<DataBindings>
				<rad:RadTreeNodeBinding DataMember="Catalog" TextField="Name" />
				<rad:RadTreeNodeBinding DataMember="Genre" TextField="Name" />
				<rad:RadTreeNodeBinding DataMember="Book" TextField="Title" />
			</DataBindings>
		</rad:RadTreeView>
	</form>
</body>
</html>
