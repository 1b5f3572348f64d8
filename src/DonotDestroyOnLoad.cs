/*
 * Keeps the first instance alive across scene loads, while any later copy destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class DonotDestroyOnLoad : MonoBehaviour
{
	public static DonotDestroyOnLoad instance;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}
