using UnityEngine;

public class MoveToCursor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
				// Needs a camera tagged MainCamera, or Camera.main is null.
				Vector3 objectPosition = transform.position;		// 対象物の3次元座標を取得
				Vector3 screenPoint = Camera.main.WorldToScreenPoint(objectPosition);//3D座標から2D座標に変換
				// Reusing screenPoint.z keeps the object's depth; at 10 units away it stays 10 units away.
				Vector3 pointerPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);//スクリーン座標に変換
				Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pointerPoint);		//2D座標をワールド座標に変換
				transform.position = worldPoint;		//対象物の座標に代入
	}
}
