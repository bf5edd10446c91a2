/*
 * Serializable typed list of McPage built on CollectionBase that can keep each page's Parent in
 * step with an owning component. When the collection is created with a parent, Add and Insert give
 * incoming pages that parent, and Remove clears Parent only on a page that still points to it. The
 * public parameterless constructor leaves parent null, so Add and Insert then leave the pages'
 * Parent untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace McScanner.Define.Objects
{
    [Serializable]
    public class McPageCollection : CollectionBase
    {
        private McComponent parent;
        public McPageCollection() { }

        internal McPageCollection(McComponent parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Read-only; an out-of-range index throws, and pages are replaced through Remove and
        /// Insert.
        /// </summary>
        public McPage this[int index]
        {
            get { return this.List[index] as McPage; }
        }

        public McPage Add(McPage value)
        {
            // Parent is assigned before the page enters the list, so a null page throws here when
            // a parent is set.
            if (parent != null)
                value.Parent = parent;
            List.Add(value);
            return value;
        }

        public void AddRange(McPage[] values)
        {
            foreach (McPage value in values)
                Add(value);
        }

        public bool Contains(McPage value)
        {
            return List.Contains(value);
        }

        public int IndexOf(McPage value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, McPage value)
        {
            if (parent != null)
                value.Parent = parent;
            List.Insert(index, value);
        }
        public void Remove(McPage value)
        {
            if (parent == value.Parent)
                value.Parent = null;
            List.Remove(value);
        }
    }


}
