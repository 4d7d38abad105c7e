/*
 * Project command table and formula constants for the Adv2 script engine. InitAwake adds the
 * project's commands to the list kept by Adv2CommandBase. PrjFormulaGetValue turns
 * project-specific names in script formulas into integers read from the global game note,
 * parameters and persistent environment.
 */
using UnityEngine;

using Qualalin;
using Qualalin.Util;
using static Qualalin.Game.Process;
using Qualalin.Game;

namespace Qualalin.Adv2
{
	public class Adv2Command : Adv2CommandBase
	{	//コマンド探索用クラス
		//様々なプロジェクトで使いまわす事を考えて、汎用コマンドはここに記述せず
		//Adv2CmdBase を継承したクラスに定数、コマンドをまとめて、
		//Adv2CommandBase の継承クラスを別で作り、そちらに放り込むようにする
		//これにより、２つのトピックファイルよみこみを避けられる

		protected override void InitAwake()
		{
			base.InitAwake();
			CmdLstAdd(new Adv2CmdXCERA());
			CmdLstAdd(new Adv2CmdXNCPT());
			CmdLstAdd(new Adv2CmdXCTAK());
			CmdLstAdd(new Adv2CmdXHEND());

			CmdLstAdd(new Adv2CmdXHCMP());
			CmdLstAdd(new Adv2CmdGMAINID());
			CmdLstAdd(new Adv2CmdGTALKID());
			CmdLstAdd(new Adv2CmdGPRGRS());
			CmdLstAdd(new Adv2CmdGTALKCNT());
			CmdLstAdd(new Adv2CmdXSLASH());
			CmdLstAdd(new Adv2CmdXCHAPINTRO());

		}

		//独自の定数ここに追加
		protected override bool PrjFormulaGetValue(string[] aszArg, out int iResult)
		{
			// aszArg[0] is the constant name and must exist; C_TALK, C_SCOMK and C_PGOMK also read
			// aszArg[1]. A case that breaks out instead of returning falls through to the CHAP_
			// check and then to the -1/false result.
			switch(aszArg[0])
			{
				case "C_SEL":
					iResult=((int)(QualalinGame.Instance.gbal.note.talkcid));
					return(true);
				case "C_PROG":
					iResult=((int)(QualalinGame.Instance.gbal.note.chaprun));
					return(true);
				case "C_TALK":
					int iTALK;
					if(FormulaGetValueIndx("ID", aszArg[1], (int)PrjAssign.idCHR.IDMAX, out iTALK))
					{
						iResult = QualalinGame.Instance.gbal.param.GetStatusTalkCnt((PrjAssign.idCHR)(iTALK));
						return(true);	//話した回数
					}
					break;
//Adv2 extension
				case "C_COUP":
					iResult=((int)(QualalinGame.Instance.gbal.note.renka1));
					return(true);
				// Outside omake mode C_SCOMK and C_PGOMK yield 0. In omake mode they yield 1 or 0
				// from the stored script or system flag, and the system flag name gets the
				// SF_EVTBL_ prefix.
				case "C_SCOMK":
					if(Adv2Engine.IsOmake() == true)
					{
						int id;
						if(FormulaGetValueIndx("SC", aszArg[1], UsrDef.FILE_MAX_SCR, out id))
						{
							return SetFormulaValue((QualalinGame.Instance.penv.scripts.Get(id)) ? 1 : 0, out iResult);
						}
					}
					else
					{
						return SetFormulaValue(0, out iResult);
					}
					break;
				case "C_PGOMK":
					if(Adv2Engine.IsOmake() == true)
					{
						int id;
						if(FormulaGetValueIndx("SF", "SF_EVTBL_" + aszArg[1], UsrDef.FLAG_MAX_SYS, out id))
						{
							return SetFormulaValue((QualalinGame.Instance.penv.sysflag.Get(id)) ? 1 : 0, out iResult);
						}
					}
					else
					{
						return SetFormulaValue(0, out iResult);
					}
					break;
				default:break;
			}
			//章進行ステータスカウンタを追加
			if(aszArg[0].StartsWith("CHAP_", System.StringComparison.Ordinal))
			{
				Qualalin.Game.PrjAssign.Chaprun chap;
				if(System.Enum.TryParse(aszArg[0], out chap) == true)
				{
					iResult = (int)chap;
					return(true);
				}
			}
			//答えが無い式ならこっち
			iResult=(-1);
			return(false);
		}
	}
}
