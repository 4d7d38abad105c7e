using UnityEngine;

/// <summary>
/// Instance is looked up on first use from the loaded scenes, since subclasses keep their own Awake.
/// </summary>
public class InstanceMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
	}
}
