/*
 * Returns the AccountManager singleton's virtualMoney when the singleton exists, and a fixed 1231
 * otherwise.
 */
using UnityEngine;

public class ServerTestData  
{

	public static int GetDiamondNum()
	{
        if (Singleton<AccountManager>.Instance != null)
        {
            return Singleton<AccountManager>.Instance.virtualMoney;
        }
        return 1231;
	}

};
