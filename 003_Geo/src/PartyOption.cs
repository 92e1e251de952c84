/*
 * Holds one mutable static flag, PARTY_TGS_2016, set to true.
 */
using UnityEngine;

public static class PartyOption {
	/* CONST */
	public static bool PARTY_TGS_2016 = true;
}
