/*
 * A component whose OnClick handler is empty, so clicking its object does nothing.
 */
using UnityEngine;

public class EditSignatureClick : MonoBehaviour
{
	private void OnClick()
	{
	}
}
