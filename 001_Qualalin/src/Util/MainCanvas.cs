/*
 * Binds this Canvas to the scene object named "Main Camera" when play starts. Reset, which runs
 * when the component is added or reset in the editor, sets the CanvasScaler to scale with a
 * 1920x1080 reference resolution in Expand mode. It then switches the Canvas to ScreenSpaceCamera
 * using that same camera.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
	public class MainCanvas :  MonoBehaviour
	{
		void Start()
		{
			// シーン用UIカメラ紐付け
			GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}

		void Reset()
		{
			CanvasScaler canvasScaler = transform.GetComponent<CanvasScaler>();
			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize; // UI Scale Mode
			canvasScaler.referenceResolution = new Vector2(1920, 1080); // 基準解像度
			canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand; // 拡張
			CanvasChangeRenderMode();
		}

		void CanvasChangeRenderMode()
		{
			//Canvas
			Canvas canvas = GetComponent<Canvas>();
			if (canvas.renderMode != RenderMode.ScreenSpaceCamera)
			{
				canvas.renderMode = RenderMode.ScreenSpaceCamera;
				if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
				{
					canvas.worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
				}
			}
		}
	}
}
