// Stand-in for the TextMeshPro Effect component (TMPro.TextMeshProEffect), written for this project's scripts.
using UnityEngine;

namespace TMPro
{
	// Animates the characters of its text when played; here there is nothing to draw, so playing changes nothing.
	public class TextMeshProEffect : MonoBehaviour
	{
		public void Play() { }
	}
}
