/*
 * Maps known movie sizes to display sizes, for example 640x480 to 1120x840. Any other size leaves
 * the caller's width and height unchanged.
 */
using UnityEngine;
using UnityEngine.Video;

using HeaderAttribute = UnityEngine.HeaderAttribute;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmkAlbMovie : OmakeAlbumMovieBase
	{
//================
// 関数定義
//================

		protected override void CalcImageSize(int iMovieW, int iMovieH, ref int iImgW, ref int iImgH)
		{
			switch (iMovieW+"x"+iMovieH) {
			case "1280x720":
				iImgW = 1920;
				iImgH = 1080;
				break;
			case "640x480":
				iImgW = 1120;
				iImgH = 840;
				break;
			case "320x480":
				iImgW = 720;
				iImgH = 1080;
				break;
			}
		}
	}
}
