/*
 * Test row that plays BGM, sound effects or voices from the chosen list and shows the playback
 * position. The source type decides where names and counts come from: VOI items are plain numbers
 * up to the voice data count, and the other types come from the enum table. OK records the
 * selected id and name, and CoSelectRun plays them through the matching player. Update handles
 * auto mode and the time display.
 */
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Qualalin.Test
{
	public class TestCategorySound : TestCategoryBase
	{
		#region SerializeField
		[SerializeField] protected int											selectSound                             ;
		[SerializeField] protected string										selectName                              ;
		[SerializeField] protected Lib.AdxcsPlayer.SourceType					sourceType                              ;
        [SerializeField] protected float                                        loopWaitTime                            ;
		[SerializeField][ReadOnly] protected float                                       loopTempTime                   ;
		[SerializeField] protected Text											timeText									;
		#endregion

		public override void Init()
        {
			// Before any choice is made, -1 and the "<type>_OFF" name mean nothing is selected.
			selectSound = -1;
			selectName = sourceType.ToString() + "_OFF";
			base.Init();
            timeText.text = "";
        }

        public override void Pre(int iCategoryIndex)
        {
			base.Pre(iCategoryIndex);
			// The time display starts at zero each time the row is entered.
			timeText.text = "0:00:00:000";
        }


        protected override System.Collections.IEnumerator CoSelectRun()
		{
			switch(sourceType)
			{
			case
				Lib.AdxcsPlayer.SourceType.BGM:
				Util.SoundUtil.Bgm.Play(selectName);
				break;
			case
				Lib.AdxcsPlayer.SourceType.ESE:
				Util.SoundUtil.Ese.Play(selectName);
				break;
			case
				Lib.AdxcsPlayer.SourceType.NSE:
				Util.SoundUtil.Nse.Play(selectName);
				break;
			case
				Lib.AdxcsPlayer.SourceType.SSE:
				Util.SoundUtil.Sse.Play(selectName);
				break;
			// Voice types play by numeric id through the player indexed by the source type value.
			case
				Lib.AdxcsPlayer.SourceType.SVO:
            case
                Lib.AdxcsPlayer.SourceType.VOI:
                SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].Play(
					selectSound, "");
				break;
			default:
				break;
			}
			yield return null;
		}
		/// <summary>
		/// VOI items have no enum names, so the index itself is shown.
		/// </summary>
		protected override string GetItemName(int iItem)
		{
			switch(sourceType)
			{
			case
                Lib.AdxcsPlayer.SourceType.VOI:
                return iItem.ToString();
			default:
				return Game.UsrDef.GetEnums(enumKey)[iItem].Key;
			}
		}
		protected override int GetItemMax()
		{
			switch(sourceType)
			{
			case
                Lib.AdxcsPlayer.SourceType.VOI:
                return SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.VOI.DataMax;
			default:
				return Game.UsrDef.GetEnums(enumKey).Count;
			}
		}

		/// <summary>
		/// Runs base first, so itemIndex has already advanced when OK repeats. Enum-backed types
		/// take the id and name from the table entry, while VOI uses the index for both. Clearing
		/// loopTempTime restarts the BGM/ESE timer.
		/// </summary>
		public override void InputOk()
		{
			base.InputOk();
			switch(sourceType)
			{
			case
				Lib.AdxcsPlayer.SourceType.BGM:
            case
                Lib.AdxcsPlayer.SourceType.ESE:
            case
                Lib.AdxcsPlayer.SourceType.NSE:
			case
				Lib.AdxcsPlayer.SourceType.SSE:
			case
				Lib.AdxcsPlayer.SourceType.SVO:
				selectSound = Game.UsrDef.GetEnums(enumKey)[itemIndex].Value;
				selectName = Game.UsrDef.GetEnums(enumKey)[itemIndex].Key;
                break;
            case
                Lib.AdxcsPlayer.SourceType.VOI:
				selectSound = itemIndex;
				selectName = itemIndex.ToString();
                break;
			default:
                break;
			}

            loopTempTime = 0;
        }
        public override void InputPadUp()
        {
			// X stops playback only for source types whose value is 0 or 1, and only while their
			// player is playing.
			if ((int)sourceType <= 1 &&
                 SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].IsPlaying())
			{
                SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].Stop(false);
			}
        }
        /// <summary>
        /// Y starts auto mode. autoFlag is set after InputOk because InputOk clears it.
        /// </summary>
        public override void InputPadLeft()
        {
            InputOk();
            autoFlag = true;
        }
        private void Update()
        {
			if (autoFlag)
            {

                // A changeFlag of false means advance to the next item. BGM and ESE advance when
                // playback stops or after loopWaitTime seconds of play. NSE, SSE and VOI advance
                // only when playback stops, and any other type never advances.
                bool changeFlag = true;

				switch (sourceType)
				{
					case Lib.AdxcsPlayer.SourceType.BGM:
					case Lib.AdxcsPlayer.SourceType.ESE:
                        if( !SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].IsPlaying() )
						{
                            changeFlag = false;
                        }
                        else if ((loopTempTime += Time.deltaTime) >= loopWaitTime)
                        {
                            changeFlag = false;
                        }
						break;
					case Lib.AdxcsPlayer.SourceType.NSE:
					case Lib.AdxcsPlayer.SourceType.SSE:
					case Lib.AdxcsPlayer.SourceType.VOI:
                        if (!SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].IsPlaying())
                        {
                            changeFlag = false;
                        }
                        break;
				}

				if (!changeFlag)
				{
					InputOk();
					autoFlag = true;
				}
			}

            // While playing, the time text follows the played samples and negative values are
            // skipped. When idle with no item shown, the text is cleared.
            if(SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].IsPlaying())
			{
				float time = SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].GetPlayedSamples();
				if(time >= 0)
                {
					timeText.text = SingletonMonoBehaviour<Lib.QualalinLib>.Instance.adxcs.HN[(int)sourceType].GetPlayedSamplesWithFormat(time);
				}
			}
			else if(itemText.text == "")
            {
				timeText.text = "";
			}
		}

	}
}
