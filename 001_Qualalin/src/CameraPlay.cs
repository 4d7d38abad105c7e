/*
 * Attaches screen-effect components to the camera held in CurrentCamera, using AddComponent and
 * then setting fields such as Duration, position, color or strength on the new component. One-shot
 * effects add a fresh component on every call and keep no reference, so repeated calls stack
 * separate components. Toggled effects instead keep one component per kind in a private static
 * field, paired with a public static _Switch flag. Their _ON methods refuse to add a second
 * component while either is set, and their _OFF methods only write Duration and raise CamTurnOff
 * on the cached component. Each method that adds a component first falls back to Camera.main when
 * CurrentCamera is null, and PosScreenX and PosScreenY turn a world position into a 0-to-1 screen
 * fraction.
 */
using UnityEngine;

/// <summary>
/// Only Awake needs an instance in a scene. Every other member is static, so the effect calls also
/// work with no CameraPlay object present, relying on the lazy Camera.main fallback in each method.
/// </summary>
public class CameraPlay : MonoBehaviour
{
	/// <summary>
	/// Runs whenever an instance wakes and overwrites the shared static camera with Camera.main,
	/// replacing any camera other code assigned earlier. Camera.main is null when no enabled camera
	/// carries the MainCamera tag.
	/// </summary>
	private void Awake() => CurrentCamera = Camera.main;

	/// <summary>
	/// Empty, because all the work happens in the static methods below and nothing is done per
	/// frame.
	/// </summary>
	private void Update() {}

	/// <summary>
	/// The camera that receives every effect component. It is public and static, so callers may
	/// point it at another camera, and every instance and call shares this one value. A destroyed
	/// camera compares equal to null under Unity's overloaded ==, so the lazy checks pick up
	/// Camera.main again after the old camera is gone.
	/// </summary>
	public static UnityEngine.Camera CurrentCamera;

	public static float PosScreenX(Vector3 Pos)
	{
		// WorldToScreenPoint returns pixel coordinates, so dividing by Screen.width gives a
		// fraction. On a 1920-pixel-wide screen, a point projected to x = 960 returns 0.5, and
		// points left or right of the view give values below 0 or above 1. If both CurrentCamera
		// and Camera.main are null, the next line throws NullReferenceException.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		Pos = CurrentCamera.WorldToScreenPoint(Pos);
		return Pos.x / Screen.width;
	}

	public static float PosScreenY(Vector3 Pos)
	{
		// Vertical counterpart of PosScreenX. Unity screen y grows upward from the bottom edge, so
		// 0 is the bottom and 1 the top; y = 270 on a 1080-pixel-tall screen gives 0.25.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		Pos = CurrentCamera.WorldToScreenPoint(Pos);
		return Pos.y / Screen.height;
	}

	//Black and White Commands

	public static bool BlackWhite_Switch;

	/// <summary>
	/// Works together with BlackWhite_Switch. The ON methods need this reference null and the
	/// switch false before they add a component, and the OFF methods need the reference non-null
	/// and the switch true. Within this class the switch is only ever set to true; it is public, so
	/// other code can clear it, while this reference reads as null once Unity destroys the
	/// component.
	/// </summary>
	static CameraPlay_BlackWhite CamBlackWhite;

	public static void BlackWhite_ON()
	{
		// The camera fallback comes first because AddComponent needs CurrentCamera. Both early
		// returns come before AddComponent, so a repeated ON call cannot stack a second
		// black-and-white component.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamBlackWhite != null) return;
		if (BlackWhite_Switch == true) return;
		// AddComponent runs the new component's Awake before it returns, so the CamTurnOff check
		// on the next line sees whatever state was set up there. Start and Update run only after
		// this method returns, so they see the Duration written below.
		CamBlackWhite = CurrentCamera.gameObject.AddComponent<CameraPlay_BlackWhite>();
		// If the fresh component already reports CamTurnOff, the method returns with the component
		// cached but the switch still false and Duration untouched. In that state a later ON stops
		// at the cache check and OFF stops at the switch check, until the component is destroyed.
		if (CamBlackWhite.CamTurnOff == true) return;
		BlackWhite_Switch = true;
		// The parameterless overload fixes Duration at 1; the float overload below passes its
		// argument and is otherwise identical.
		CamBlackWhite.Duration = 1f;
	}

	public static void BlackWhite_ON(float time)
	{
		// Same sequence as BlackWhite_ON() with the caller's time as Duration; zero or negative
		// values are written unchanged.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamBlackWhite != null) return;
		if (BlackWhite_Switch == true) return;
		CamBlackWhite = CurrentCamera.gameObject.AddComponent<CameraPlay_BlackWhite>();
		if (CamBlackWhite.CamTurnOff == true) return;
		BlackWhite_Switch = true;
		CamBlackWhite.Duration = time;
	}

	public static void BlackWhite_OFF()
	{
		// Does not remove the component or clear BlackWhite_Switch; it only writes Duration and
		// raises CamTurnOff. The two guards make it a no-op when no ON call has succeeded.
		if (CamBlackWhite == null) return;
		if (BlackWhite_Switch == false) return;
		// Duration is written before CamTurnOff, but both writes finish within this call on the
		// main thread, so the component's own Update sees them together.
		CamBlackWhite.Duration = 1f;
		CamBlackWhite.CamTurnOff = true;
	}

	public static void BlackWhite_OFF(float time)
	{
		// Same as BlackWhite_OFF() but with the caller's duration for the turn-off.
		if (CamBlackWhite == null) return;
		if (BlackWhite_Switch == false) return;
		CamBlackWhite.Duration = time;
		CamBlackWhite.CamTurnOff = true;
	}

	//Blood Hit Commands

	public static void BloodHit(float Time)
	{
		// Each call adds another CameraPlay_BloodHit and keeps no reference, so several hits in
		// quick succession stack as separate components on the camera. RndTex is -1 in every
		// overload except the one taking an int tex.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBloodHit = CurrentCamera.gameObject.AddComponent<CameraPlay_BloodHit>();
		CamBloodHit.Duration = Time;
		CamBloodHit.Distortion = 1f;
		CamBloodHit.color = Color.red;
		CamBloodHit.RndTex = -1f;
	}

	public static void BloodHit()
	{
		// Parameterless form: Duration 4, Distortion 1, red.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBloodHit = CurrentCamera.gameObject.AddComponent<CameraPlay_BloodHit>();
		CamBloodHit.Duration = 4;
		CamBloodHit.Distortion = 1f;
		CamBloodHit.color = Color.red;
		CamBloodHit.RndTex = -1f;
	}

	public static void BloodHit(float Time, float dist)
	{
		// Adds a caller-chosen Distortion to the timed form; the color stays red.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBloodHit = CurrentCamera.gameObject.AddComponent<CameraPlay_BloodHit>();
		CamBloodHit.Duration = Time;
		CamBloodHit.Distortion = dist;
		CamBloodHit.color = Color.red;
		CamBloodHit.RndTex = -1f;
	}

	public static void BloodHit(Color color, float Time, float dist)
	{
		// The caller also picks the color; RndTex stays -1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBloodHit = CurrentCamera.gameObject.AddComponent<CameraPlay_BloodHit>();
		CamBloodHit.Duration = Time;
		CamBloodHit.Distortion = dist;
		CamBloodHit.color = color;
		CamBloodHit.RndTex = -1f;
	}

