/*
 * Draws a full-screen tinted overlay whose strength ramps up over Duration seconds, holds, and
 * ramps back down once CamTurnOff is set, after which the component removes itself. Update moves
 * Timer between 0 and 1, reports Busy, Idle or Exit to CameraPlaySystem and copies Timer into
 * flashy. OnRenderImage turns flashy into the shader's _Fade value. The shader is fetched by name
 * in Start, and until it exists frames are copied unchanged.
 */
using UnityEngine;
using Qualalin.Game;

[ExecuteInEditMode]
public class CameraPlay_WidescreenH : CameraPlayBase
{
    public Shader SCShader;

    private float TimeX = 1.0f;
    private Vector4 ScreenResolution;
    private Material SCMaterial;

    [HideInInspector]
    public float _Fade = 1.0f;
    [HideInInspector]
    public Color ColorFade = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    
    [HideInInspector]
    public float fadeh = 1.0f;

    string ShaderName = "CameraPlay/WidescreenH";

    /// <summary>
    /// Builds the material from SCShader on first use; HideAndDontSave keeps it out of the scene
    /// and unsaved, so OnDisable has to destroy it.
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
            // Wraps TimeX to 0 once past 100, so the _TimeX sent to the shader stays within
            // 0..100.
            if(TimeX > 100f)TimeX = 0;

            // The curve is rebuilt each frame so that it follows the current fadeh; its keys lie
            // on the line from 0 to fadeh, e.g. fadeh 0.8 with flashy 0.5 gives 0.4.
            AnimationCurve fader = new AnimationCurve();
            fader.AddKey(0f, 0.0f);
            fader.AddKey(0.5f, fadeh*0.5f);
            fader.AddKey(1.0f, fadeh);
            float _a = fader.Evaluate(flashy);


            material.SetFloat("_TimeX", TimeX);
            material.SetFloat("_Fade", _a);
            material.SetColor("_ColorFade", ColorFade);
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
          // Timer grows by deltaTime/Duration per frame: with Duration 2 and deltaTime 0.02 that
          // is 0.01, so Timer reaches 1 after about 100 frames, is held there and the state
          // becomes Idle.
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

            // Once the reverse run drops below 0, the effect reports Exit, clears its switch flag
            // and destroys itself, and OnDisable then frees the material.
            if(Timer < 0f)
            {
              CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Exit);
              CameraPlay.WidescreenH_Switch = false;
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
