/*
 * Serializable root of the note data: the constructor allocates iDataMax PrjNote entries, each
 * sized by iTrustMax, and one PlayEnv sized by iNameBufSize, then hands PlayEnv a fixed name;
 * InitData resets all of them.
 */
using System;
using Qualalin.Game;

namespace Qualalin.Game
{

// 全体をシリアライズする際のクラス
[Serializable]
public class NoteData
{
	public PrjNote[]							note;
	public PlayEnv								playenv;
	public NoteData(
			int								iDataMax,
			int								iTrustMax,
			int								iNameBufSize)
	{
		var	a	= 0;
		var	c	= iDataMax;
		note	= new PrjNote[iDataMax];
		for(a = 0; a != c; a ++) {
			note[a]	= new PrjNote(
			
					iTrustMax
				);
		}
		playenv	= new PlayEnv(
				
					iNameBufSize
				);
		playenv.NameToByte("桜庭\t鈴花");
	}
	public void							InitData()
	{
		var	a	= 0;
		var	c	= note.Length;
		for(a = 0; a != c; a ++) {
			note[a].InitData();
		}
		playenv.InitData();
	}
}
}
