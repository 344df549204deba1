/*
 * Stand-in for UnityScript's runtime library (UnityScript.Lang), which no registry serves: the
 * members that the scripts compiled from UnityScript call.
 */
using System.Collections;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable list.</summary>
	public class Array : CollectionBase
	{
		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index)
					InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int length
		{
			get { return Count; }
		}

		public void push(object value)
		{
			InnerList.Add(value);
		}

		public void Push(object value)
		{
			push(value);
		}

		public static implicit operator Array(System.Array items)
		{
			Array array = new Array();
			foreach (object item in items)
				array.push(item);
			return array;
		}
	}
}
