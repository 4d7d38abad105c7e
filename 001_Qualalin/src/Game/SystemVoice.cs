/*
 * Plays system voices by label, resolving each label to a cpkid through the svo list of the loaded
 * game data and playing it through SoundUtil.Svo. The coroutines wait for playback to finish, and
 * the array overload plays labels in order with an optional gap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Qualalin.Util;


// SVOのボイス再生用
namespace Qualalin.Game
{
    public class SystemVoice : InstanceMonoBehaviour<SystemVoice>
    {
        [Serializable]
        public class VoiceInfo
        {
            public string label;
            public string cpkid;
        }

        public string GetCpkId(string szLabel)
        {
            // Find returns the first match, so with duplicate labels the earlier entry wins; an
            // unknown label gives an empty id.
            var voiceInfo = QualalinGame.Instance.gamedata.svo.Find(x => x.label == szLabel);
            if (   voiceInfo != null) return voiceInfo.cpkid;
            return "";
        }

		/// <summary> 再生する </summary>
		public bool Play(string szLabel)
        {
            var voiceInfo = QualalinGame.Instance.gamedata.svo.Find(x => x.label == szLabel);
            if (voiceInfo != null) return SoundUtil.Svo.Play(voiceInfo.cpkid);
            return false;
        }

		public IEnumerator CoPlay(string szLabel, bool bWait=false)
		{
			if (Play(szLabel))
			{
				// Waits only when Play succeeded, so an unknown label finishes at once.
				yield return new UnityEngine.WaitWhile(() => SoundUtil.Svo.IsPlaying());
			}
		}

		public IEnumerator CoPlay(string[] aszLabel, float fWaitTime)
        {
            int i = 0;

            if (aszLabel.Length == 0) yield break;
            else if (aszLabel.Length == 1) yield return CoPlay(aszLabel[0], true);
            else
            {
                do
                {
                    yield return CoPlay(aszLabel[i], true);

                    // The gap also follows the last label; three labels with 0.5 seconds add 1.5
                    // seconds of waiting.
                    if (fWaitTime > 0) yield return new UnityEngine.WaitForSeconds(fWaitTime);
                } while (++i < aszLabel.Length);
            }
        }
    }
}
