/*
 * Connects the Batch plugin's unlock events to the game's premium state. Init stores the
 * GUIManager, subscribes the handlers, starts the plugin and then requests a restore. The handlers
 * use guiManager, so Init must run before any event fires. An offer with a reward_message also
 * shows an Android alert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using Batch;

public class BatchManager : MonoBehaviour {
	
	/// <summary>
	/// Init dereferences this without a check, so it must be assigned before Init is called.
	/// </summary>
	public BatchPlugin BatchPlugin;
	
	private GUIManager guiManager;
	
	void BatchRedeemAutomaticOffer(Offer offer){
		
		foreach(Feature feature in offer.Features){
			
			String reference = feature.Reference;
            String value = feature.Value;
			
			Debug.Log("Batch redeem: " + reference);
			
			
			// The match is a case-insensitive substring test, so any reference containing the word
			// grants premium; the isPremium check avoids activating it twice.
			if(reference.ToLower().Contains("premium")){
				if(!guiManager.mData.isPremium()){
					guiManager.ActivatePremium();
				}
			}
		}
		
		if (offer.AdditionalParameters.ContainsKey("reward_message")) {
		    // The handler is added for each alert and removed again in OnAlertClose, so repeated
		    // offers don't stack handlers.
		    EtceteraAndroidManager.alertButtonClickedEvent += OnAlertClose;
		    EtceteraAndroid.showAlert("Special reward", offer.AdditionalParameters["reward_message"], "Cool!");
        }
	}
	
	void BatchRestore(List<Feature> features){
        foreach (Feature feature in features){
			
			if(feature.Reference.ToLower().Contains("premium")){
				if(!guiManager.mData.isPremium()){
					guiManager.ActivatePremium();
				}
			}
			
        }
    }
	void BatchRestoreFailed(FailReason reason){
        Debug.Log("Batch restore failed because of: " + reason);
    }
	
	
	public void Init(GUIManager guiManager){
		
		Debug.Log("Initializing Batch");
		
		this.guiManager = guiManager;
		
		BatchPlugin.Unlock.RedeemAutomaticOffer += BatchRedeemAutomaticOffer;
		BatchPlugin.Unlock.RestoreSuccess += BatchRestore;
        BatchPlugin.Unlock.RestoreFailed += BatchRestoreFailed;
        
        Config config = new Config();
        config.AndroidAPIKey = "YOUR_ANDROID_API_KEY";
        config.IOSAPIKey = "YOUR_IOS_API_KEY";
        BatchPlugin.StartPlugin(config);
        
        StartCoroutine(RestoreAsync());
		
	}
	
	
	IEnumerator RestoreAsync()
    {
        /* restore all the features the user owns on your store */
		BatchPlugin.Unlock.Restore();

        yield return null;
    }
	
	void OnAlertClose( string result ) {
		EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertClose;
	}
	
}
