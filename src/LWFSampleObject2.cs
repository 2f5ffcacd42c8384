/*
 * Loads an LWF animation named after this GameObject through the "LWF Camera". It then fits the
 * animation to the camera's height and narrows and centers the viewport to the animation's aspect.
 */
using UnityEngine;

/// <summary>
/// LWFサンプルオブジェクト#2
/// </summary>
public class LWFSampleObject2 : LWFObject
{

	private void Start()
	{
		var path = string.Format("LWF/{0}/", name);
		var scriptPath = path + name;
		var loadCamera = GameObject.Find("LWF Camera").GetComponent<Camera>();
		gameObject.layer = loadCamera.gameObject.layer;
		Load(scriptPath, path, string.Empty, 0.0f, 1.0f, 0, loadCamera);

		// 画面全面にLWFが表示されるようにカメラのViewPortを調整
		// ここからLWFの元画像のピクセルをワールド座標に補正しScaleに設定するところまでは全てのLWFObjectで定型です
		loadCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

		var pixelHeight = (int)loadCamera.orthographicSize * 2;
		FitForHeight(pixelHeight);

		// For example, 640x960 at camera aspect 1.5 gives w≈0.44, so the viewport starts at
		// x≈0.28.
		var w = (float)lwf.width / (loadCamera.aspect * (float)lwf.height);
		loadCamera.rect = new Rect((1.0f - w) * 0.5f, 0.0f, w, 1.0f);
	}

}
