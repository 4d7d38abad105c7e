/*
 * Applies a full-screen zoom that eases in over Duration seconds toward the point PosX, PosY and
 * eases back out when CamTurnOff is set, then removes itself. Update drives Timer between 0 and 1
 * and reports Busy, Idle or Exit to CameraPlaySystem, while OnRenderImage turns Timer into the
 * shader's _Fade strength.
 */
using UnityEngine;
using Qualalin.Game;

[ExecuteInEditMode]
public class CameraPlay_ZoomCmd : CameraPlayBase
{
    public Shader SCShader;

    private float TimeX = 1.0f;
    private Vector4 ScreenResolution;
    private Material SCMaterial;

    [HideInInspector]
    public float Zoom = 1.0f;

    string ShaderName = "CameraPlay/Zoom";

    /// <summary>
    /// Created on first use from SCShader and hidden from saving, so OnDisable must destroy it.
    /// </summary>
    Material material
    {
        get
        {
            if (SCMaterial == null)
            {
                SCMaterial = new Material(SCShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return SCMaterial;
        }
    }
    [HideInInspector]
    public float flashy;

    [HideInInspector]
    public float PosX;
    [HideInInspector]
    public float PosY;

    void OnEnable()
    {
        Timer = 0f;
    }


    void Start()
    {
        SCShader = CameraPlaySystem.Instance.GetShader(ShaderName);
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (SCShader != null)
        {
            TimeX += Time.deltaTime;
            if (TimeX > 100) TimeX = 0;

            
            // Quartic ease-out of Timer scaled by Zoom: Timer 0 gives 0, Timer 0.5 gives (1 −
            // 0.0625)·Zoom = 0.9375·Zoom, and Timer 1 gives Zoom.
            float x = Timer - 1.0f;
            float _a = -1.0f * ((x * x * x * x) - 1.0f) * Zoom;
            // Caps the strength at 1 when Zoom is above 1, so a large Zoom only makes the ramp
            // reach full strength sooner.
            if( _a > 1.0f) _a = 1.0f;


            material.SetFloat("_TimeX", TimeX);
            material.SetFloat("_Fade", _a);
            material.SetFloat("_PosX", PosX);
            material.SetFloat("_PosY", PosY);
            material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }



    // Update is called once per frame
    void Update()
    {
        if(CamTurnOff == false)
        {
          // Advances by deltaTime/Duration per frame and stops at 1, where the state switches from
          // Busy to Idle.
          Timer += Time.deltaTime*(1f / Duration);
          if(Timer > 1f)
          {
            Timer = 1f;
            CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Idle);
          }else{
            CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Busy);
          }

          flashy = Timer;
        }

        if(CamTurnOff == true)
        {
           CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Busy);
           Timer -= Time.deltaTime * (1f / Duration);

           flashy = Timer;

            // After Timer falls below 0, reports Exit, clears CameraPlay.ZoomCmd_Switch and
            // destroys the component.
            if(Timer < 0f)
            {
              CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Exit);
              CameraPlay.ZoomCmd_Switch = false;
              Object.Destroy(this);
            }
        }
   }


    void OnDisable()
    {
        if (SCMaterial)
        {
            DestroyImmediate(SCMaterial);
        }
    }
}
