/*
 * A generic list that raises ElementAdded and ElementRemoved when items go in or out through its
 * own add and remove methods. These methods hide the List<T> ones with new rather than overriding
 * them. A call made through a List<T> reference therefore runs the base method and raises no
 * event.
 */
using System;
using System.Collections.Generic;
using Structure;



namespace Structure
{
    #region

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// Event arguments carry the element as object, so handlers have to cast it back to T.
    /// </summary>
    class NodeList<T> : List<T>
    {
        public delegate void ElementAddedEventHandler(object sender, NodeListEventArgs e);
        public class NodeListEventArgs : EventArgs
        {
            public object Element { get; set; }
        }
        public event ElementAddedEventHandler ElementAdded;

        public delegate void ElementRemovedEventHandler(object sender, NodeListEventArgs e);
        public event ElementRemovedEventHandler ElementRemoved;

        /// <summary>
        /// The event fires after the item is stored, so a handler already sees it in the list.
        /// </summary>
        new public void Add(T item)
        {
            base.Add(item);

            if (ElementAdded != null)
            {
                NodeListEventArgs eventArgs = new NodeListEventArgs();
                eventArgs.Element = item;
                ElementAdded(this, eventArgs);
            }
        }

        /// <summary>
        /// Unlike Add, the events fire before the items are stored, so handlers do not find them in
        /// the list yet. The collection is enumerated twice, once for the events and once for the
        /// base add.
        /// </summary>
        new public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                if (ElementAdded != null)
                {
                    NodeListEventArgs eventArgs = new NodeListEventArgs();
                    eventArgs.Element = item;
                    ElementAdded(this, eventArgs);
                }
            }

            base.AddRange(collection);
        }

        new public void RemoveAt(int index)
        {
            // The element is read first because after the removal the index points at a different
            // item or is out of range.
            Object o = this[index];

            base.RemoveAt(index);

            if (ElementRemoved != null)
            {
                NodeListEventArgs eventArgs = new NodeListEventArgs();
                eventArgs.Element = o;
                ElementRemoved(this, eventArgs);
            }
        }

        new public void Remove(T item)
        {
            // The base result is ignored, so ElementRemoved is raised even when the item was not
            // in the list.
            base.Remove(item);

            if (ElementRemoved != null)
            {
                NodeListEventArgs eventArgs = new NodeListEventArgs();
                eventArgs.Element = item;
                ElementRemoved(this, eventArgs);
            }
        }

        /// <summary>
        /// Events fire while the elements are still in place; RemoveRange(2, 3) raises them for
        /// indices 2, 3 and 4, then removes all three at once.
        /// </summary>
        new public void RemoveRange(int index, int count)
        {
            for (int i = index; i < (index + count); i++)
            {
                if (ElementRemoved != null)
                {
                    Object o = this[i];
                    NodeListEventArgs eventArgs = new NodeListEventArgs();
                    eventArgs.Element = o;
                    ElementRemoved(this, eventArgs);
                }
            }

            base.RemoveRange(index, count);
        }

        new public void RemoveAll(Predicate<T> match)
        {
            throw new NotImplementedException("This function is not implemented in NodeList");
        }

        /// <summary>
        /// Every element is reported from index 0 upward before the list is emptied.
        /// </summary>
        new public void Clear()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (ElementRemoved != null)
                {
                    Object o = this[i];
                    NodeListEventArgs eventArgs = new NodeListEventArgs();
                    eventArgs.Element = o;
                    ElementRemoved(this, eventArgs);
                }
            }
            base.Clear();
        }

    }
}
