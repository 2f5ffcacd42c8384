/*
 * Treats any network reachability, carrier or local, as internet access.
 */
using UnityEngine;

public class iOSBasicPlugin 
{
	public static bool IsInternet()
	{
        return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