	public static void BloodHit(Color color, float Time, float dist, int tex)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBloodHit = CurrentCamera.gameObject.AddComponent<CameraPlay_BloodHit>();
		CamBloodHit.Duration = Time;
		CamBloodHit.Distortion = dist;
		CamBloodHit.color = color;
		// The int tex is converted to RndTex's floating type, so tex = 2 becomes 2.0.
		CamBloodHit.RndTex = tex;
	}

	//Blur Commands

	public static bool BlurCmd_Switch;

	/// <summary>
	/// Cached component for the toggled blur, paired with BlurCmd_Switch just above. It is separate
	/// from the one-shot Blur components, so both kinds can be on the camera at once.
	/// </summary>
	static CameraPlay_BlurCmd CamBlurCmd;

	public static bool BlurCmd_ON(float Time = 0.5f, float fDistortion = 5f)
	{
		// Unlike the void ON methods, this returns whether a component was actually added and
		// configured. It returns false when one is cached, when the switch is set, or when the new
		// component already reports CamTurnOff. It returns true only after Duration, distortion
		// and the switch are written; the defaults are Time 0.5 and fDistortion 5.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamBlurCmd != null) return false;
		if (BlurCmd_Switch) return false;
		CamBlurCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_BlurCmd>();
		// This early return still leaves CamBlurCmd cached, so later BlurCmd_ON calls return false
		// at the null check.
		if (CamBlurCmd.CamTurnOff == true) return false;
		CamBlurCmd.Duration = Time;
		CamBlurCmd.distortion = fDistortion;
		BlurCmd_Switch = true;
		return true;
	}

	public static void BlurCmd_OFF(float Time = 0.5f)
	{
		// The default off time of 0.5 matches the ON default, so BlurCmd_ON() followed by
		// BlurCmd_OFF() uses 0.5 in both directions.
		if (CamBlurCmd == null) return;
		if (BlurCmd_Switch == false) return;
		CamBlurCmd.Duration = Time;
		CamBlurCmd.CamTurnOff = true;
	}

	public static void Blur(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// One-shot blur: a new component per call with no cache or switch, so it can overlap both
		// BlurCmd and earlier Blur calls.
		var CamBlur = CurrentCamera.gameObject.AddComponent<CameraPlay_Blur>();
		CamBlur.Duration = Time;
	}

	public static void Blur()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamBlur = CurrentCamera.gameObject.AddComponent<CameraPlay_Blur>();
		// Default duration here is 3.
		CamBlur.Duration = 3f;
	}

	//Bullet Hole Commands

	public static void BulletHole(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Random.Range with float bounds includes both ends, so each axis lands between 0.1 and
		// 0.9, a tenth away from 0 and 1. Distortion defaults to 1 and Duration is the caller's.
		var CamBulletHole = CurrentCamera.gameObject.AddComponent<CameraPlay_BulletHole>();
		CamBulletHole.Duration = Time;
		CamBulletHole.PosX = Random.Range(0.1f, 0.9f);
		CamBulletHole.PosY = Random.Range(0.1f, 0.9f);
		CamBulletHole.Distortion = 1f;
	}

	public static void BulletHole()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Parameterless form uses Duration 4 with the same random placement.
		var CamBulletHole = CurrentCamera.gameObject.AddComponent<CameraPlay_BulletHole>();
		CamBulletHole.Duration = 4;
		CamBulletHole.PosX = Random.Range(0.1f, 0.9f);
		CamBulletHole.PosY = Random.Range(0.1f, 0.9f);
		CamBulletHole.Distortion = 1f;
	}

	public static void BulletHole(float Time, float dist)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Random placement with caller-chosen Duration and Distortion.
		var CamBulletHole = CurrentCamera.gameObject.AddComponent<CameraPlay_BulletHole>();
		CamBulletHole.Duration = Time;
		CamBulletHole.PosX = Random.Range(0.1f, 0.9f);
		CamBulletHole.PosY = Random.Range(0.1f, 0.9f);
		CamBulletHole.Distortion = dist;
	}

	public static void BulletHole(float sx, float sy, float Time, float dist)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// sx and sy are written unclamped. The random overloads draw these from 0.1 to 0.9, and
		// PosScreenX and PosScreenY return screen fractions on the same 0-to-1 scale.
		var CamBulletHole = CurrentCamera.gameObject.AddComponent<CameraPlay_BulletHole>();
		CamBulletHole.Duration = Time;
		CamBulletHole.PosX = sx;
		CamBulletHole.PosY = sy;
		CamBulletHole.Distortion = dist;
	}

	public static void BulletHole(float sx, float sy, float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Explicit position and duration, with Distortion fixed at 1.
		var CamBulletHole = CurrentCamera.gameObject.AddComponent<CameraPlay_BulletHole>();
		CamBulletHole.Duration = Time;
		CamBulletHole.PosX = sx;
		CamBulletHole.PosY = sy;
		CamBulletHole.Distortion = 1f;
	}

	//ChromaticalCmd Commands

	public static bool ChromaticalCmd_Switch;

    /// <summary>
    /// Cached toggled chromatic component. ChromaticalCmd_ON and ChromaticalCmd_OFF both default to
    /// a time of 3.
    /// </summary>
    static CameraPlay_ChromaticalCmd CamChromaticalCmd;

    public static bool ChromaticalCmd_ON(float Time = 3f)
	{
		// Returns true only when a new component was added and the switch set. Writing Duration
		// after the switch makes no difference within the same call.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamChromaticalCmd != null) return false;
		if (ChromaticalCmd_Switch) return false;
		CamChromaticalCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ChromaticalCmd>();
		if (CamChromaticalCmd.CamTurnOff == true) return false;
		ChromaticalCmd_Switch = true;
		CamChromaticalCmd.Duration = Time;
		return true;
	}

	public static void ChromaticalCmd_OFF(float Time = 3f)
	{
		// Writes the caller's time, 3 by default, then raises CamTurnOff; it does nothing unless
		// an earlier ON call returned true.
		if (CamChromaticalCmd == null) return;
		if (ChromaticalCmd_Switch == false) return;
		CamChromaticalCmd.Duration = Time;
		CamChromaticalCmd.CamTurnOff = true;
	}

	//Chromatical Commands

	public static void Chromatical(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// One-shot form, independent of the ChromaticalCmd cache and switch.
		var CamChromatical = CurrentCamera.gameObject.AddComponent<CameraPlay_Chromatical>();
		CamChromatical.Duration = Time;
	}

	public static void Chromatical()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamChromatical = CurrentCamera.gameObject.AddComponent<CameraPlay_Chromatical>();
		// Default duration 3.
		CamChromatical.Duration = 3f;
	}

	//Colored Commands

	public static bool Colored_Switch;

	/// <summary>
	/// Cached tint component; the four ON overloads all share it with Colored_Switch.
	/// </summary>
	static CameraPlay_Colored CamColored;

	public static void Colored_ON()
	{
		// The four overloads share this sequence and differ only in Colored and Duration. No
		// arguments gives red for 1, time alone gives red for time, col alone gives col for 1, and
		// col with time sets both.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamColored != null) return;
		if (Colored_Switch == true) return;
		CamColored = CurrentCamera.gameObject.AddComponent<CameraPlay_Colored>();
		// Colored is written only after this check, so a component that starts turned off keeps
		// whatever tint its own initializers give.
		if (CamColored.CamTurnOff == true) return;
		Colored_Switch = true;
		CamColored.Colored = Color.red;
		CamColored.Duration = 1f;
	}

	public static void Colored_ON(float time)
	{
		// Red tint with the caller's duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamColored != null) return;
		if (Colored_Switch == true) return;
		CamColored = CurrentCamera.gameObject.AddComponent<CameraPlay_Colored>();
		if (CamColored.CamTurnOff == true) return;
		Colored_Switch = true;
		CamColored.Colored = Color.red;
		CamColored.Duration = time;
	}

	public static void Colored_ON(Color col, float time)
	{
		// Caller's color and duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamColored != null) return;
		if (Colored_Switch == true) return;
		CamColored = CurrentCamera.gameObject.AddComponent<CameraPlay_Colored>();
		if (CamColored.CamTurnOff == true) return;
		Colored_Switch = true;
		CamColored.Colored = col;
		CamColored.Duration = time;
	}

	public static void Colored_ON(Color col)
	{
		// Caller's color with Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamColored != null) return;
		if (Colored_Switch == true) return;
		CamColored = CurrentCamera.gameObject.AddComponent<CameraPlay_Colored>();
		if (CamColored.CamTurnOff == true) return;
		Colored_Switch = true;
		CamColored.Colored = col;
		CamColored.Duration = 1f;
	}

	public static void Colored_OFF()
	{
		// Leaves Colored as ON set it; only Duration (1 here) and CamTurnOff change.
		if (CamColored == null) return;
		if (Colored_Switch == false) return;
		CamColored.Duration = 1f;
		CamColored.CamTurnOff = true;
	}

	public static void Colored_OFF(float time)
	{
		// Same as Colored_OFF() with the caller's duration.
		if (CamColored == null) return;
		if (Colored_Switch == false) return;
		CamColored.Duration = time;
		CamColored.CamTurnOff = true;
	}

	//Drop Water Commands

	public static void DropWater()
	{
		// One-shot drop placed at random between 0.1 and 0.9 on each axis with Duration 1. Size is
		// not written, so it keeps the component's own value unless the four-argument overload is
		// used.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamDropWater = CurrentCamera.gameObject.AddComponent<CameraPlay_DropWater>();
		CamDropWater.PosX = Random.Range(0.1f, 0.9f);
		CamDropWater.PosY = Random.Range(0.1f, 0.9f);
		CamDropWater.Duration = 1f;
	}

	public static void DropWater(float x, float y)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamDropWater = CurrentCamera.gameObject.AddComponent<CameraPlay_DropWater>();
		// Caller's position with Duration 1.
		CamDropWater.PosX = x;
		CamDropWater.PosY = y;
		CamDropWater.Duration = 1f;
	}

	public static void DropWater(float x, float y, float time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamDropWater = CurrentCamera.gameObject.AddComponent<CameraPlay_DropWater>();
		// Caller's position and duration; Size still left as the component has it.
		CamDropWater.PosX = x;
		CamDropWater.PosY = y;
		CamDropWater.Duration = time;
	}

	public static void DropWater(float x, float y, float time, float size)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamDropWater = CurrentCamera.gameObject.AddComponent<CameraPlay_DropWater>();
		CamDropWater.PosX = x;
		CamDropWater.PosY = y;
		CamDropWater.Duration = time;
		// Only this overload writes Size.
		CamDropWater.Size = size;
	}

	//Drunk Commands

	public static void Drunk_ON()
	{
		// Uses CamDrunk and Drunk_Switch, which are declared further down under the fade heading.
		// C# static fields are visible regardless of declaration order. This form leaves Preset at
		// the component's own default.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamDrunk != null) return;
		if (Drunk_Switch == true) return;
		CamDrunk = CurrentCamera.gameObject.AddComponent<CameraPlay_Drunk>();
		if (CamDrunk.CamTurnOff == true) return;
		Drunk_Switch = true;
		CamDrunk.Duration = 1f;
	}

	public static void Drunk_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff; the preset chosen at ON is left as it was.
		if (CamDrunk == null) return;
		if (Drunk_Switch == false) return;
		CamDrunk.Duration = 1f;
		CamDrunk.CamTurnOff = true;
	}

	public static void Drunk_OFF(float time)
	{
		// Same as Drunk_OFF() with the caller's duration.
		if (CamDrunk == null) return;
		if (Drunk_Switch == false) return;
		CamDrunk.Duration = time;
		CamDrunk.CamTurnOff = true;
	}

	public static void Drunk_ON(Drunk_Preset Preset)
	{
		// The cast converts by underlying integer, not by name. Drunk_Vodka is 2 in the enum at
		// the bottom of this class, so the component receives whichever member of its own
		// Drunk_Preset has the value 2, and reordering either enum alone shifts the mapping.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamDrunk != null) return;
		if (Drunk_Switch == true) return;
		CamDrunk = CurrentCamera.gameObject.AddComponent<CameraPlay_Drunk>();
		if (CamDrunk.CamTurnOff == true) return;
		Drunk_Switch = true;
		CamDrunk.Duration = 1f;
		CamDrunk.Preset = (CameraPlay_Drunk.Drunk_Preset)Preset;
	}

	public static void Drunk_ON(Drunk_Preset Preset, float time)
	{
		// Preset and caller duration together; Preset is written last, after the switch and
		// Duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamDrunk != null) return;
		if (Drunk_Switch == true) return;
		CamDrunk = CurrentCamera.gameObject.AddComponent<CameraPlay_Drunk>();
		if (CamDrunk.CamTurnOff == true) return;
		Drunk_Switch = true;
		CamDrunk.Duration = time;
		CamDrunk.Preset = (CameraPlay_Drunk.Drunk_Preset)Preset;
	}

	//Fade Commands

	public static bool Drunk_Switch;

	/// <summary>
	/// Backing fields for the Drunk methods above, despite sitting under the fade heading.
	/// </summary>
	static CameraPlay_Drunk CamDrunk;

	public static void FadeInOut(float time)
	{
		// One-shot fade with no cache. This form leaves ColorFade at the component's own value,
		// the color overloads set it, and the parameterless form writes black explicitly.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFadeInOut = CurrentCamera.gameObject.AddComponent<CameraPlay_FadeInOut>();
		CamFadeInOut.Duration = time;
	}

	public static void FadeInOut(Color color, float time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Caller's color and duration; a new component per call.
		var CamFadeInOut = CurrentCamera.gameObject.AddComponent<CameraPlay_FadeInOut>();
		CamFadeInOut.Duration = time;
		CamFadeInOut.ColorFade = color;
	}

	public static void FadeInOut(Color color)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Caller's color with Duration fixed at 3.
		var CamFadeInOut = CurrentCamera.gameObject.AddComponent<CameraPlay_FadeInOut>();
		CamFadeInOut.Duration = 3f;
		CamFadeInOut.ColorFade = color;
	}

	public static void FadeInOut()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Parameterless form: black for 3.
		var CamFadeInOut = CurrentCamera.gameObject.AddComponent<CameraPlay_FadeInOut>();
		CamFadeInOut.ColorFade = Color.black;
		CamFadeInOut.Duration = 3f;
	}

	public static bool Fade_Switch;

	/// <summary>
	/// Toggled fade cache, separate from the one-shot FadeInOut components, so both kinds can be on
	/// the camera at once.
	/// </summary>
	static CameraPlay_Fade CamFade;

	public static void Fade_ON()
	{
		// No arguments: Duration 1, and ColorFade is left as the component has it.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFade != null) return;
		if (Fade_Switch == true) return;
		CamFade = CurrentCamera.gameObject.AddComponent<CameraPlay_Fade>();
		if (CamFade.CamTurnOff == true) return;
		Fade_Switch = true;
		CamFade.Duration = 1f;
	}

	public static void Fade_ON(float time)
	{
		// Caller's duration; ColorFade is not written.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFade != null) return;
		if (Fade_Switch == true) return;
		CamFade = CurrentCamera.gameObject.AddComponent<CameraPlay_Fade>();
		if (CamFade.CamTurnOff == true) return;
		Fade_Switch = true;
		CamFade.Duration = time;
	}

	public static void Fade_ON(Color col, float time)
	{
		// Caller's color and duration; ColorFade is written before Duration, which makes no
		// difference within one call.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFade != null) return;
		if (Fade_Switch == true) return;
		CamFade = CurrentCamera.gameObject.AddComponent<CameraPlay_Fade>();
		if (CamFade.CamTurnOff == true) return;
		Fade_Switch = true;
		CamFade.ColorFade = col;
		CamFade.Duration = time;
	}

	public static void Fade_ON(Color col)
	{
		// Caller's color with Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFade != null) return;
		if (Fade_Switch == true) return;
		CamFade = CurrentCamera.gameObject.AddComponent<CameraPlay_Fade>();
		if (CamFade.CamTurnOff == true) return;
		Fade_Switch = true;
		CamFade.ColorFade = col;
		CamFade.Duration = 1f;
	}

	public static void Fade_OFF()
	{
		// The OFF overloads take no color, so the fade keeps the ColorFade set at ON.
		if (CamFade == null) return;
		if (Fade_Switch == false) return;
		CamFade.Duration = 1f;
		CamFade.CamTurnOff = true;
	}

	public static void Fade_OFF(float time)
	{
		// Same as Fade_OFF() with the caller's duration.
		if (CamFade == null) return;
		if (Fade_Switch == false) return;
		CamFade.Duration = time;
		CamFade.CamTurnOff = true;
	}

	//FishEye Commands

	public static void FishEye(float Time)
	{
		// Centered at 0.5, 0.5 with Distortion 1. The overloads vary only Duration, Distortion and
		// the center, and every call adds a new component.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFishEye = CurrentCamera.gameObject.AddComponent<CameraPlay_FishEye>();
		CamFishEye.Duration = Time;
		CamFishEye.PosX = 0.5f;
		CamFishEye.PosY = 0.5f;
		CamFishEye.Distortion = 1f;
	}

	public static void FishEye()
	{
		// Parameterless form uses Duration 4.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFishEye = CurrentCamera.gameObject.AddComponent<CameraPlay_FishEye>();
		CamFishEye.Duration = 4;
		CamFishEye.PosX = 0.5f;
		CamFishEye.PosY = 0.5f;
		CamFishEye.Distortion = 1f;
	}

	public static void FishEye(float Time, float dist)
	{
		// Centered, with caller-chosen duration and distortion.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFishEye = CurrentCamera.gameObject.AddComponent<CameraPlay_FishEye>();
		CamFishEye.Duration = Time;
		CamFishEye.PosX = 0.5f;
		CamFishEye.PosY = 0.5f;
		CamFishEye.Distortion = dist;
	}

	public static void FishEye(float sx, float sy, float Time, float dist)
	{
		// Caller chooses the center, duration and distortion; the center is written unclamped.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFishEye = CurrentCamera.gameObject.AddComponent<CameraPlay_FishEye>();
		CamFishEye.Duration = Time;
		CamFishEye.PosX = sx;
		CamFishEye.PosY = sy;
		CamFishEye.Distortion = dist;
	}

	public static void FishEye(float sx, float sy, float Time)
	{
		// Caller's center and duration, with Distortion 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFishEye = CurrentCamera.gameObject.AddComponent<CameraPlay_FishEye>();
		CamFishEye.Duration = Time;
		CamFishEye.PosX = sx;
		CamFishEye.PosY = sy;
		CamFishEye.Distortion = 1f;
	}

	//FlashLight Commands

	public static void FlashLight(float Time)
	{
		// Leaves _ColorFade at the component's own value; only the color overloads set it.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFlashLight = CurrentCamera.gameObject.AddComponent<CameraPlay_FlashLight>();
		CamFlashLight.Duration = Time;
	}

	public static void FlashLight()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Duration 1 by default, shorter than the 3 used by the parameterless Blur, Glitch or
		// Noise.
		var CamFlashLight = CurrentCamera.gameObject.AddComponent<CameraPlay_FlashLight>();
		CamFlashLight.Duration = 1f;
	}

	public static void FlashLight(Color color, float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFlashLight = CurrentCamera.gameObject.AddComponent<CameraPlay_FlashLight>();
		// Caller's color and duration.
		CamFlashLight.Duration = Time;
		CamFlashLight._ColorFade = color;
	}

	public static void FlashLight(Color color)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamFlashLight = CurrentCamera.gameObject.AddComponent<CameraPlay_FlashLight>();
		// Caller's color with Duration 1.
		CamFlashLight.Duration = 1f;
		CamFlashLight._ColorFade = color;
	}

	//FlyVision Commands

	public static bool FlyVision_Switch;

	/// <summary>
	/// Cached toggled fly-vision component, paired with FlyVision_Switch.
	/// </summary>
	static CameraPlay_FlyVision CamFlyVision;

	public static void FlyVision_ON(float Time, float Zoom, float distortion)
	{
		// Full form. The shorter overloads fall back to Zoom 0.2 and Distortion 1, and the
		// parameterless one also to Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFlyVision != null) return;
		if (FlyVision_Switch == true) return;
		CamFlyVision = CurrentCamera.gameObject.AddComponent<CameraPlay_FlyVision>();
		if (CamFlyVision.CamTurnOff == true) return;
		FlyVision_Switch = true;
		CamFlyVision.Duration = Time;
		CamFlyVision.Zoom = Zoom;
		CamFlyVision.Distortion = distortion;
	}

	public static void FlyVision_ON(float Time, float Zoom)
	{
		// Caller's Time and Zoom, with Distortion 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFlyVision != null) return;
		if (FlyVision_Switch == true) return;
		CamFlyVision = CurrentCamera.gameObject.AddComponent<CameraPlay_FlyVision>();
		if (CamFlyVision.CamTurnOff == true) return;
		FlyVision_Switch = true;
		CamFlyVision.Duration = Time;
		CamFlyVision.Zoom = Zoom;
		CamFlyVision.Distortion = 1f;
	}

	public static void FlyVision_ON(float Time)
	{
		// Caller's Time, with Zoom 0.2 and Distortion 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFlyVision != null) return;
		if (FlyVision_Switch == true) return;
		CamFlyVision = CurrentCamera.gameObject.AddComponent<CameraPlay_FlyVision>();
		if (CamFlyVision.CamTurnOff == true) return;
		FlyVision_Switch = true;
		CamFlyVision.Duration = Time;
		CamFlyVision.Zoom = 0.2f;
		CamFlyVision.Distortion = 1f;
	}

	public static void FlyVision_ON()
	{
		// All defaults; Duration is written last here, which makes no difference within one call.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamFlyVision != null) return;
		if (FlyVision_Switch == true) return;
		CamFlyVision = CurrentCamera.gameObject.AddComponent<CameraPlay_FlyVision>();
		if (CamFlyVision.CamTurnOff == true) return;
		FlyVision_Switch = true;
		CamFlyVision.Zoom = 0.2f;
		CamFlyVision.Distortion = 1f;
		CamFlyVision.Duration = 1f;
	}

	public static void FlyVision_OFF()
	{
		// Only this OFF overload writes flashy, setting it to 1; FlyVision_OFF(Time) and the
		// three-argument form leave it as it was.
		if (CamFlyVision == null) return;
		if (FlyVision_Switch == false) return;
		CamFlyVision.Duration = 1f;
		CamFlyVision.flashy = 1f;
		CamFlyVision.CamTurnOff = true;
	}

	public static void FlyVision_OFF(float Time)
	{
		// Caller's duration; Zoom, Distortion and flashy keep their values from ON.
		if (CamFlyVision == null) return;
		if (FlyVision_Switch == false) return;
		CamFlyVision.Duration = Time;
		CamFlyVision.CamTurnOff = true;
	}

	public static void FlyVision_OFF(float Time, float Zoom, float distortion)
	{
		// Raises CamTurnOff before the other writes, unlike most OFF methods. Since every write
		// finishes within this call, the component cannot observe a state in between. The Zoom and
		// Distortion passed here replace the ON values for the turn-off.
		if (CamFlyVision == null) return;
		if (FlyVision_Switch == false) return;
		CamFlyVision.CamTurnOff = true;
		CamFlyVision.Duration = Time;
		CamFlyVision.Zoom = Zoom;
		CamFlyVision.Distortion = distortion;
	}

	//Glitch2 Commands

	public static bool Glitch2Cmd_Switch;

	/// <summary>
	/// Cached toggled Glitch2 component, separate from the one-shot Glitch2 calls below.
	/// </summary>
	static CameraPlay_Glitch2Cmd CamGlitch2Cmd;

	public static bool Glitch2Cmd_ON(float fTime = 0.5f)
	{
		// fTime defaults to 0.5. Returns false when a Glitch2Cmd is cached or flagged on, or when
		// the new component reports CamTurnOff.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamGlitch2Cmd != null) return false;
		if (Glitch2Cmd_Switch) return false;
		CamGlitch2Cmd = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch2Cmd>();
		if (CamGlitch2Cmd.CamTurnOff == true) return false;
		Glitch2Cmd_Switch = true;
		CamGlitch2Cmd.Duration = fTime;
		return true;
	}

	public static void Glitch2Cmd_OFF(float fTime = 0.5f)
	{
		// Does nothing unless ON returned true earlier; it raises CamTurnOff, then writes the
		// duration, 0.5 by default.
		if (CamGlitch2Cmd == null) return;
		if (Glitch2Cmd_Switch == false) return;
		CamGlitch2Cmd.CamTurnOff = true;
		CamGlitch2Cmd.Duration = fTime;
	}

    //Glitch2 Commands

    public static void Glitch2(float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // One-shot Glitch2 with the caller's duration; it has no cache, so it can overlap
        // Glitch2Cmd.
        var CamGlitch2 = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch2>();
        CamGlitch2.Duration = Time;
    }

    public static void Glitch2()
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamGlitch2 = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch2>();
        // Default duration 3.
        CamGlitch2.Duration = 3f;
    }

	//Glitch3 Commands

    public static void Glitch3(float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // One-shot Glitch3; a new component per call.
        var CamGlitch3 = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch3>();
        CamGlitch3.Duration = Time;
    }

    public static void Glitch3()
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamGlitch3 = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch3>();
        // The default duration here is 1, unlike Glitch and Glitch2, which default to 3.
        CamGlitch3.Duration = 1f;
    }

	//GlitchCmd Commands

	public static bool GlitchCmd_Switch;

	static CameraPlay_GlitchCmd CamGlitchCmd;

	public static bool GlitchCmd_ON(float fTime = 0.5f, float fPower = 5f)
	{
		// fPower defaults to 5 and goes to Power; the one-shot Glitch calls set no power.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamGlitchCmd != null) return false;
		if (GlitchCmd_Switch) return false;
		CamGlitchCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_GlitchCmd>();
		if (CamGlitchCmd.CamTurnOff == true) return false;
		GlitchCmd_Switch = true;
		CamGlitchCmd.Duration = fTime;
		CamGlitchCmd.Power = fPower;
		return true;
	}

	public static void GlitchCmd_OFF(float fTime = 0.5f)
	{
		// Raises CamTurnOff and writes the duration, 0.5 by default; does nothing unless ON
		// returned true.
		if (CamGlitchCmd == null) return;
		if (GlitchCmd_Switch == false) return;
		CamGlitchCmd.CamTurnOff = true;
		CamGlitchCmd.Duration = fTime;
	}

    //Glitch Commands

    public static void Glitch(float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // One-shot glitch with the caller's duration.
        var CamGlitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch>();
        CamGlitch.Duration = Time;
    }

    public static void Glitch()
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // Default duration 3.
        var CamGlitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Glitch>();
        CamGlitch.Duration = 3f;
    }

	//Hit Commands

	public static void Hit(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// One-shot hit with the caller's duration; HitColor is written only by the color
		// overloads.
		var CamHit = CurrentCamera.gameObject.AddComponent<CameraPlay_Hit>();
		CamHit.Duration = Time;
	}

	public static void Hit()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// The parameterless form uses Duration 3, while Hit(col) uses 1.
		var CamHit = CurrentCamera.gameObject.AddComponent<CameraPlay_Hit>();
		CamHit.Duration = 3f;
	}

	public static void Hit(Color col, float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Caller's color and duration.
		var CamHit = CurrentCamera.gameObject.AddComponent<CameraPlay_Hit>();
		CamHit.Duration = Time;
		CamHit.HitColor = col;
	}

	public static void Hit(Color col)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Caller's color with Duration 1.
		var CamHit = CurrentCamera.gameObject.AddComponent<CameraPlay_Hit>();
		CamHit.Duration = 1f;
		CamHit.HitColor = col;
	}

	//Infrared Commands

	public static bool Infrared_Switch;

	/// <summary>
	/// Cached infrared component, paired with Infrared_Switch.
	/// </summary>
	static CameraPlay_Infrared CamInfrared;

	public static void Infrared_ON()
	{
		// Duration 1; the same guard sequence as the other toggles, so repeated calls while the
		// effect is cached do nothing.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamInfrared != null) return;
		if (Infrared_Switch == true) return;
		CamInfrared = CurrentCamera.gameObject.AddComponent<CameraPlay_Infrared>();
		if (CamInfrared.CamTurnOff == true) return;
		Infrared_Switch = true;
		CamInfrared.Duration = 1f;
	}

	public static void Infrared_ON(float time)
	{
		// Same as Infrared_ON() with the caller's duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamInfrared != null) return;
		if (Infrared_Switch == true) return;
		CamInfrared = CurrentCamera.gameObject.AddComponent<CameraPlay_Infrared>();
		if (CamInfrared.CamTurnOff == true) return;
		Infrared_Switch = true;
		CamInfrared.Duration = time;
	}

	public static void Infrared_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff; the switch stays true in this class.
		if (CamInfrared == null) return;
		if (Infrared_Switch == false) return;
		CamInfrared.Duration = 1f;
		CamInfrared.CamTurnOff = true;
	}

	public static void Infrared_OFF(float time)
	{
		// Same as Infrared_OFF() with the caller's duration.
		if (CamInfrared == null) return;
		if (Infrared_Switch == false) return;
		CamInfrared.Duration = time;
		CamInfrared.CamTurnOff = true;
	}

	//Inverse Commands

	public static bool Inverse_Switch;

	/// <summary>
	/// Cached inverse component, paired with Inverse_Switch.
	/// </summary>
	static CameraPlay_Inverse CamInverse;

	public static void Inverse_ON()
	{
		// Duration 1, with the usual cache-then-switch guards before AddComponent.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamInverse != null) return;
		if (Inverse_Switch == true) return;
		CamInverse = CurrentCamera.gameObject.AddComponent<CameraPlay_Inverse>();
		if (CamInverse.CamTurnOff == true) return;
		Inverse_Switch = true;
		CamInverse.Duration = 1f;
	}

	public static void Inverse_ON(float time)
	{
		// Same as Inverse_ON() with the caller's duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamInverse != null) return;
		if (Inverse_Switch == true) return;
		CamInverse = CurrentCamera.gameObject.AddComponent<CameraPlay_Inverse>();
		if (CamInverse.CamTurnOff == true) return;
		Inverse_Switch = true;
		CamInverse.Duration = time;
	}

	public static void Inverse_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff.
		if (CamInverse == null) return;
		if (Inverse_Switch == false) return;
		CamInverse.Duration = 1f;
		CamInverse.CamTurnOff = true;
	}

	public static void Inverse_OFF(float time)
	{
		// Same as Inverse_OFF() with the caller's duration.
		if (CamInverse == null) return;
		if (Inverse_Switch == false) return;
		CamInverse.Duration = time;
		CamInverse.CamTurnOff = true;
	}

	//MangaFlashCmd Commands

	public static bool MangaFlashCmd_Switch;

    /// <summary>
    /// Cached toggled manga-flash component, separate from the one-shot MangaFlash calls.
    /// </summary>
    static CameraPlay_MangaFlashCmd CamMangaFlashCmd;

    /// <summary>
    /// Takes position, duration, SpeedFPS and color with no defaults; SpeedFPS is an int assigned
    /// to Speed. Every field is written before the switch, and a false return means nothing was
    /// configured.
    /// </summary>
    public static bool MangaFlashCmd_ON(float sx, float sy, float Time, int SpeedFPS, Color color)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamMangaFlashCmd != null) return false;
		if (MangaFlashCmd_Switch) return false;
		CamMangaFlashCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlashCmd>();
		if (CamMangaFlashCmd.CamTurnOff == true) return false;
		CamMangaFlashCmd.Duration = Time;
		CamMangaFlashCmd.PosX = sx;
		CamMangaFlashCmd.PosY = sy;
		CamMangaFlashCmd.Speed = SpeedFPS;
		CamMangaFlashCmd.Color = color;
		MangaFlashCmd_Switch = true;
		return true;
	}

	public static void MangaFlashCmd_OFF(float Time)
	{
		// Does nothing unless ON returned true; it writes the caller's duration and raises
		// CamTurnOff.
		if (CamMangaFlashCmd == null) return;
		if (MangaFlashCmd_Switch == false) return;
		CamMangaFlashCmd.Duration = Time;
		CamMangaFlashCmd.CamTurnOff = true;
	}

	//MangaFlash Commands

	public static void MangaFlash(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Only Duration is written, so PosX, PosY, Speed and Color keep the component's own
		// values. The parameterless form, by contrast, centers at 0.5, 0.5.
		var CamMangaFlash = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlash>();
		CamMangaFlash.Duration = Time;
	}

	public static void MangaFlash()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamMangaFlash = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlash>();
		// Centered with Duration 4; Speed and Color keep the component's values.
		CamMangaFlash.PosX = 0.5f;
		CamMangaFlash.PosY = 0.5f;
		CamMangaFlash.Duration = 4;
	}

	public static void MangaFlash(float sx, float sy, float Time, int SpeedFPS, Color color)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamMangaFlash = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlash>();
		// Every field given by the caller; a new component per call.
		CamMangaFlash.Duration = Time;
		CamMangaFlash.PosX = sx;
		CamMangaFlash.PosY = sy;
		CamMangaFlash.Speed = SpeedFPS;
		CamMangaFlash.Color = color;
	}

	public static void MangaFlash(float sx, float sy, float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Position and duration only; Speed and Color keep the component's values.
		var CamMangaFlash = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlash>();
		CamMangaFlash.Duration = Time;
		CamMangaFlash.PosX = sx;
		CamMangaFlash.PosY = sy;
	}

	public static void MangaFlash(float sx, float sy)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// The two-argument form fills in Duration 4, Speed 5 and opaque white; new Color(1, 1, 1,
		// 1) equals Color.white.
		var CamMangaFlash = CurrentCamera.gameObject.AddComponent<CameraPlay_MangaFlash>();
		CamMangaFlash.Duration = 4f;
		CamMangaFlash.PosX = sx;
		CamMangaFlash.PosY = sy;
		CamMangaFlash.Speed = 5;
		CamMangaFlash.Color = new Color(1, 1, 1, 1);
	}

	//NightVision Commands

	public static bool NightVision_Switch;

	/// <summary>
	/// Cached night-vision component, paired with NightVision_Switch.
	/// </summary>
	static CameraPlay_NightVision CamNightVision;

	public static void NightVision_ON()
	{
		// Duration 1; Preset is left at the component's own default.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamNightVision != null) return;
		if (NightVision_Switch == true) return;
		CamNightVision = CurrentCamera.gameObject.AddComponent<CameraPlay_NightVision>();
		if (CamNightVision.CamTurnOff == true) return;
		NightVision_Switch = true;
		CamNightVision.Duration = 1f;
	}

	public static void NightVision_ON(float time)
	{
		// Caller's duration; Preset still left at the component's default.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamNightVision != null) return;
		if (NightVision_Switch == true) return;
		CamNightVision = CurrentCamera.gameObject.AddComponent<CameraPlay_NightVision>();
		if (CamNightVision.CamTurnOff == true) return;
		NightVision_Switch = true;
		CamNightVision.Duration = time;
	}

	public static void NightVision_ON(NightVision_Preset Preset)
	{
		// The cast maps by integer value. Night_Vision_Pinky is 7 here, so the component gets
		// whichever member of its own NightVision_Preset has the value 7.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamNightVision != null) return;
		if (NightVision_Switch == true) return;
		CamNightVision = CurrentCamera.gameObject.AddComponent<CameraPlay_NightVision>();
		if (CamNightVision.CamTurnOff == true) return;
		NightVision_Switch = true;
		CamNightVision.Duration = 1f;
		CamNightVision.Preset = (CameraPlay_NightVision.NightVision_Preset)Preset;
	}

	public static void NightVision_ON(NightVision_Preset Preset, float time)
	{
		// Preset plus the caller's duration, written after the switch is set.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamNightVision != null) return;
		if (NightVision_Switch == true) return;
		CamNightVision = CurrentCamera.gameObject.AddComponent<CameraPlay_NightVision>();
		if (CamNightVision.CamTurnOff == true) return;
		NightVision_Switch = true;
		CamNightVision.Duration = time;
		CamNightVision.Preset = (CameraPlay_NightVision.NightVision_Preset)Preset;
	}

	public static void NightVision_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff; the preset is left unchanged.
		if (CamNightVision == null) return;
		if (NightVision_Switch == false) return;
		CamNightVision.Duration = 1f;
		CamNightVision.CamTurnOff = true;
	}

	public static void NightVision_OFF(float time)
	{
		// Same as NightVision_OFF() with the caller's duration.
		if (CamNightVision == null) return;
		if (NightVision_Switch == false) return;
		CamNightVision.Duration = time;
		CamNightVision.CamTurnOff = true;
	}

	//NoiseCmd Commands

	public static bool NoiseCmd_Switch;

	/// <summary>
	/// Cached toggled noise component, separate from the one-shot Noise calls.
	/// </summary>
	static CameraPlay_NoiseCmd CamNoiseCmd;

	public static bool NoiseCmd_ON(float Time = 0.5f, float fAlpha = 0.5f)
	{
		// Defaults are Time 0.5 and fAlpha 0.5, which goes to Alpha. Returns true only after both
		// fields and the switch are written.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamNoiseCmd != null) return false;
		if (NoiseCmd_Switch) return false;
		CamNoiseCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_NoiseCmd>();
		if (CamNoiseCmd.CamTurnOff == true) return false;
		CamNoiseCmd.Duration = Time;
		CamNoiseCmd.Alpha = fAlpha;
		NoiseCmd_Switch = true;
		return true;
	}

	public static void NoiseCmd_OFF(float Time = 0.5f)
	{
		// Writes the duration, 0.5 by default, and raises CamTurnOff; Alpha keeps its ON value.
		if (CamNoiseCmd == null) return;
		if (NoiseCmd_Switch == false) return;
		CamNoiseCmd.Duration = Time;
		CamNoiseCmd.CamTurnOff = true;
	}

    //Noise Commands

    public static void Noise(float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // One-shot noise with the caller's duration.
        var CamNoise = CurrentCamera.gameObject.AddComponent<CameraPlay_Noise>();
        CamNoise.Duration = Time;
    }

    public static void Noise()
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamNoise = CurrentCamera.gameObject.AddComponent<CameraPlay_Noise>();
        // Default duration 3.
        CamNoise.Duration = 3f;
    }

    //Pinch Commands

    public static void Pinch()
	{
		// One-shot pinch placed at random between 0.1 and 0.9 on each axis, with Duration 1; Size
		// is left at the component's value.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPinch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pinch>();
		CamPinch.PosX = Random.Range(0.1f, 0.9f);
		CamPinch.PosY = Random.Range(0.1f, 0.9f);
		CamPinch.Duration = 1f;
	}

	public static void Pinch(float x, float y)
	{
		// Caller's position with Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPinch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pinch>();
		CamPinch.PosX = x;
		CamPinch.PosY = y;
		CamPinch.Duration = 1f;
	}

	public static void Pinch(float x, float y, float time)
	{
		// Caller's position and duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPinch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pinch>();
		CamPinch.PosX = x;
		CamPinch.PosY = y;
		CamPinch.Duration = time;
	}

	public static void Pinch(float x, float y, float time, float size)
	{
		// Only this overload writes Size.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPinch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pinch>();
		CamPinch.PosX = x;
		CamPinch.PosY = y;
		CamPinch.Duration = time;
		CamPinch.Size = size;
	}

	//Pitch Commands

	public static void Pitch(float Time)
	{
		// Centered at 0.5, 0.5 with Distortion 1 and the caller's duration; the overloads follow
		// the FishEye pattern.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pitch>();
		CamPitch.Duration = Time;
		CamPitch.PosX = 0.5f;
		CamPitch.PosY = 0.5f;
		CamPitch.Distortion = 1f;
	}

	public static void Pitch()
	{
		// Parameterless form uses Duration 4.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pitch>();
		CamPitch.Duration = 4;
		CamPitch.PosX = 0.5f;
		CamPitch.PosY = 0.5f;
		CamPitch.Distortion = 1f;
	}

	public static void Pitch(float Time, float dist)
	{
		// Centered, with caller-chosen duration and distortion.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pitch>();
		CamPitch.Duration = Time;
		CamPitch.PosX = 0.5f;
		CamPitch.PosY = 0.5f;
		CamPitch.Distortion = dist;
	}

	public static void Pitch(float sx, float sy, float Time, float dist)
	{
		// Caller chooses center, duration and distortion.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pitch>();
		CamPitch.Duration = Time;
		CamPitch.PosX = sx;
		CamPitch.PosY = sy;
		CamPitch.Distortion = dist;
	}

	public static void Pitch(float sx, float sy, float Time)
	{
		// Caller's center and duration, with Distortion 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamPitch = CurrentCamera.gameObject.AddComponent<CameraPlay_Pitch>();
		CamPitch.Duration = Time;
		CamPitch.PosX = sx;
		CamPitch.PosY = sy;
		CamPitch.Distortion = 1f;
	}

	//Pixel Commands

	public static bool Pixel_Switch;

	/// <summary>
	/// Cached pixelation component, paired with Pixel_Switch.
	/// </summary>
	static CameraPlay_Pixel CamPixel;

	public static bool Pixel_ON()
	{
		// PixelSize defaults to 4 in the first two overloads. The bool result tells the caller
		// whether this call actually switched pixelation on.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamPixel != null) return false;
		if (Pixel_Switch == true) return false;
		CamPixel = CurrentCamera.gameObject.AddComponent<CameraPlay_Pixel>();
		if (CamPixel.CamTurnOff == true) return false;
		Pixel_Switch = true;
		CamPixel.PixelSize = 4f;
		CamPixel.Duration = 1f;
		return true;
	}

	public static bool Pixel_ON(float time)
	{
		// Same as Pixel_ON() with the caller's duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamPixel != null) return false;
		if (Pixel_Switch == true) return false;
		CamPixel = CurrentCamera.gameObject.AddComponent<CameraPlay_Pixel>();
		if (CamPixel.CamTurnOff == true) return false;
		Pixel_Switch = true;
		CamPixel.PixelSize = 4f;
		CamPixel.Duration = time;
		return true;
	}

	public static bool Pixel_ON(float size, float time)
	{
		// Caller chooses both PixelSize and duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamPixel != null) return false;
		if (Pixel_Switch == true) return false;
		CamPixel = CurrentCamera.gameObject.AddComponent<CameraPlay_Pixel>();
		if (CamPixel.CamTurnOff == true) return false;
		Pixel_Switch = true;
		CamPixel.PixelSize = size;
		CamPixel.Duration = time;
		return true;
	}

	public static void Pixel_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff; PixelSize is left as ON set it.
		if (CamPixel == null) return;
		if (Pixel_Switch == false) return;
		CamPixel.Duration = 1f;
		CamPixel.CamTurnOff = true;
	}

	public static void Pixel_OFF(float time)
	{
		// Same as Pixel_OFF() with the caller's duration.
		if (CamPixel == null) return;
		if (Pixel_Switch == false) return;
		CamPixel.Duration = time;
		CamPixel.CamTurnOff = true;
	}

	//RadialCmd Commands

	public static bool RadialCmd_Switch;

    /// <summary>
    /// Cached toggled radial component, separate from the one-shot Radial calls.
    /// </summary>
    static CameraPlay_RadialCmd CamRadialCmd;

    public static bool RadialCmd_ON(float sx = 0.5f, float sy = 0.5f, float fTime = 4f, float size = 1f)
	{
		// Defaults are center 0.5, 0.5, fTime 4 and size 1. sx and sy go to MovX and MovY rather
		// than to PosX and PosY as in the other positional effects.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamRadialCmd != null) return false;
		if (RadialCmd_Switch) return false;
		CamRadialCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_RadialCmd>();
		if (CamRadialCmd.CamTurnOff == true) return false;
		RadialCmd_Switch = true;
		CamRadialCmd.Duration = fTime;
		CamRadialCmd.MovX = sx;
		CamRadialCmd.MovY = sy;
		CamRadialCmd.Size = size;
		return true;
	}

	public static void RadialCmd_OFF(float fTime = 0.5f)
	{
		// Raises CamTurnOff, then writes the duration; the default off time of 0.5 is shorter than
		// the ON default of 4.
		if (CamRadialCmd == null) return;
		if (RadialCmd_Switch == false) return;
		CamRadialCmd.CamTurnOff = true;
		CamRadialCmd.Duration = fTime;
	}

	//Radial Commands

	public static void Radial(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Only Duration is written; MovX, MovY and Size keep the component's values.
		var CamRadial = CurrentCamera.gameObject.AddComponent<CameraPlay_Radial>();
		CamRadial.Duration = Time;
	}

	public static void Radial()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamRadial = CurrentCamera.gameObject.AddComponent<CameraPlay_Radial>();
		// Default duration 4.
		CamRadial.Duration = 4;
	}

	public static void Radial(float sx, float sy, float Time, float size)
	{
		// Caller chooses the center (as MovX and MovY), duration and size.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamRadial = CurrentCamera.gameObject.AddComponent<CameraPlay_Radial>();
		CamRadial.Duration = Time;
		CamRadial.MovX = sx;
		CamRadial.MovY = sy;
		CamRadial.Size = size;
	}

	//RainDrop Commands

	public static bool RainDrop_Switch;

	/// <summary>
	/// Cached rain-drop component, paired with RainDrop_Switch.
	/// </summary>
	static CameraPlay_RainDrop CamRainDrop;

	public static void RainDrop_ON(float Time)
	{
		// Caller's duration with Zoom 0.2 and Distortion 1, the same defaults FlyVision uses.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamRainDrop != null) return;
		if (RainDrop_Switch == true) return;
		CamRainDrop = CurrentCamera.gameObject.AddComponent<CameraPlay_RainDrop>();
		if (CamRainDrop.CamTurnOff == true) return;
		RainDrop_Switch = true;
		CamRainDrop.Duration = Time;
		CamRainDrop.Zoom = 0.2f;
		CamRainDrop.Distortion = 1f;
	}

	public static void RainDrop_ON()
	{
		// All defaults, with Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamRainDrop != null) return;
		if (RainDrop_Switch == true) return;
		CamRainDrop = CurrentCamera.gameObject.AddComponent<CameraPlay_RainDrop>();
		if (CamRainDrop.CamTurnOff == true) return;
		RainDrop_Switch = true;
		CamRainDrop.Zoom = 0.2f;
		CamRainDrop.Distortion = 1f;
		CamRainDrop.Duration = 1f;
	}

	public static void RainDrop_OFF(float Time)
	{
		// Caller's duration; flashy is not written.
		if (CamRainDrop == null) return;
		if (RainDrop_Switch == false) return;
		CamRainDrop.Duration = Time;
		CamRainDrop.CamTurnOff = true;
	}

	public static void RainDrop_OFF()
	{
		// Like FlyVision_OFF(), only the parameterless overload writes flashy = 1.
		if (CamRainDrop == null) return;
		if (RainDrop_Switch == false) return;
		CamRainDrop.Duration = 1f;
		CamRainDrop.flashy = 1f;
		CamRainDrop.CamTurnOff = true;
	}

	//ShakeCmd Commands

	public static bool ShakeCmd_Switch;

    /// <summary>
    /// Cached toggled shake component, separate from the one-shot EarthQuakeShake components.
    /// </summary>
    static CameraPlay_ShakeCmd CamShakeCmd;

    public static bool ShakeCmd_ON(float duration = 1, float Speed = 15f, float Size = 2f)
	{
		// This is the only toggle whose ON call can retune a running component. When a ShakeCmd is
		// cached, switched on and not turning off, the call overwrites Duration, Speed and Size
		// and returns true instead of refusing.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamShakeCmd != null)
		{
			// A cached component with the switch cleared, or one already told to turn off, is left
			// alone and the call returns false. No new component is added while the cache holds
			// one.
			if (ShakeCmd_Switch == false) return false;
			if (CamShakeCmd.CamTurnOff == true) return false;
			CamShakeCmd.Duration = duration;
			CamShakeCmd.Speed = Speed;
			CamShakeCmd.Size = Size;
			return true;
		}
		// Reached only with no cached component; a switch still set from an earlier component
		// blocks a new one.
		if (ShakeCmd_Switch == true) return false;
		CamShakeCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ShakeCmd>();
		if (CamShakeCmd.CamTurnOff == true) return false;
		ShakeCmd_Switch = true;
		CamShakeCmd.Duration = duration;
		CamShakeCmd.Speed = Speed;
		CamShakeCmd.Size = Size;
		return true;
	}

	public static void ShakeCmd_OFF()
	{
		// Unlike the other OFF methods, this writes no Duration, so the component keeps the
		// duration last given to ShakeCmd_ON.
		if (CamShakeCmd == null) return;
		if (ShakeCmd_Switch == false) return;
        CamShakeCmd.CamTurnOff = true;
    }

    //Shake Commands

    public static void EarthQuakeShake(float duration, float Speed, float Size)
    {
        // One-shot shake with no cache, so it can run alongside a ShakeCmd. The shorter overloads
        // fill in Speed 15 and Size 2, matching the ShakeCmd_ON defaults.
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamShake = CurrentCamera.gameObject.AddComponent<CameraPlay_Shake>();
		CamShake.Duration = duration;
		CamShake.Speed = Speed;
		CamShake.Size = Size;
    }

    public static void EarthQuakeShake(float duration, float Speed)
    {
        // Caller's duration and speed, with Size 2.
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamShake = CurrentCamera.gameObject.AddComponent<CameraPlay_Shake>();
		CamShake.Duration = duration;
		CamShake.Speed = Speed;
		CamShake.Size = 2f;
    }

    public static void EarthQuakeShake(float duration)
    {
        // Caller's duration, with Speed 15 and Size 2.
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamShake = CurrentCamera.gameObject.AddComponent<CameraPlay_Shake>();
		CamShake.Duration = duration;
		CamShake.Speed = 15f;
		CamShake.Size = 2f;
    }

    public static void EarthQuakeShake()
    {
        // All defaults: Duration 1, Speed 15, Size 2.
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        var CamShake = CurrentCamera.gameObject.AddComponent<CameraPlay_Shake>();
		CamShake.Duration = 1;
		CamShake.Speed = 15f;
		CamShake.Size = 2f;
    }

    //Shockwave Commands

    public static void Shockwave()
	{
		// One-shot shockwave at a random position between 0.1 and 0.9 on each axis, with Duration
		// 1; Size is left at the component's value.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamShockwave = CurrentCamera.gameObject.AddComponent<CameraPlay_Shockwave>();
		CamShockwave.PosX = Random.Range(0.1f, 0.9f);
		CamShockwave.PosY = Random.Range(0.1f, 0.9f);
		CamShockwave.Duration = 1f;
	}

	public static void Shockwave(float x, float y)
	{
		// Caller's position with Duration 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamShockwave = CurrentCamera.gameObject.AddComponent<CameraPlay_Shockwave>();
		CamShockwave.PosX = x;
		CamShockwave.PosY = y;
		CamShockwave.Duration = 1f;
	}

	public static void Shockwave(float x, float y, float time)
	{
		// Caller's position and duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamShockwave = CurrentCamera.gameObject.AddComponent<CameraPlay_Shockwave>();
		CamShockwave.PosX = x;
		CamShockwave.PosY = y;
		CamShockwave.Duration = time;
	}

	public static void Shockwave(float x, float y, float time, float size)
	{
		// Only this overload writes Size.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamShockwave = CurrentCamera.gameObject.AddComponent<CameraPlay_Shockwave>();
		CamShockwave.PosX = x;
		CamShockwave.PosY = y;
		CamShockwave.Duration = time;
		CamShockwave.Size = size;
	}

	//SniperScope Commands

	public static bool SniperScope_Switch;

	/// <summary>
	/// Cached scope component, paired with SniperScope_Switch.
	/// </summary>
	static CameraPlay_SniperScope CamSniperScope;

	public static void SniperScope_ON(float time)
	{
		// Caller's duration, with the usual cache-then-switch guards.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamSniperScope != null) return;
		if (SniperScope_Switch == true) return;
		CamSniperScope = CurrentCamera.gameObject.AddComponent<CameraPlay_SniperScope>();
		if (CamSniperScope.CamTurnOff == true) return;
		SniperScope_Switch = true;
		CamSniperScope.Duration = time;
	}
	public static void SniperScope_ON()
	{
		// The parameterless ON uses Duration 0.5, while the parameterless OFF uses 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamSniperScope != null) return;
		if (SniperScope_Switch == true) return;
		CamSniperScope = CurrentCamera.gameObject.AddComponent<CameraPlay_SniperScope>();
		if (CamSniperScope.CamTurnOff == true) return;
		SniperScope_Switch = true;
		CamSniperScope.Duration = .5f;
	}

	public static void SniperScope_OFF(float time)
	{
		// Writes the caller's duration and raises CamTurnOff.
		if (CamSniperScope == null) return;
		if (SniperScope_Switch == false) return;
		CamSniperScope.Duration = time;
		CamSniperScope.CamTurnOff = true;
	}

	public static void SniperScope_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff.
		if (CamSniperScope == null) return;
		if (SniperScope_Switch == false) return;
		CamSniperScope.Duration = 1f;
		CamSniperScope.CamTurnOff = true;
	}

	//Thermavision Commands

	public static bool Thermavision_Switch;

	/// <summary>
	/// Cached thermal component, paired with Thermavision_Switch.
	/// </summary>
	static CameraPlay_Thermavision CamThermavision;

	public static void Thermavision_ON()
	{
		// Duration 1, with the same guard sequence as the other toggles.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamThermavision != null) return;
		if (Thermavision_Switch == true) return;
		CamThermavision = CurrentCamera.gameObject.AddComponent<CameraPlay_Thermavision>();
		if (CamThermavision.CamTurnOff == true) return;
		Thermavision_Switch = true;
		CamThermavision.Duration = 1f;
	}

	public static void Thermavision_ON(float time)
	{
		// Same as Thermavision_ON() with the caller's duration.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamThermavision != null) return;
		if (Thermavision_Switch == true) return;
		CamThermavision = CurrentCamera.gameObject.AddComponent<CameraPlay_Thermavision>();
		if (CamThermavision.CamTurnOff == true) return;
		Thermavision_Switch = true;
		CamThermavision.Duration = time;
	}

	public static void Thermavision_OFF()
	{
		// Writes Duration 1 and raises CamTurnOff.
		if (CamThermavision == null) return;
		if (Thermavision_Switch == false) return;
		CamThermavision.Duration = 1f;
		CamThermavision.CamTurnOff = true;
	}

	public static void Thermavision_OFF(float time)
	{
		// Same as Thermavision_OFF() with the caller's duration.
		if (CamThermavision == null) return;
		if (Thermavision_Switch == false) return;
		CamThermavision.Duration = time;
		CamThermavision.CamTurnOff = true;
	}

	//DOF Widescreen Curtains Commands

	public static bool WidescreenH_Switch;

	/// <summary>
	/// Cached curtain component, paired with WidescreenH_Switch.
	/// </summary>
	static CameraPlay_WidescreenH CamWidescreenH;

	public static void WidescreenH_ON()
	{
		// Every ON overload writes fadeh. Only the three-argument form derives it from a caller
		// value; the rest use 1, and those without a color leave ColorFade at the component's
		// value.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamWidescreenH != null) return;
		if (WidescreenH_Switch == true) return;
		CamWidescreenH = CurrentCamera.gameObject.AddComponent<CameraPlay_WidescreenH>();
		if (CamWidescreenH.CamTurnOff == true) return;
		WidescreenH_Switch = true;
		CamWidescreenH.Duration = 1f;
		CamWidescreenH.fadeh = 1f;
	}

	public static void WidescreenH_ON(float time)
	{
		// Caller's duration, with fadeh 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamWidescreenH != null) return;
		if (WidescreenH_Switch == true) return;
		CamWidescreenH = CurrentCamera.gameObject.AddComponent<CameraPlay_WidescreenH>();
		if (CamWidescreenH.CamTurnOff == true) return;
		WidescreenH_Switch = true;
		CamWidescreenH.Duration = time;
		CamWidescreenH.fadeh = 1f;
	}
	public static void WidescreenH_ON(Color col, float time)
	{
		// Caller's color and duration, with fadeh 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamWidescreenH != null) return;
		if (WidescreenH_Switch == true) return;
		CamWidescreenH = CurrentCamera.gameObject.AddComponent<CameraPlay_WidescreenH>();
		if (CamWidescreenH.CamTurnOff == true) return;
		WidescreenH_Switch = true;
		CamWidescreenH.ColorFade = col;
		CamWidescreenH.Duration = time;
		CamWidescreenH.fadeh = 1f;
	}

	public static void WidescreenH_ON(Color col, float time, float h)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamWidescreenH != null) return;
		if (WidescreenH_Switch == true) return;
		CamWidescreenH = CurrentCamera.gameObject.AddComponent<CameraPlay_WidescreenH>();
		if (CamWidescreenH.CamTurnOff == true) return;
		WidescreenH_Switch = true;
		CamWidescreenH.ColorFade = col;
		CamWidescreenH.Duration = time;
		// fadeh is h divided by 0.165. h = 0.165 gives 1, the value the other overloads use; h =
		// 0.33 gives 2, h = 0.0825 gives 0.5, and h = 0 gives 0.
		CamWidescreenH.fadeh = h / 0.165f;
	}

	public static void WidescreenH_ON(Color col)
	{
		// Caller's color, with Duration 1 and fadeh 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamWidescreenH != null) return;
		if (WidescreenH_Switch == true) return;
		CamWidescreenH = CurrentCamera.gameObject.AddComponent<CameraPlay_WidescreenH>();
		if (CamWidescreenH.CamTurnOff == true) return;
		WidescreenH_Switch = true;
		CamWidescreenH.ColorFade = col;
		CamWidescreenH.Duration = 1f;
		CamWidescreenH.fadeh = 1f;
	}

	public static void WidescreenH_OFF()
	{
		// The OFF overloads can also change ColorFade for the turn-off; those without a color keep
		// the ON color.
		if (CamWidescreenH == null) return;
		if (WidescreenH_Switch == false) return;
		CamWidescreenH.Duration = 1f;
		CamWidescreenH.CamTurnOff = true;
	}

	public static void WidescreenH_OFF(float time)
	{
		// Caller's duration; ColorFade is unchanged.
		if (CamWidescreenH == null) return;
		if (WidescreenH_Switch == false) return;
		CamWidescreenH.Duration = time;
		CamWidescreenH.CamTurnOff = true;
	}

	public static void WidescreenH_OFF(Color col)
	{
		if (CamWidescreenH == null) return;
		if (WidescreenH_Switch == false) return;
		CamWidescreenH.Duration = 1f;
		// Replaces ColorFade before raising CamTurnOff, with Duration 1.
		CamWidescreenH.ColorFade = col;
		CamWidescreenH.CamTurnOff = true;
	}

	public static void WidescreenH_OFF(Color col, float time)
	{
		if (CamWidescreenH == null) return;
		if (WidescreenH_Switch == false) return;
		// Caller's duration and color for the turn-off.
		CamWidescreenH.Duration = time;
		CamWidescreenH.ColorFade = col;
		CamWidescreenH.CamTurnOff = true;
	}

	//XRay Commands

	public static void XRay(float Time)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		// Every overload writes Number, as 16 unless the six-argument form passes one. This form
		// writes no position, speed or color, leaving them at the component's values.
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		CamXRay.Duration = Time;
		CamXRay.Number = 16;
	}

	public static void XRay()
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		// Centered with Duration 4; Speed and Color keep the component's values.
		CamXRay.PosX = 0.5f;
		CamXRay.PosY = 0.5f;
		CamXRay.Duration = 4;
		CamXRay.Number = 16;
	}

	public static void XRay(float sx, float sy, float Time, int SpeedFPS, Color color)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		// Caller chooses position, duration, speed and color, with Number 16.
		CamXRay.Duration = Time;
		CamXRay.PosX = sx;
		CamXRay.PosY = sy;
		CamXRay.Speed = SpeedFPS;
		CamXRay.Color = color;
		CamXRay.Number = 16;
	}

	public static void XRay(float sx, float sy, float Time, int SpeedFPS, Color color, int number)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		// Only this overload takes Number from the caller.
		CamXRay.Duration = Time;
		CamXRay.PosX = sx;
		CamXRay.PosY = sy;
		CamXRay.Speed = SpeedFPS;
		CamXRay.Color = color;
		CamXRay.Number = number;
	}

	public static void XRay(float sx, float sy, float Time)
	{
		// Position and duration only; Speed and Color keep the component's values.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		CamXRay.Duration = Time;
		CamXRay.PosX = sx;
		CamXRay.PosY = sy;
		CamXRay.Number = 16;
	}

	public static void XRay(float sx, float sy)
	{
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		var CamXRay = CurrentCamera.gameObject.AddComponent<CameraPlay_XRay>();
		// Like MangaFlash(sx, sy): Duration 4, Speed 5, opaque white, plus Number 16.
		CamXRay.Duration = 4f;
		CamXRay.PosX = sx;
		CamXRay.PosY = sy;
		CamXRay.Speed = 5;
		CamXRay.Number = 16;
		CamXRay.Color = new Color(1, 1, 1, 1);
	}

	//ZoomCmd Commands

	public static bool ZoomCmd_Switch;

	/// <summary>
	/// Cached toggled zoom component, separate from the one-shot Zoom calls.
	/// </summary>
	static CameraPlay_ZoomCmd CamZoomCmd;

	public static bool ZoomCmd_ON(float sx, float sy, float Time, float dist)
	{
		// Full form; dist goes to Zoom. The other overloads fill missing values with center 0.5,
		// 0.5, Zoom 1 and, with no arguments, Duration 4.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamZoomCmd != null) return false;
		if (ZoomCmd_Switch) return false;
		CamZoomCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ZoomCmd>();
		if (CamZoomCmd.CamTurnOff == true) return false;
		ZoomCmd_Switch = true;
		CamZoomCmd.Duration = Time;
		CamZoomCmd.PosX = sx;
		CamZoomCmd.PosY = sy;
		CamZoomCmd.Zoom = dist;
		return true;
	}

	public static bool ZoomCmd_ON(float sx, float sy, float Time)
	{
		// Caller's center and duration, with Zoom 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamZoomCmd != null) return false;
		if (ZoomCmd_Switch) return false;
		CamZoomCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ZoomCmd>();
		if (CamZoomCmd.CamTurnOff == true) return false;
		ZoomCmd_Switch = true;
		CamZoomCmd.Duration = Time;
		CamZoomCmd.PosX = sx;
		CamZoomCmd.PosY = sy;
		CamZoomCmd.Zoom = 1f;
		return true;
	}

	public static bool ZoomCmd_ON(float Time, float dist)
	{
		// Centered, with the caller's duration and zoom.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamZoomCmd != null) return false;
		if (ZoomCmd_Switch) return false;
		CamZoomCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ZoomCmd>();
		if (CamZoomCmd.CamTurnOff == true) return false;
		ZoomCmd_Switch = true;
		CamZoomCmd.Duration = Time;
		CamZoomCmd.PosX = 0.5f;
		CamZoomCmd.PosY = 0.5f;
		CamZoomCmd.Zoom = dist;
		return true;
	}

	public static bool ZoomCmd_ON(float Time)
	{
		// Centered, with the caller's duration and Zoom 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamZoomCmd != null) return false;
		if (ZoomCmd_Switch) return false;
		CamZoomCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ZoomCmd>();
		if (CamZoomCmd.CamTurnOff == true) return false;
		ZoomCmd_Switch = true;
		CamZoomCmd.Duration = Time;
		CamZoomCmd.PosX = 0.5f;
		CamZoomCmd.PosY = 0.5f;
		CamZoomCmd.Zoom = 1f;
		return true;
	}

	public static bool ZoomCmd_ON()
	{
		// All defaults: Duration 4, center 0.5, 0.5, Zoom 1.
		if (CurrentCamera == null) CurrentCamera = Camera.main;
		if (CamZoomCmd != null) return false;
		if (ZoomCmd_Switch) return false;
		CamZoomCmd = CurrentCamera.gameObject.AddComponent<CameraPlay_ZoomCmd>();
		if (CamZoomCmd.CamTurnOff == true) return false;
		ZoomCmd_Switch = true;
		CamZoomCmd.Duration = 4f;
		CamZoomCmd.PosX = 0.5f;
		CamZoomCmd.PosY = 0.5f;
		CamZoomCmd.Zoom = 1f;
		return true;
	}

	public static void ZoomCmd_OFF()
	{
		// Both OFF overloads reset Zoom to 1 together with Duration before raising CamTurnOff.
		if (CamZoomCmd == null) return;
		if (ZoomCmd_Switch == false) return;
		CamZoomCmd.Duration = 1f;
		CamZoomCmd.Zoom = 1f;
		CamZoomCmd.CamTurnOff = true;
	}

	public static void ZoomCmd_OFF(float Time)
	{
		// Same as ZoomCmd_OFF() with the caller's duration.
		if (CamZoomCmd == null) return;
		if (ZoomCmd_Switch == false) return;
		CamZoomCmd.Duration = Time;
		CamZoomCmd.Zoom = 1f;
		CamZoomCmd.CamTurnOff = true;
	}

    //Zoom Commands

    public static void Zoom(float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // One-shot zoom centered at 0.5, 0.5 with Zoom 1; the overloads mirror the ZoomCmd_ON
        // defaults but keep no cache.
        var CamZoom = CurrentCamera.gameObject.AddComponent<CameraPlay_Zoom>();
        CamZoom.Duration = Time;
		CamZoom.PosX = 0.5f;
		CamZoom.PosY = 0.5f;
		CamZoom.Zoom = 1f;
    }

    public static void Zoom()
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // Parameterless form uses Duration 4.
        var CamZoom = CurrentCamera.gameObject.AddComponent<CameraPlay_Zoom>();
        CamZoom.Duration = 4;
		CamZoom.PosX = 0.5f;
		CamZoom.PosY = 0.5f;
		CamZoom.Zoom = 1f;
    }

    public static void Zoom(float Time, float dist)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // Centered, with the caller's duration and zoom.
        var CamZoom = CurrentCamera.gameObject.AddComponent<CameraPlay_Zoom>();
        CamZoom.Duration = Time;
		CamZoom.PosX = 0.5f;
		CamZoom.PosY = 0.5f;
		CamZoom.Zoom = dist;
    }

    public static void Zoom(float sx, float sy, float Time, float dist)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // Caller chooses center, duration and zoom.
        var CamZoom = CurrentCamera.gameObject.AddComponent<CameraPlay_Zoom>();
        CamZoom.Duration = Time;
		CamZoom.PosX = sx;
		CamZoom.PosY = sy;
		CamZoom.Zoom = dist;
    }

    public static void Zoom(float sx, float sy, float Time)
    {
        if (CurrentCamera == null) CurrentCamera = Camera.main;
        // Caller's center and duration, with Zoom 1.
        var CamZoom = CurrentCamera.gameObject.AddComponent<CameraPlay_Zoom>();
        CamZoom.Duration = Time;
		CamZoom.PosX = sx;
		CamZoom.PosY = sy;
		CamZoom.Zoom = 1f;
    }

	/// <summary>
	/// Drunk_ON converts these values to CameraPlay_Drunk.Drunk_Preset by integer, so each member
	/// selects the component member with the same number. Default is 0 and Drunk_Hig is 14.
	/// </summary>
	public enum Drunk_Preset
	{
		Default,
		Drunk_A_Lot,
		Drunk_Vodka,
		Drunk_Poison,
		Drunk_Yellow,
		Drunk_Dark,
		Drunk_Cold,
		Drunk_Burn,
		Drunk_Blood,
		Drunk_To_Much,
		Drunk_Min,
		Drunk_Low,
		Drunk_Mid,
		Drunk_Std,
		Drunk_Hig
	}

	/// <summary>
	/// NightVision_ON converts these values to CameraPlay_NightVision.NightVision_Preset by
	/// integer. Night_Vision_FX is 0 and Night_Vision_PurpleShadow is 9.
	/// </summary>
	public enum NightVision_Preset
    {
		Night_Vision_FX,
		Night_Vision_Classic,
		Night_Vision_Full,
		Night_Vision_Dark,
		Night_Vision_Sharp,
		Night_Vision_BlueSky,
		Night_Vision_Low_Light,
		Night_Vision_Pinky,
		Night_Vision_RedBurn,
		Night_Vision_PurpleShadow
	}

}
