using UnityEngine;

public class MoveToCursor : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
				// Needs a camera tagged MainCamera, or Camera.main is null.
				Vector3 v3 = transform.position;		// 対象物の3次元座標を取得
				Vector3 v1 = Camera.main.WorldToScreenPoint(v3);//3D座標から2D座標に変換
				// Reusing v1.z keeps the object's depth; at 10 units away it stays 10 units away.
				Vector3 v4 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, v1.z);//スクリーン座標に変換
				Vector3 v2 = Camera.main.ScreenToWorldPoint(v4);		//2D座標をワールド座標に変換
				transform.position = v2;		//対象物の座標に代入
	}
}
