/*
 * Wraps the GoogleIAB plugin's setup, inventory query and purchase calls behind a lazily created
 * singleton component, logging each call through NSDebug.
 */
using UnityEngine;
using Prime31;

namespace Prime31
{
	public class IABUIManager : MonoBehaviourGUI
	{
		[HideInInspector]
		public static IABUIManager _instance;
		
		public static IABUIManager Instance 
		{
			get {
				
				// The first access searches the scene for an existing component and creates a new
				// GameObject carrying one only if none is found, so later calls reuse that
				// instance.
				if(null == _instance)
				{
					
					// Find
					_instance = FindObjectOfType(typeof(IABUIManager)) as IABUIManager;
										
					// Instantiate
					if(null == _instance)
						_instance = new GameObject("IABUIManager", typeof(IABUIManager)).GetComponent<IABUIManager>();
					
				}
				
				return _instance;
				
			}
		}
		
		
		public void init()
		{
			string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			
			NSDebug.DebugLog("GoogleIAB.init(key)");
			GoogleIAB.init( key );
		}
		
		public void queryInventory()
		{
			// This overload takes its SKU list from the shared GameInfo billing data.
			queryInventory(ns.Single<GameInfo>.Instance.Billing.GetSkus_ForAndroid());
		}
		
		public void queryInventory(string[] skus)
		{

			// query inventory
			GoogleIAB.queryInventory( skus );

			NSDebug.DebugLog("IABUIMAN ::  public void queryInventory(string[] skus)");
		}



		public void purchaseProduct( string sku, string developerPayload )
		{

			GoogleIAB.purchaseProduct( sku, developerPayload );

			NSDebug.DebugLog("IABUIMAN ::  public void purchaseProduct(string sku, string developerPayload)");
			
		}

	
	}
}
