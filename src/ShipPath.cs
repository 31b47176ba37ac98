/*
 * Runs once in Start as an export: it loads the shipPath prefab, converts each DOTween waypoint to
 * a point on the scene's "Canvas", keeps its x and y, and writes the result as a protobuf file to
 * Resources/tweenPath.bytes under the data path.
 */
using System.IO;
using DG.Tweening;
using managers.protobufvo;
using UnityEngine;
using framework.gui;
using framework.utils;

public class ShipPath : MonoBehaviour {

	void Start () {

		GameObject path = Resources.Load<GameObject> ("Prefab/shipPath");
		
		var canvas = GameObject.Find ("Canvas").GetComponent<Canvas>();
		var v3s = path.GetComponent<DOTweenPath> ().wps;
		var vo = new ShipPathData ();
		vo.tweenPath = new ShipPathDataPos[v3s.Count];
		
		for (int i = 0; i < v3s.Count; i++) {
			var rel = v3s [i];
			var uiPos =ScreenSize.WorldToUIPoint(canvas, rel);
			vo.tweenPath [i] = new ShipPathDataPos ();
			vo.tweenPath [i].x = uiPos.x;
			vo.tweenPath [i].y = uiPos.y;
		}

		XFile.SaveProtobufFile<ShipPathData> (Path.Combine(Application.dataPath,"Resources/tweenPath.bytes"), vo);
		Debug.Log ("已保存路径");


	}

	private DG.Tweening.Tween tween;
	void OnStep(int i)
	{
		
	}

	// Update is called once per frame
	void Update () {



	}


}
