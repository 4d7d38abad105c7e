/*
 * A UI Graphic that drives a shader through its material. Start caches the shader property IDs and
 * writes default values, then the public Update methods and the Range property push texture, flag,
 * colour and cutout values by those IDs. Every setter relies on the cached IDs, so it must run
 * after Start, because before Start the ID fields are still 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
	public class FadeAlphaImage : Graphic
	{
		[SerializeField]
		[Range(0, 1)]
		float cutoutRange = 0;     // cutout範囲

		/// <summary>
		/// Setting Range writes 1 - value to the shader and toggles enabled. For example, 0.3
		/// stores 0.7 and keeps drawing, while 0 hides the graphic.
		/// </summary>
		public float Range
		{
			get { return cutoutRange; }
			set
			{
				cutoutRange = value;
				UpdateMaskCutout(cutoutRange);
			}
		}

		int rangeId;        // _Range shader参照用ID.
		int colorId;        // _Color shader用ID.
		int baseTexId;      // 表示用テクスチャshader参照用ID.
		int useBaseId;      // 表示用テクスチャ描画用ID.
		int maskTexId;      // マスク用テクスチャshader参照用ID.
		int useMaskId;      // マスク用テクスチャ描画用ID.
		int alphaReverse;   // アルファ値反転用ID.
		int useAlphaId;     // アルファ値計算用ID.

		// 初期化.
		protected override void Start()
		{
			base.Start();

			// float値をidに変換.
			rangeId = Shader.PropertyToID("_Range");
			colorId = Shader.PropertyToID("_Color");
			baseTexId = Shader.PropertyToID("_BaseTex");
			useBaseId = Shader.PropertyToID("_UseBase");
			maskTexId = Shader.PropertyToID("_MaskTex");
			useMaskId = Shader.PropertyToID("_UseMask");
			alphaReverse = Shader.PropertyToID("_AlphaReverse");
			useAlphaId = Shader.PropertyToID("_UseAlpha");

			// The mask flag is set before UpdateIsAlphaReverse, which reads it. Because the mask
			// flag is 0 here, the reverse flag is written as 0 whatever is passed.
			UpdateBaseTexture(null);      // 表示用テクスチャ設定.
			UpdateIsUseBase(false);       // テクスチャ使用フラグ初期化.
			UpdateMaskTexture(null);      // マスク用テクスチャ設定.
			UpdateIsUseMask(false);       // マスク用フラグ初期化.
			UpdateIsAlphaReverse(false);  // アルファ値反転フラグ初期化.
			UpdateColor(color);           // 色初期化.
			UpdateIsUseAlpha(true);       // アルファ値反映用フラグ初期化.
		}

		// マスクcutout範囲更新.
		void UpdateMaskCutout(float range)
		{
			// Enabling first lets a later positive range show the image again after a zero range
			// has hidden it.
			enabled = true;

			// idからfloat値設定.
			material.SetFloat(rangeId, 1 - range);

			// cutout範囲0の場合は非描画に.
			if (range <= 0)
				enabled = false;
		}

		public void UpdateColor(Color color)
		{
			this.color = color;

			// idからColor値設定.
			material.SetColor(colorId, color);
		}

		public void UpdateBaseTexture(Texture texture)
		{
			// idからTexture値設定.
			material.SetTexture(baseTexId, texture);
		}

		public void UpdateIsUseBase(bool isBool)
		{
			// idからFloat値設定.
			material.SetFloat(useBaseId, isBool ? 1 : 0);
		}

		public void UpdateMaskTexture(Texture texture)
		{
			// idからTexture値設定.
			material.SetTexture(maskTexId, texture);
		}

		public void UpdateIsUseMask(bool isBool)
		{
			// idからFloat値設定.
			material.SetFloat(useMaskId, isBool ? 1 : 0);
		}

		/// <summary>
		/// The reverse flag depends on _UseMask at the moment of the call, so call
		/// UpdateIsUseMask(true) first. Turning the mask on afterwards does not restore an earlier
		/// true.
		/// </summary>
		public void UpdateIsAlphaReverse(bool isBool)
		{
			// アルファ値反転設定はマスク使用かつtrueの場合のみ反映.
			material.SetFloat(alphaReverse, isBool && material.GetFloat(useMaskId) == 1 ? 1 : 0);
		}

		/// <summary>
		/// The float and the _USEALPHA_ON keyword are set together, so the shader property and the
		/// keyword variant stay in agreement.
		/// </summary>
		public void UpdateIsUseAlpha(bool isBool)
		{
			// idからFloat値設定.
			material.SetFloat(useAlphaId, isBool ? 1 : 0);

			// trueの場合はシェーダキーワードを有効に.falseの場合は無効に.
			if (isBool)
				material.EnableKeyword("_USEALPHA_ON");
			else
				material.DisableKeyword("_USEALPHA_ON");
		}
	}
}
