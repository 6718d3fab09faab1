using System;
using System.Collections;
using System.Security.Permissions;
using System.Threading;
using System.Web.UI;

namespace Telerik.WebControls
{
    /// <summary>
    /// The RadTreeNodeBindingCollection differs from the normal RadControlCollection in
    /// that it tracks the "default binding" - the one binding with an empty
    /// DataMember set and no depth set to use when no other suitable binding
    /// can be found.
    /// </summary>
    public sealed class RadTreeNodeBindingCollection : StateManagedCollection
    {
        /// <summary>
        /// The only item type the state-managed collection creates when it restores items from page
        /// state.
        /// </summary>
        private static readonly Type[] knownTypes = new Type[] { typeof(RadTreeNodeBinding) };
        /// <summary>
        /// Fallback binding used when GetBinding finds no better candidate. It is maintained by
        /// OnValidate, OnRemoveComplete and OnClear.
        /// </summary>
        private RadTreeNodeBinding _defaultBinding;
        private RadTreeView _owner;

        /// <summary>
        /// Gets RadTreeNodeBinding from Indexer
        /// </summary>
        public RadTreeNodeBinding this[int i]
        {
            get
            {
                return (RadTreeNodeBinding)((IList)this)[i];
            }
            set
            {
                ((IList)this)[i] = value;
            }
        }

        /// <summary>
        /// Creates new instance of RadTreeNodeBindingCollection
        /// </summary>
        private RadTreeNodeBindingCollection()
        {
        }
        /// <summary>
        /// Creates new instance of RadTreeNodeBindingCollection
        /// </summary>
        internal RadTreeNodeBindingCollection(RadTreeView owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the index of a given RadTreeNodeBinding
        /// </summary>
        public int IndexOf(RadTreeNodeBinding value)
        {
            return ((IList)this).IndexOf(value);
        }

        /// <summary>
        /// Copies the contents of the collection to an array of RadTreeNodeBinding
        /// </summary>
        public void CopyTo(RadTreeNodeBinding[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        /// <summary>
        /// Adds a new binding to the collection
        /// </summary>
        /// <returns>The index at which the new binding was added.</returns>
        public int Add(RadTreeNodeBinding binding)
        {
            return ((IList)this).Add(binding);
        }

        /// <summary>
        /// Inserts a binding at a given index
        /// </summary>
        public void Insert(int index, RadTreeNodeBinding binding)
        {
            ((IList)this).Insert(index, binding);
        }

        /// <summary>
        /// Removes the specified binding
        /// </summary>
        public void Remove(RadTreeNodeBinding binding)
        {
            ((IList)this).Remove(binding);
        }

        /// <summary>
        /// Removes a binding at the given index
        /// </summary>
        public void RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        /// <summary>
        /// Indicates if a specified RadTreeNodeBinding exists in the collection
        /// </summary>
        public bool Contains(RadTreeNodeBinding binding)
        {
            return ((IList)this).Contains(binding);
        }

        /// <summary>
        /// Creates a new Data Binding 
        /// </summary>
        protected override object CreateKnownType(int index)
        {
            // Called while page state is restored. There is only one known type, so the index is
            // ignored.
            return new RadTreeNodeBinding();
        }

        /// <summary>
        /// Picks the first binding with no depth and no DataMember, or null if there is none.
        /// </summary>
        private void FindDefaultBinding()
        {
            _defaultBinding = null;
            foreach (RadTreeNodeBinding binding in this)
            {
                if (binding.Depth == -1 && binding.DataMember.Length == 0)
                {
                    _defaultBinding = binding;
                    return;
                }
            }
        }

        /// <summary>
        /// Ranks candidates for a node's data member and depth. An exact depth and member match
        /// wins at once. Next comes a binding whose member matches and whose depth is -1, then a
        /// binding at the right depth with an empty member. The fallback binding is used last.
        /// </summary>
        internal RadTreeNodeBinding GetBinding(string dataMember, int depth)
        {

            RadTreeNodeBinding defaultBinding = null;
            int defaultBindingQuality = 0;
            // An empty member is turned into null. String.Compare sorts null before "", so a
            // binding whose DataMember is empty does not count as an exact match here.
            if (dataMember != null &&
                dataMember.Length == 0)
            {
                dataMember = null;
            }
            foreach (RadTreeNodeBinding binding in this)
            {
                if (binding.Depth == depth)
                {
                    if (String.Compare(binding.DataMember, dataMember, true, Thread.CurrentThread.CurrentCulture) == 0)
                    {
                        return binding;
                    }
                    // A depth match with an empty member is kept as the weakest candidate, quality
                    // 1, but only if nothing better was found yet.
                    if (defaultBindingQuality < 1 &&
                        binding.DataMember.Length == 0)
                    {
                        defaultBinding = binding;
                        defaultBindingQuality = 1;
                    }
                }
                else if (String.Equals(binding.DataMember, dataMember, StringComparison.CurrentCultureIgnoreCase) &&
                    defaultBindingQuality < 2 && binding.Depth == -1)
                {
                    defaultBinding = binding;
                    defaultBindingQuality = 2;
                }
            }
            // Reached only when no binding in the loop matched. The fallback is recomputed before
            // it is returned.
            if (defaultBinding == null && _defaultBinding != null)
            {
                if (_defaultBinding != null || _defaultBinding.DataMember.Length != 0)
                {
                    FindDefaultBinding();
                }
                return _defaultBinding;
            }
            return defaultBinding;
        }
        /// <summary>
        /// Gets known types of the Data Binding StateBag
        /// </summary>
        protected override Type[] GetKnownTypes()
        {
            return knownTypes;
        }

        /// <summary>
        /// Clears the default binding
        /// </summary>
        protected override void OnClear()
        {
            // Without this, the fallback would keep pointing at a binding that is no longer in the
            // collection.
            _defaultBinding = null;
        }

        /// <summary>
        /// Looks for a new default binding when the current one is removed
        /// </summary>
        /// <param name="index">The object index</param>
        /// <param name="value">The removed object</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // Only removing the current fallback forces a rescan. Any other removal leaves it
            // unchanged.
            if (value == _defaultBinding)
            {
                FindDefaultBinding();
            }
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            RadTreeNodeBinding binding = value as RadTreeNodeBinding;
            // Every binding with an empty DataMember that passes validation becomes the fallback,
            // whatever its Depth, so the last one added wins.
            if (binding != null && binding.DataMember.Length == 0)
            {
                _defaultBinding = binding;
            }
        }
        /// <summary>
        /// Sets the data binding dirty
        /// </summary>
        protected override void SetDirtyObject(object o)
        {
            // Lets the base collection mark each binding dirty when the whole collection must be
            // saved.
            if (o is RadTreeNodeBinding)
            {
                ((RadTreeNodeBinding)o).SetDirty();
            }
        }
    }
}
