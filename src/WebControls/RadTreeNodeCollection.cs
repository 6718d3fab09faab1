using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace Telerik.WebControls
{
	/// <summary>
	/// Collection [items] of the RadTreeView
	/// </summary>
	public class RadTreeNodeCollection : System.Collections.CollectionBase, IStateManager
	{
        // Properties
        /// <summary>
        /// Gets the RadTreeView the collection belongs to
        /// </summary>
        internal RadTreeView TreeView
        {
            get
            {
                return _treeView;
            }
        }

        // Methods
        public RadTreeNodeCollection(IRadTreeNodeContainer owner)
        {
            _owner = owner;
        }
        /// <summary>
        /// Adds specified RadTreeNode to the Collection
        /// </summary>
        public void Add(RadTreeNode item)
        {
            AddAt(this.List.Count, item, false);
        }
        /// <summary>
        /// Adds array of RadTreeNode
        /// </summary>
        public void AddRange(RadTreeNode[] items)
        {
            if (items != null)
			{				
                foreach (RadTreeNode item in items)
				{
                    this.Add(item);
				}
			}
        }
        /// <summary>
        /// Inserts an item in the collection at a specified index
        /// </summary>
        /// <param name="index">The index where to insert the item</param>
        /// <param name="item">The item to be inserted</param>
        public void Insert(int index, RadTreeNode item)
        {
            this.AddAt(index, item, true);
        }

        /// <summary>
        /// Internal method for addition items in the collection
        /// </summary>
        /// <param name="index">The index where to add the item</param>
        /// <param name="item">The item to add</param>
        /// <param name="regenerateIds">Regenerates ids if true</param>
        private void AddAt(int index, RadTreeNode item, bool regenerateIds)
        {
            // The list insert comes first so IndexOf in GenerateItemId sees the new position; Add
            // passes the end index, so no other item shifts and only the new one needs an id.
            this.List.Insert(index, item);
            this.GenerateItemId(item);
            if (regenerateIds)
            {
                // Insert can shift later items, so every id is rebuilt from its position:
                // inserting at 0 into three nodes makes them t0..t3, the old t0 becoming t1.
                RegenerateItemsId();
            }
            // A node already owned here is not re-added to the owner's Controls; for a new owner
            // it is placed at the control index given by item.Index.
            if (item.Owner != _owner)
            {
                item.Owner = this._owner;
                ((Control)this._owner).Controls.AddAt(item.Index, item);
            }

            // Nodes added before the collection has a tree view stay unattached until SetUpNodes
            // runs and sets _treeView.
            if (this._treeView != null)
            {
                SetUpNodes(this._treeView);
            }

            // A node added after tracking started is tracked and marked dirty, so its whole state
            // is saved, not just later changes.
            if (this._isTrackingViewState)
            {
                this.TrackTreeViewItemState(item);
            }
        }

        /// <summary>
        /// Method for addition of data bound items in the collection
        /// </summary>
        /// <param name="item">The item to add</param>
        /// <param name="dataObject">Object from datasource</param>
        internal void AddDataBoundItem(RadTreeNode item, object dataObject)
        {
            this.List.Add(item);
            this.GenerateItemId(item);
            // The child's own collection gets the tree view directly, so its later data-bound
            // children can reach SetUpTreeViewNode.
            item.Nodes._treeView = this._treeView;
            // Only a node with no owner is set up with the data object; a node that already has
            // one is listed and given an id only, and not added to the owner's Controls here.
            if (item.Owner == null)
            {
                item.Owner = this._owner;
                this._treeView.SetUpTreeViewNode(_owner, item, dataObject, true);
            }
            if (this._isTrackingViewState)
            {
                this.TrackTreeViewItemState(item);
            }
        }

        /// <summary>
        /// Regenerates ids of the childrens
        /// </summary>
        private void RegenerateItemsId()
        {
            foreach (RadTreeNode item in this)
            {
                GenerateItemId(item);
            }
        }

        /// <summary>
        /// Generates id for specified RadTreeNode
        /// </summary>
        private void GenerateItemId(RadTreeNode item)
        {
            // Ids are set only while a request is running; outside one the node keeps whatever id
            // it had.
            if (HttpContext.Current != null)
            {
                item.SetID("t" + this.IndexOf(item));
            }
        }

        /// <summary>
        /// Gets the index of the specified RadTreeNode
        /// </summary>
        public int IndexOf(RadTreeNode item)
        {
            return this.List.IndexOf(item);
        }

        /// <summary>
        /// Determines whether the collection contains specified RadTreeNode
        /// </summary>
        public bool Contains(RadTreeNode item)
        {
            return this.List.Contains(item);
        }

        /// <summary>
        /// Removes specified RadTreeNode from the collection
        /// </summary>
        public void Remove(RadTreeNode item)
        {
            // An item not in the collection gives index -1, which the indexer in RemoveAt rejects
            // with an exception.
            this.RemoveAt(this.IndexOf(item));
        }

        /// <summary>
        /// Removes RadTreeNode from specified index
        /// </summary>
        public void RemoveAt(int index)
        {
            // Owner is cleared and the control detached before the list entry goes, since both use
            // this[index].
            this[index].Owner = null;
            ((Control)_owner).Controls.Remove(this[index]);
            this.List.RemoveAt(index);
            // Later items move down one place, so all ids are rebuilt to match their new
            // positions.
            this.RegenerateItemsId();
        }

        /// <summary>
        /// Clears the collection
        /// </summary>
        public new void Clear()
        {
            // Remove control from the owner's ControlCollection
            foreach (RadTreeNode item in this.List)
            {
                item.Owner = null;
                ((Control)_owner).Controls.Remove( item );
            }
            // Owners of the removed nodes are cleared, as in RemoveAt, so a node added back is
            // placed in the owner's Controls again; ids are not rebuilt.
            this.List.Clear();
        }
        
		/// <summary>
		/// Gets or sets specified RadTreeNode
		/// </summary>
		public RadTreeNode this[int index]
		{
            get
            {
                return ((RadTreeNode)(this.List[index]));
            }
            set
            {
                // The setter only replaces the list entry; it sets no id, owner or tree view.
                this.List[index] = value;
            }
        }


        
		
		#region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this._isTrackingViewState;
            }
        }

        /// <summary>
        /// Loads the view state of the items in the collection
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] nodeStates = (object[])savedState;
                // Saved entries pair with existing nodes by position; only the shorter length is
                // loaded here.
                int pairedCount = Math.Min(this.List.Count, nodeStates.Length);
                for (int i = 0; i < pairedCount; i++)
                {
                    ((IStateManager)this[i]).LoadViewState(nodeStates[i]);
                }
                // Extra saved entries become new nodes through Add, so they get ids, the owner and
                // tracking as usual; null entries are skipped and make no node.
                for (int j = this.List.Count; j < nodeStates.Length; j++)
                {
                    if (nodeStates[j] != null)
                    {
                        RadTreeNode item = new RadTreeNode();
                        this.Add(item);
                        ((IStateManager)item).LoadViewState(nodeStates[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the state of the items in the collection
        /// </summary>
        object IStateManager.SaveViewState()
        {
            int count = this.List.Count;
            // Each slot matches the node's position, which LoadViewState relies on when pairing
            // entries back.
            object[] nodeStates = new object[count];
            bool dirty = false;
            for (int i = 0; i < count; i++)
            {
                nodeStates[i] = ((IStateManager)this.List[i]).SaveViewState();
                if (nodeStates[i] != null)
                {
                    dirty = true;
                }
            }
            // If no node has state to save, null is returned instead of an array of nulls.
            if (!dirty)
            {
                return null;
            }
            return nodeStates;
        }

        /// <summary>
        /// Tracks the state of the items in the collection
        /// </summary>
        void IStateManager.TrackViewState()
        {
            this._isTrackingViewState = true;
            int count = this.List.Count;
            for (int i = 0; i < count; i++)
            {
                this.TrackTreeViewItemState(this[i]);
            }
        }

        /// <summary>
        /// Tracks the state of specified item
        /// </summary>
        private void TrackTreeViewItemState(RadTreeNode item)
        {
            ((IStateManager)item).TrackViewState();
            // Marking the node dirty makes its full state saved, so a node added after tracking
            // can be rebuilt on postback.
            item.SetDirty();
        }

        #endregion

       




		internal void SetUpNodes(RadTreeView treeView)
		{
            // The tree view is stored before the walk so later adds to this collection call
            // SetUpNodes too.
            _treeView = treeView;
			foreach(RadTreeNode node in this)
			{
				// Nodes already attached to a tree view are not set up again, but their children
				// are still walked.
				if (node.TreeView == null)
				{
					_treeView.SetUpTreeViewNode(_owner, node, null, false);
				}
					node.Nodes.SetUpNodes(treeView);
			}
		}

        /// <summary>
        /// Finds node by specified text
        /// </summary>
        public RadTreeNode FindNodeByText(string text)
        {
            foreach (RadTreeNode node in this)
            {
                // Matching is exact and case-sensitive; the first match in collection order wins
                // and only direct children are searched.
                if (node.Text == text)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds node by specified value
        /// </summary>
        public RadTreeNode FindNodeByValue(string value)
        {
            foreach (RadTreeNode node in this)
            {
                if (node.Value == value)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds node by specified url
        /// </summary>
        public RadTreeNode FindNodeByUrl(string url)
        {
            foreach (RadTreeNode node in this)
            {
                // The node's link is resolved before the compare, so url must be given in resolved
                // form.
                if (node.ResolveUrl(node.NavigateUrl) == url)
                {
                    return node;
                }
            }
            return null;
        }
        #region Private fields

        /// <summary>
        /// The RadTreeView the collection belongs to
        /// </summary>
		private RadTreeView _treeView;

        /// <summary>
        /// Owner of the collection
        /// </summary>
        private IRadTreeNodeContainer _owner;

        /// <summary>
        /// Determines whether to track the state
        /// </summary>
        private bool _isTrackingViewState = false;

        #endregion
	}

}
