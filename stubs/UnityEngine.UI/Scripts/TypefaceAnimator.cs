// Stand-in for the third-party TypefaceAnimator UI text effect (plain: Play/Stop run its progress over frames, nothing is drawn).
using UnityEngine;
using UnityEngine.EventSystems;

public class TypefaceAnimator : UIBehaviour
{
    [SerializeField] float duration = 1f;
    [SerializeField] float delay;
    [SerializeField] bool loop;
    float time;
    public bool isPlaying { get; private set; }
    public float progress { get; private set; }

    public void Play() { time = 0f; progress = 0f; isPlaying = true; }
    public void Stop() { isPlaying = false; progress = 0f; }

    void Update()
    {
        if (!isPlaying) return;
        time += Time.deltaTime;
        progress = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : 1f;
        if (progress < 1f) return;
        if (loop) time = delay; else isPlaying = false;
    }
}
