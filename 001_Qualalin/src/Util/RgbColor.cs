/*
 * Holds the names of colour effects and a table of colour and lumen vectors. TypeTryParse maps a
 * string to a Type value. rgbColorValus lists one RgbColorValue per labelled effect, and nothing
 * in this file indexes it by Type.
 */
using System;
using UnityEngine;

namespace Qualalin.Util
{
	public static class RgbColor
	{
		public enum Type
		{
			None,
			Nega,
			Sepia,
			Mono,
			Blue,
			Red,
			Purple,
			Gray,
			FillPink,
			FillBlue,
		};

		/// <summary>
		/// Matches exact, case-sensitive enum names only. "Sepia" yields Sepia and true, while
		/// "sepia" yields None and false.
		/// </summary>
		public static bool TypeTryParse(string szType, out Type eType)
		{
			if (Enum.IsDefined(typeof(Type), szType))
			{
				eType = (Type)Enum.Parse(typeof(Type), szType);

				return true;
			}
			else
			{
				eType = Type.None;

				return false;
			}

		}


		/// <summary>
		/// Color, Lumen用構造体
		/// </summary>
		public struct RgbColorValue
		{
			/// <summary>
			/// Both vectors hold RGBA in x, y, z, w order.
			/// </summary>
			public Vector4 color;
			public Vector4 lumen;

			public RgbColorValue(Vector4 fCol, Vector4 fLum)
			{
				color = fCol;
				lumen = fLum;
			}
		}

		/// <summary>
		/// Most entries use 0–1 components. The Mono colour uses the common 0.299/0.587/0.114 luma
		/// weights, and its lumen of (255, 204, 153)/255 equals (1, 0.8, 0.6). The two Fill entries
		/// hold raw 0–255 values, such as FillPink's alpha of 204, with a zero lumen.
		/// </summary>
		public static RgbColorValue[] rgbColorValus =
		{
			new RgbColorValue(new Vector4(  0 / 1.0f,  0 / 1.0f,  0 / 1.0f,  0/ 255.0f),
							  new Vector4(  0 / 1.0f,  0 / 1.0f,  0 / 1.0f,  0/ 1.0f)),         //Nega 

			new RgbColorValue(new Vector4(  0 / 1.0f,  0 / 1.0f,  0 / 1.0f,  0/ 255.0f),
							  new Vector4(  0 / 1.0f,  0 / 1.0f,  0 / 1.0f,  0/ 1.0f)),         //Sepia

			new RgbColorValue(new Vector4( 0.299f, 0.587f, 0.114f,  0/ 255.0f),
							  new Vector4( 255/255.0f,204/255.0f,153/255.0f,  0/ 1.0f)),        //Mono		

			new RgbColorValue(new Vector4( 0.5f, 0.5f, 0.5f,  0/ 255.0f),
							  new Vector4( 0.75f, 0.75f, 0.75f,  0/ 1.0f)),        //Gray

			new RgbColorValue(new Vector4( 0.114f, 0.587f, 0.299f,  0/ 255.0f),
							  new Vector4( 153/255.0f,204/255.0f,255/255.0f,  0/ 1.0f)),        //Blue

			new RgbColorValue(new Vector4( 0.299f, 0.587f, 0.114f,  0/ 255.0f),
							  new Vector4( 255/255.0f,153/255.0f,153/255.0f,  0/ 1.0f)),        //Red

			new RgbColorValue(new Vector4( 0.114f, 0.587f, 0.114f,  0/ 255.0f),
							  new Vector4( 255/255.0f,153/255.0f,255/255.0f,  0/ 1.0f)),        //Purple

			new RgbColorValue(new Vector4( 0.114f, 0.114f, 0.114f,  0/ 255.0f),
							  new Vector4( 255/255.0f,153/255.0f,255/255.0f,  0/ 1.0f)),        //Mono式Gray

			new RgbColorValue(new Vector4( 255.0f, 86.0f, 165.0f, 204.0f),
							  new Vector4(   0 / 1.0f,  0 / 1.0f,   0 / 1.0f,   0 / 1.0f)),   //FillPink

			new RgbColorValue(new Vector4( 44.0f, 184.0f, 219.0f, 204.0f),
							  new Vector4(    0/ 1.0f,   0/ 1.0f,  0 / 1.0f,   0 / 1.0f)),   //FillBlue

		};
	}
}
