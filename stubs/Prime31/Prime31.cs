// Stand-in for the Prime31 Google billing plugin (GoogleIAB, GoogleIABManager, MonoBehaviourGUI): no store is reached, so nothing is owned and every purchase fails unpaid.
using UnityEngine;

namespace Prime31
{
	/// <summary>The base of the plugin's example screens.</summary>
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public static class GoogleIABManager
	{
		/// <summary>Set when the store reports that the device's Google Play account cannot buy; never set by the stand-in.</summary>
		public static bool IsIncorrectGooglePlayLoginInfo;
	}

	public static class GoogleIAB
	{
		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init");
		}

		/// <summary>Nothing is owned.</summary>
		public static void queryInventory(string[] skus)
		{
			Debug.Log("GoogleIAB.queryInventory: " + skus.Length + " skus, none owned");
		}

		/// <summary>The purchase fails: nothing is paid.</summary>
		public static void purchaseProduct(string sku, string developerPayload)
		{
			Debug.Log("GoogleIAB.purchaseProduct: " + sku + " failed, billing is not available");
		}
	}
}
