using System;
using System.Collections;

namespace McScanner.Define.Objects
{
	/// <summary>
	/// Обьекты для печати
	/// </summary>
	[Serializable]
	public class McControlCollection : CollectionBase
	{
		private McComponent parent;

		public McControlCollection()
		{
		}

		internal McControlCollection(McComponent parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Returns null when the item at the index is not an McControl.
		/// </summary>
		public McControl this[int index]
		{
			get { return List[index] as McControl; }
		}

		/// <summary>
		/// Assigns the owner, then either appends the control or, for McField only, inserts it in
		/// key order.
		/// </summary>
		public McControl Add(McControl value)
		{
			if (parent != null)
				value.Parent = parent;

			if (value.GetType() != typeof(McField))
			{
				List.Add(value);

				return value;
			}

			// sort field for paint in same order as crystal.Во избежания перекрытий рисунка границы ячейками их стоит сортировать.
			string compare;
			string current = Common.BuildKey(value);
			// ищем первый объект, ДЕЙСТВИТЕЛЬНО выше нашего
			// поиск выполняется при добавлении нового обьекта O(n), иначе сортировка какая-либо O(n^2)
			int index;
			for (index = 0; index < List.Count; index++)
			{
				compare = Common.BuildKey(List[index] as McControl);
				// The new field goes before the first element whose key is greater or equal, so
				// among equal keys the newest is placed first.
				if (current.CompareTo(compare) <= 0)
					break;
			}
			if (index < List.Count)
			{
				List.Insert(index, value);
			}
			else
			{
				List.Add(value);
			}

			return value;
		}

		public void AddRange(McControl[] values)
		{
			foreach (McControl obj in values)
				Add(obj);
		}

		public bool Contains(McControl value)
		{
			return List.Contains(value);
		}

		public int IndexOf(McControl value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert places the control exactly at the index and skips the key ordering that Add
		/// applies to fields.
		/// </summary>
		public void Insert(int index, McControl value)
		{
			if (parent != null)
				value.Parent = parent;

			List.Insert(index, value);
		}

		public void Remove(McControl value)
		{
			// Parent is cleared only when the control belongs to this collection's owner.
			if (parent == value.Parent)
				value.Parent = null;

			List.Remove(value);
		}
	}
}
