/*
 * Walks an IList from its last element to its first without copying it. Each foreach gets a fresh
 * enumerator whose index counts down from Count.
 */
namespace McScanner.Tools
{
   using System;
   using System.Collections;

   internal class ListReverser : IEnumerable
   {
      private IList _List = null ;

      internal ListReverser( IList itsList )
      {
         this._List = itsList ;
      }

      public virtual IEnumerator GetEnumerator()
      {
         return new ReverseListEnumerator (this._List);
      }

      #region   ReverseListEnumerator
      /// <summary>
      /// Summary description for ReverseListEnumerator.
      /// </summary>
      [Serializable]
      private sealed class ReverseListEnumerator : IEnumerator, ICloneable
      {
	 private int _index;

	 private IList _List;

	 internal ReverseListEnumerator(IList itsList)
	 {
		this._List = itsList;
		// Starting at Count puts the position one past the end, which is before the first element
		// in reverse order.
		this._index = itsList.Count;
	 }

	 public object Current
	 {
		get
		{
			// An index still at Count means MoveNext has not been called yet.
			if (this._index >= this._List.Count) 
			{
				throw new InvalidOperationException("InvalidOperation_EnumNotStarted");
			}
			if (this._index < 0) 
			{
				throw new InvalidOperationException("InvalidOperation_EnumEnded");
			}
			return this._List[this._index];
		}
	 }

	 public object Clone()
	 {
		// The copy keeps its own index but shares the same list.
		return MemberwiseClone();
	 }

	 public bool MoveNext()
	 {
		// For three items the index goes 3, 2, 1, 0, returning true three times, then reaches -1
		// and returns false; after that, calls stay false without moving.
		if (this._index >= 0)
		{
			this._index--;
			return (this._index >= 0);
		}
		return false;
	 }

	 public void Reset()
	 {
		this._index = this._List.Count;
	 }
      } // class ReverseListEnumerator
       #endregion
   }
  }
