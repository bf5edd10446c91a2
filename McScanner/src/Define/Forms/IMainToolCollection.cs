/*
 * Typed list of IMainTool items built on CollectionBase; each member forwards to the inner List,
 * so an index out of range throws the usual ArgumentOutOfRangeException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using McScanner.Define.Forms;

namespace McScanner.Define.Forms
{
    public class IMainToolCollection : CollectionBase
    {
        public IMainToolCollection() { }
        public IMainTool this[int index]
        {
            // The as cast returns null for a stored item that is not an IMainTool instead of
            // throwing.
            get { return this.List[index] as IMainTool; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Adds the array's items in order through the single-item Add; a null array throws when
        /// enumerated.
        /// </summary>
        public void Add(IMainTool[] values)
        {
            foreach (IMainTool value in values)
                Add(value);
        }

        public IMainTool Add(IMainTool value)
        {
            this.List.Add(value);
            return value;
        }

        public bool Contains(IMainTool value)
        {
            return List.Contains(value);
        }

        public int IndexOf(IMainTool value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, IMainTool value)
        {
            List.Insert(index, value);
        }

        public void Remove(IMainTool value)
        {
            List.Remove(value);
        }



    }
}
