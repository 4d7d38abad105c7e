/*
 * Emotion icon shown beside a talking character. SetValue or SetValueByPattern picks an EmotePat
 * and moves this object next to the face using the PatiPaku look data. StartEmotion then activates
 * the object and fires the animator trigger for that pattern. The AnimationEnd event hides the
 * object a frame later and clears isPlay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Qualalin.Game;

public class AdvEmotion : MonoBehaviour
{
	[Serializable]
	public class IconInfo
	{
		public Sprite	spr;
		public Vector2Int	ofs;
	}

	[Serializable]
	public class IconInfos
	{
		public IconInfo[]	infos;
	}

	public enum EmotePat
	{
		LINE,	//汗
		STAR,	//星
		SIGH,	//ため息
		HEART,	//ハート
		ANG,	//怒
		GUJA,	//ぐじぐじ
		INSP,	//インスピ
		ONPU,	//音符
		WWW,	//ぷぷっ
		ASE,	//あせ
	}

	[SerializeField] private Animator animator;
	[SerializeField] private Material material;
	private int isNoisePropatelyId;

	/// <summary>
	/// iconImgs and iconOfs are indexed by EmotePat value, so both need one entry per pattern in
	/// enum order.
	/// </summary>
	[SerializeField] private List<Image>	iconImgs;
	[SerializeField] private Vector2Int				iconPos;
	[SerializeField] private List<Vector2Int>		iconOfs;
	[SerializeField] private bool					isPlay;
	[SerializeField] private EmotePat				playEmotePat;
	public bool			IsPlay { get { return isPlay; } }
	public EmotePat	PlayEmotePat { get { return playEmotePat; } }

	void Awake()
	{
		isNoisePropatelyId = Shader.PropertyToID("_IsNoise");
	}
	
	public void IsNoiseUpdate(int enable)
	{
		material.SetFloat(isNoisePropatelyId, (float)enable);
	}

	/// <summary>
	/// x is the face patch's right edge relative to the texture centre (pati.x 100, tex_w 200,
	/// pati.w 40 gives 40); SIGH also adds pati.h to y. The sum with iconPos and the pattern offset
	/// is scaled by local scale, added to imgpos.x and subtracted from imgpos.y.
	/// </summary>
	private void SetIcon(EmotePat eEmotePat, Vector3 imgpos, PatiPaku.Look cLook)
	{
		//カメラ目線アイコン位置
		int x    = cLook.pati.x - (cLook.tex_w / 2) + cLook.pati.w;
		int y    = cLook.pati.y - (cLook.tex_h / 2);
		if(eEmotePat == EmotePat.SIGH)
		{
			x    = cLook.pati.x - (cLook.tex_w / 2) + cLook.pati.w;
			y    = cLook.pati.y - (cLook.tex_h / 2) + cLook.pati.h;
		}
		int _x = (int)imgpos.x + (int)((iconPos.x + iconOfs[(int)eEmotePat].x + x) * this.gameObject.transform.localScale.x);
		int _y = (int)imgpos.y - (int)((iconPos.y + iconOfs[(int)eEmotePat].y + y) * this.gameObject.transform.localScale.y);
		this.gameObject.transform.localPosition = new Vector3(_x, _y, imgpos.z);

		iconImgs[(int)eEmotePat].transform.localPosition = Vector3.zero;
		iconImgs[(int)eEmotePat].transform.localRotation = Quaternion.identity;
		iconImgs[(int)eEmotePat].transform.localScale    = Vector3.one;
		iconImgs[(int)eEmotePat].color                   = Color.white;
	}

	public void SetValue(string szEmote, Vector3 imgpos, PatiPaku.Look cLook)
	{
		szEmote = szEmote.Replace("EmotePat.", "");
		if (Enum.IsDefined(typeof(EmotePat), szEmote))
		{
			SetValueByPattern(((EmotePat)Enum.Parse(typeof(EmotePat), szEmote)).ToString(), imgpos, cLook);
		}
		else
		{
			SetValueByPattern(szEmote, imgpos, cLook);
		}
	}

	public void SetValueByPattern(string szEmotePat, Vector3 imgpos, PatiPaku.Look cLook)
	{
		szEmotePat = szEmotePat.Replace("EmotePat.", "");
		// A failed parse leaves isPlay unchanged, though TryParse still writes the default LINE
		// into playEmotePat.
		if (Enum.TryParse(szEmotePat, out playEmotePat) == true)
		{
			isPlay = true;
			SetIcon(playEmotePat, imgpos, cLook);
		}
	}

	public void StartEmotion()
	{
		if(isPlay == true)
		{
			this.gameObject.SetActive(true);
			// Trigger names carry the pattern index in two digits; for example, HEART gives
			// Emote03.
			animator.SetTrigger("Emote" + string.Format("{0:D02}", ((int)(playEmotePat))) );
		}
	}

	//アニメーションイベント
	public void AnimationEnd()
	{
		StartCoroutine(CoEnd());
	}

	/// <summary>
	/// Waits one frame before hiding the object and clearing isPlay.
	/// </summary>
	private IEnumerator CoEnd()
	{
		yield return null;

		//アニメーション終了
		this.gameObject.SetActive(false);
		isPlay = false;
	}

	public void DoTweenStart()
	{
		
	}
}
