/*
 * Adds arrow animations to the base manager's tag switching: each tag click runs the base handling
 * first and then plays the arrow on that side, so both arrow fields must be assigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Qualalin.Option.OptionMgrBase;

namespace Qualalin.Option 
{
    public class OptionMgr : OptionMgrBase
    {

        [SerializeField, Header("Renka")] private ArrowAnim leftArrowAnim;
        [SerializeField] private ArrowAnim rightArrowAnim;


        #region オーバーライド

        //ステートを変えるとき
        public override void OnClickTagLeft()
        {
            base.OnClickTagLeft();
            leftArrowAnim.Play();
        }
        //ステートを変えるとき
        public override void OnClickTagRight()
        {
            base.OnClickTagRight();
            rightArrowAnim.Play();
        }

		#endregion
	}
}
