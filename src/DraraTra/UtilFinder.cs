using System.Collections.Generic;
using UnityEngine;

namespace DraraTra
{
	public class UtilFinder
	{
		/// <summary>
		/// The T components of the object and its children, inactive ones included, whose GameObject
		/// carries the tag.
		/// </summary>
		public static T[] _GetComponentsOfChildrenWithTag<T>(GameObject _parent, string _tag) where T : Component
		{
			List<T> found = new List<T>();
			foreach (T component in _parent.GetComponentsInChildren<T>(true))
			{
				if (component.gameObject.tag == _tag)
					found.Add(component);
			}
			return found.ToArray();
		}
	}
}
