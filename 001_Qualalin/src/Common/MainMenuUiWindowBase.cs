/*
 * Keeps two completion flags for a menu window. Both flags reset to false each time the component
 * is enabled, and each is set by its own Complete method. When no Animator is assigned,
 * SetAnimator sets both at once, so such a window reads as finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Qualalin.Common
{
    public class MainMenuUiWindowBase : MonoBehaviour {

        [SerializeField]
        protected bool finFlag;

        [SerializeField]
        protected bool fotFlag;

        [SerializeField]
        protected Animator animator;

        public bool FinFlag { get { return finFlag; } }
        public bool FotFlag { get { return fotFlag; } }

        protected virtual void OnEnable()
        {
            Init();
        }

        public virtual void Init()
        {
            finFlag = false;
            fotFlag = false;
        }

        public virtual void FinComplete()
        {
            finFlag = true;
        }

        public virtual void FotComplete()
        {
            fotFlag = true;
        }

        /// <summary>
        /// With an Animator present, only its enabled state changes and both flags are left as they
        /// are.
        /// </summary>
        public virtual void SetAnimator(bool bEnabled)
        {
            if (animator != null)
            {
                animator.enabled = bEnabled;
            }
            else
            {
                FinComplete();
                FotComplete();
            }
        }
    }
}
