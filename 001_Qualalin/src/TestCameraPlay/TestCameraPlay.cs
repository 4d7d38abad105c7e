/*
 * Draws an immediate-mode GUI test panel whose buttons trigger CameraPlay screen effects. The left
 * column fires one-shot effects, and the right column has one button per Drunk_Preset. Buttons
 * appear only once Start has run past its first frame. The drunk buttons share the isDrunk flag,
 * so together they act as a single on/off toggle. CoTransitScene fades to black through the Fade
 * singleton and then loads a scene by name.
 */
using System;
using System.Collections;
using static CameraPlay;
using Qualalin.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TestCameraPlay
{
    public class TestCameraPlay : MonoBehaviour
    {
        bool started;
        [SerializeField] Camera myuiCamera;
        [SerializeField] Drunk_Preset drunk;
        [SerializeField] bool isDrunk;
        
        void Awake() {
	        started = false;
        }

        /// <summary>
        /// Start runs as a coroutine and yields one frame before setting started, so OnGUI draws
        /// nothing until then.
        /// </summary>
        IEnumerator Start() {
	        yield return null;
	        started = true;
        }
		
        void OnGUI() {
	        if (!started) {
		        return;
	        }
	        
	        int x = 0;
	        int y = 0;
	        
	        // Buttons are 100x50; y++ moves each button down 60 pixels and x picks a column 110
	        // pixels wide, so the third button sits at (10,130).
	        if (GUI.Button(new Rect(10 + 110*(x),10+60*(y++),100,50), "DropWater\nMain Camera")) {
	        	// The two DropWater buttons differ only in which camera is assigned to
	        	// CurrentCamera before the call.
	        	CameraPlay.CurrentCamera = null;
		        CameraPlay.DropWater();
	        }
	        if (GUI.Button(new Rect(10 + 110*(x),10+60*(y++),100,50), "DropWater\nMyUi Camera")) {
	        	CameraPlay.CurrentCamera = myuiCamera;
		        CameraPlay.DropWater();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "BloodHit")) {
		        CameraPlay.BloodHit();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Glitch")) {
		        CameraPlay.Glitch();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Pinch")) {
		        CameraPlay.Pinch();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "MangaFlash")) {
		        CameraPlay.MangaFlash(0.5f, 0.5f);
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Radial")) {
		        CameraPlay.Radial();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Noise")) {
		        CameraPlay.Noise();
	        }
	        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Blur")) {
		        CameraPlay.Blur(0.1f);
	        }
	        
	        x = 1;
	        y = 0;
	        
	        // Each loop index is cast to Drunk_Preset, so the buttons map to underlying values 0
	        // through count-1.
	        for (int i = 0; i < Enum.GetValues(typeof(Drunk_Preset)).Length; i++) {
		        Drunk_Preset dp = (Drunk_Preset)i;
		        if (GUI.Button(new Rect(10 + 110 *(x),10+60*(y++),100,50), "Drunk_ON\n" + dp.ToString())) {
			        // While the effect is on, pressing any drunk button turns it off, whichever
			        // preset it shows.
			        if (isDrunk) {
				        CameraPlay.Drunk_OFF();
				        isDrunk = false;
			        }
			        else {
				        CameraPlay.Drunk_ON(dp);
				        drunk = dp;
				        isDrunk = true;
			        }
		        }
	        }
        }
        
        /// <summary>
        /// Waits for the 0.5-second blackout to finish before loading the scene.
        /// </summary>
        IEnumerator CoTransitScene(string szSceneName) {
	        yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(0.5f);
	        SceneManager.LoadScene(szSceneName);
        }
    }
}
