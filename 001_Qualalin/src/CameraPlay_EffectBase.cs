using System.Reflection;
using UnityEngine;
using Qualalin.Game;

/// <summary>
/// Body shared by the CameraPlay effects. Timer goes from 0 to 1 in Duration seconds (Busy, then
/// Idle). A switched effect holds there until CamTurnOff plays it back below 0; a one-shot ends at
/// 1. Ending reports Exit, clears the switch and removes the component. The subclass's public
/// fields go to the shader as "_" + name.
/// </summary>
[ExecuteInEditMode]
public class CameraPlay_EffectBase : CameraPlayBase
{
    public Shader SCShader;

    private float TimeX = 1.0f;
    private Material SCMaterial;
    private Texture2D SCTexture;
    private FieldInfo[] fields;

    [HideInInspector]
    public float flashy;

    // Switched effects clear their CameraPlay switch with this; one-shots leave it null.
    protected virtual System.Action ClearSwitch { get { return null; } }
    protected virtual string TextureName { get { return null; } }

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

    void OnEnable()
    {
        Timer = 0f;
    }

    void Start()
    {
        // CameraPlay_BlurCmd uses "CameraPlay/Blur"; names GetShader does not know give null.
        SCShader = CameraPlaySystem.Instance.GetShader(GetType().Name.Replace("CameraPlay_", "CameraPlay/").Replace("Cmd", ""));
        if (TextureName != null) SCTexture = CameraPlaySystem.Instance.GetTexture(TextureName);
        fields = System.Array.FindAll(GetType().GetFields(), f => f.DeclaringType.IsSubclassOf(typeof(CameraPlay_EffectBase)));
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        if (SCShader != null)
        {
            TimeX += Time.deltaTime;
            if (TimeX > 100) TimeX = 0;

            material.SetFloat("_TimeX", TimeX);
            material.SetFloat("_Fade", flashy);
            material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));
            if (SCTexture != null) material.SetTexture("_MainTex2", SCTexture);
            foreach (FieldInfo f in fields)
            {
                string n = f.Name.StartsWith("_") ? f.Name : "_" + f.Name;
                object v = f.GetValue(this);
                if (v is Color c) material.SetColor(n, c);
                else material.SetFloat(n, System.Convert.ToSingle(v));
            }

            Graphics.Blit(sourceTexture, destTexture, material);
        }
        else
        {
            Graphics.Blit(sourceTexture, destTexture);
        }
    }

    void Update()
    {
        if (CamTurnOff == false)
        {
            Timer += Time.deltaTime * (1f / Duration);
            if (Timer > 1f)
            {
                Timer = 1f;
                if (ClearSwitch == null) { End(); return; }
                CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Idle);
            }
            else
            {
                CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Busy);
            }
        }
        else
        {
            CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Busy);
            Timer -= Time.deltaTime * (1f / Duration);
            if (Timer < 0f) { End(); return; }
        }
        flashy = Timer;
    }

    void End()
    {
        CameraPlaySystem.Instance.ChangeState(identifier, CameraPlaySystem.State.Exit);
        ClearSwitch?.Invoke();
        Object.Destroy(this);
    }

    void OnDisable()
    {
        if (SCMaterial)
        {
            DestroyImmediate(SCMaterial);
        }
    }
}
