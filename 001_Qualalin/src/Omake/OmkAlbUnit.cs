using UnityEngine;


namespace Qualalin.Omake
{
//>>>>>>>>>>>>>>>>
// Renka
//>>>>>>>>>>>>>>>>

	public class OmkAlbUnit : MonoBehaviour
	{
	}
}
