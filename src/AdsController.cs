using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class AdsController : MonoBehaviour {
	int health;
	AdMobUIManager adMobUIManager;
	GameObject adMobUIManagerObj;
	// Use this for initialization
	void Start () {
		// Needs an active object named AdMobUIManager in the scene before Start.
		adMobUIManagerObj = GameObject.Find ("AdMobUIManager");
		adMobUIManager = adMobUIManagerObj.GetComponent<AdMobUIManager>();
		adMobUIManager.CreateSmallbanner2();
	}
	
	// Update is called once per frame
	void Update () {
		// The result is checked every frame while J3 exists, not only when health or enemies change.
		if (GameObject.Find("J3") != null) WinCondition();
	}


	private void WinCondition(){
		health = GameObject.Find("J3").GetComponent<J3>().GetHealth();
		// Defeat is checked first, so zero health loads scene 3 even if no enemies are left.
		if(health < 1){
			
			adMobUIManager.OnGameAd();
			// Scene indexes follow Build Settings order; reordering scenes changes where this
			// goes.
			Application.LoadLevel(3);
		}else
		if(GameObject.Find("eyeBot") == null && GameObject.Find("SentryGun") == null && GameObject.Find("mAssaultTroop") == null){
			adMobUIManager.OnGameAd();
			Cam.gameState = "victory";
			Application.LoadLevel(2);
		}
	}
}
