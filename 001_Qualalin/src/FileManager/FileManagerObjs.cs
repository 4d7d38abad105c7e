/*
 * Turns the referenced GameObject on whenever this component is enabled and off whenever it is
 * disabled.
 */
using UnityEngine;

namespace Qualalin.FileManager
{
	public class FileManagerObjs : MonoBehaviour
	{
		[SerializeField]
		private GameObject touchRejecterImgObj;

		private void OnEnable()
		{
			touchRejecterImgObj.SetActive(true);
		}

		private void OnDisable()
		{
			touchRejecterImgObj.SetActive(false);
		}
	}
}
