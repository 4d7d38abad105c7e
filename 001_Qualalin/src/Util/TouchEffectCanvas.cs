/*
 * Singleton that plays a tap effect where the screen is briefly touched. Update times how long the
 * primary button is held. A release within 0.2 s moves the next pooled particle object to the
 * touch point and activates it, cycling through the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Qualalin.Util
{
    /// <summary>全画面に触れた時にエフェクトを表示する</summary>
    public class TouchEffectCanvas : SingletonMonoBehaviour<TouchEffectCanvas>
    {
        [SerializeField]
        private float forwordTimes = 10;

        [SerializeField]
        private List<GameObject> tapParticleObjs;  //エフェクト

        [SerializeField]
        private int tapIndex;

        public Camera touchEffectCamera;


        float touchTime;

        private const float TOUCH_TIME_MAX = 0.2f;

        protected override void InitAwake()
        {
            base.InitAwake();
        }

        private void Start()
        {
            touchTime = 0;
        }

        void Update()
        {
            ScreenTouch();
        }

        void ScreenTouch()
        {
            // 長押し ち判定要らないかなーと
            if (Input.GetMouseButton(0))
            {
                touchTime += Time.deltaTime;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Longer holds show nothing; touchTime is cleared on every release either way.
                if (touchTime <= TOUCH_TIME_MAX)
                {
                    // Adding forward * forwordTimes to the screen position supplies the z depth:
                    // with a camera facing +z and the default 10, the point lies 10 units in front
                    // of the camera.
                    tapParticleObjs[tapIndex].transform.localPosition = touchEffectCamera.ScreenToWorldPoint(Input.mousePosition + touchEffectCamera.transform.forward * forwordTimes);
                    tapParticleObjs[tapIndex].transform.SetAsLastSibling();
                    tapParticleObjs[tapIndex].SetActive(true);

                    // Round-robin: with three objects the indices go 0, 1, 2, 0.
                    if (++tapIndex >= tapParticleObjs.Count)
                    {
                        tapIndex = 0;
                    }
                }
                touchTime = 0;
            }
        }
    }
}
