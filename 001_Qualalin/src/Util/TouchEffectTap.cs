/*
 * Plays its particle system on enable and deactivates the object once the system stops, ready for
 * reuse.
 */
using UnityEngine;

namespace Qualalin.Util
{
    public class TouchEffectTap : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem particle;

        void OnEnable()
        {
            particle.Play(true);
        }

        void OnParticleSystemStopped()
        {
            gameObject.SetActive(false);
        }
    }
}
