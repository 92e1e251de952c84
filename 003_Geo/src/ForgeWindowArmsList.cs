/*
 * Declares a plain class whose three private methods have empty bodies.
 */
using UnityEngine;

public class ForgeWindowArmsList {
	private void Awake ()
	{
	
	}

	private void Start ()
	{
	
	}
	
	private void Update ()
	{
	
	}
}
