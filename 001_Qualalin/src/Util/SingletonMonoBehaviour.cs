using UnityEngine;

/// <summary>
/// One instance per type: the first to wake becomes Instance, is kept across scene loads and runs
/// InitAwake; a later copy removes itself.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	public static T Instance { get { return instance; } }

	protected bool started;
	public bool Started { get { return started; } }

	private void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this as T;
		DontDestroyOnLoad(gameObject);
		InitAwake();
	}

	protected virtual void InitAwake() { }
}
