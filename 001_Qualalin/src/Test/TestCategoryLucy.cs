/*
 * Test row that loads and fades in a Lucy look chosen from the enum list, with an auto mode that
 * steps through looks on a timer. OK stores the chosen name in selectLook; CoSelectRun then loads
 * that look for lucyType and fades it in. Update drives auto mode by calling OK once waitTime has
 * passed with no fade running.
 */
using UnityEngine;
using NaughtyAttributes;

namespace Qualalin.Test
{
	public class TestCategoryLucy : TestCategoryBase
	{
		#region SerializeField
		/// <summary>
		/// Toggled by X on the Bu, Sp and Fc rows and passed on as the Lucy debug flag.
		/// </summary>
		[SerializeField] protected bool			debugPatiPaku                                   ;
		[SerializeField] protected Game.Lucy.Type	lucyType                                        ;
		[SerializeField] protected string		selectLook                                      ;
		[SerializeField] private bool			changing                                        ;
		[SerializeField] protected float        waitTime                                        ;
		[SerializeField][ReadOnly] protected float       tempTime                               ;

		[SerializeField] protected float LUCY_FADE_SPD = 0.25f;
		#endregion

		public override void Init()
		{
			selectLook = "";
			changing = false;
			base.Init();
		}
		protected override System.Collections.IEnumerator CoSelectRun()
		{
			yield return SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.CoLoad
				(lucyType, selectLook);
			yield return SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.CoFade
				(LUCY_FADE_SPD);

			if (autoFlag && isScreenShot)
            {
				ScreenShot();
			}
		}
		public override void InputOk()
		{
			base.InputOk();

			// Read after base.InputOk, so when OK repeats this is already the advanced item.
			selectLook = GetItemName(itemIndex);

			tempTime = 0;
		}
		public override void InputPadUp()
		{
			if (categoryName == "Bu" || categoryName == "Sp" || categoryName == "Fc")
			{
				DebugPatiPaku();
			}
			base.InputPadUp();
		}
		protected virtual void DebugPatiPaku()
		{
			debugPatiPaku ^= true;
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetDebugFlag
				(lucyType, debugPatiPaku);
		}
        public override void InputPadLeft()
        {
            // Y starts auto mode. autoFlag is set after InputOk because InputOk clears it.
            InputOk();
			autoFlag = true;
		}
        private void Update()
        {
			if (autoFlag)
            {
				if (SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.IsFading)
				{
					return;
				}
				// The timer only counts while no fade is running, and InputOk resets it to 0. With
				// waitTime 2, the next look is requested about two seconds after each fade ends.
				if ((tempTime += Time.deltaTime) >= waitTime)
				{
					InputOk();
                    autoFlag = true;
				}
			}
        }

		private void ScreenShot()
        {
			StartCoroutine(CoScrennShot());
		}
		private System.Collections.IEnumerator CoScrennShot()
		{

			// 1フレーム待つ
			yield return null;

		}
	}
}
