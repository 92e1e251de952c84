/*
 * Builds index-aligned arrays of IDs and name pairs from two lists. Each pair's move name is
 * derived through SetPlayerMoveName on construction, and again whenever GetNamesPairs returns a
 * shallow copy of the array.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationIDandNamesPair {
	public readonly int[] IDs;
	public AnimationNamesPair[] names;

	public AnimationIDandNamesPair(List<string> _list_names, List<int> _list_ids) {
		IDs = _list_ids.ToArray();

		names = new AnimationNamesPair[_list_names.Count];
		for(int i = 0; i < names.Length; i++) {
			names[i] = new AnimationNamesPair(_list_names[i]);
			names[i].SetPlayerMoveName();
		}
	}

	/**
	 * ペアのAnimation名を取得
	 */
	public AnimationNamesPair[] GetNamesPairs() {
		foreach(AnimationNamesPair pair in names) {
			pair.SetPlayerMoveName();
		}
		return names.Clone() as AnimationNamesPair[];
	}
}
