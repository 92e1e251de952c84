/*
 * Equality comparer for EditProjectilePriority that tests with == and hashes by the value cast to
 * int, so equal values share a hash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EditProjectilePriorityComparer : IEqualityComparer<EditProjectilePriority>
{
	public bool Equals(EditProjectilePriority _x, EditProjectilePriority _y)
	{
		return _x == _y;
	}

	public int GetHashCode(EditProjectilePriority _obj)
	{
		return (int)_obj;
	}
}
