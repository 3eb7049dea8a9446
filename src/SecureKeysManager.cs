/*
 * Hands keys to PlayerPrefsElite at Awake, then destroys itself outside the editor.
 */
using UnityEngine;

public class SecureKeysManager : MonoBehaviour
{
	public string[] keys;

	private void Awake()
	{
		PlayerPrefsElite.setKeys(keys);
		if (!Application.isEditor)
		{
			Object.Destroy(this);
		}
	}

	private void Update()
	{
	}
}
