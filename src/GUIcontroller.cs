/*
 * Refreshes the HUD on every GUI event: it enables the three icons and three texts, sizes the
 * icons to the screen, and copies J3's health, ammo and missile ammo into the texts while J3
 * exists.
 */
using UnityEngine;

public class GUIcontroller : MonoBehaviour {
	public GUITexture health;
	public GUITexture bullet;
	public GUITexture missle;
	public GUIText textHealth;
	public GUIText textAmmo;
	public GUIText textMissleAmmo;
	public GameObject lockOnGUI;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	
	}

	void OnGUI(){
		GamePlayIconVisibility(true);
	}
	
	private void GamePlayIconVisibility(bool visible){
		bullet.enabled = visible;
		health.enabled = visible;
		missle.enabled = visible; 
		textHealth.enabled = visible;
		textAmmo.enabled = visible;
		textMissleAmmo.enabled = visible;
		// Integer division sizes the icons, so a 1920x1080 screen gives 160x135 pixel icons.
		Rect iconRect = new Rect(0f,0f, (Screen.width / 12), (Screen.height / 8));
		bullet.pixelInset = iconRect;
		health.pixelInset = iconRect;
		missle.pixelInset = iconRect;
		
		// Without J3, the texts keep their last values.
		if(GameObject.Find("J3") != null){
			textHealth.text = GameObject.Find("J3").GetComponent<J3>().GetHealth().ToString();
			textAmmo.text = GameObject.Find("J3").GetComponent<J3>().GetAmmo().ToString();			
			textMissleAmmo.text = GameObject.Find("J3").GetComponent<J3>().GetMissleAmmo().ToString();			
		}
		
	}
}
