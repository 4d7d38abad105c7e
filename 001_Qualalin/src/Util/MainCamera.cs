/*
 * Adjusts the attached camera for the screen shape and prepares it for the game. Awake widens the
 * view on screens taller than 9:16. Start removes two layers from rendering and hands the camera
 * to QualalinGame's lucy. Reset places the object at z -512.
 */
using Qualalin.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
	public class MainCamera : MonoBehaviour
	{
		public virtual void Awake()
		{
			float fScreenmHPerW = (float)Screen.height / (float)Screen.width;
			float fView = 9.0f / 16.0f;
			// Only screens taller than 9:16 in height over width change. At 1600x1200 the
			// difference is 0.75 - 0.5625 = 0.1875, so orthographic size 5 becomes 5 + 5 * 1.5 *
			// 0.1875 = 6.41, and a 60 degree FOV becomes 71.25.
			if( fView < fScreenmHPerW )
			{
				Camera cam = transform.GetComponent<Camera>();
				if( cam.orthographic )
				{
					float fSizeOld = cam.orthographicSize;
					cam.orthographicSize = fSizeOld + fSizeOld * (1.5f * (fScreenmHPerW - fView));
					return;
				}

				// パースの場合
				float fFovOld = cam.fieldOfView;
				cam.fieldOfView = fFovOld + fFovOld * (fScreenmHPerW - fView);
			}
		}

		public virtual void Start()
		{
			// ADV以外対象
			Camera camera = GetComponent<Camera>();
			camera.cullingMask &= ~(1 << LayerMask.NameToLayer("AdvUI"));
			camera.cullingMask &= ~(1 << LayerMask.NameToLayer("TopCamera"));

			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetCamera(camera);
		}

		private void Reset()
		{
			CanvasChangeRenderMode();
		}

		private void CanvasChangeRenderMode()
		{
			float[] layers = { -10f, -512f };
			this.transform.localPosition = new Vector3(0f, 1, layers[1]);         // z -512がミソ
		}

		// Canvasのrender modeを書き換える
		private void CanvasSetCamera(string szObjName, Camera camera, string sortingLayerName = "Window")
		{
			GameObject obj = GameObject.Find(szObjName);
			// Does nothing when no object of that name is found.
			if( obj != null )
			{
				Canvas canvas = obj.GetComponent<Canvas>();
				canvas.renderMode = RenderMode.ScreenSpaceCamera;
				canvas.worldCamera = camera;
				canvas.planeDistance = 100;
				canvas.normalizedSortingGridSize = 0;		// UnityのバグでBackLogWindowCanvasにこれ指定しないとGrayImageがザラザラになる (OverLay以外のRender指定時)
				canvas.sortingLayerID = 0;                      // Default
				// Because sortingLayerName is set after sortingLayerID, the named layer is the one
				// that takes effect.
				canvas.sortingLayerName = sortingLayerName;
			}
		}
	}
}
