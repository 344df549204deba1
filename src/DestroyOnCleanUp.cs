/*
 * Removes its whole game object whenever its CleanUp method is invoked.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnCleanUp : MonoBehaviour
{
	// Destroy something when the level is over
	void CleanUp() 
	{
		Destroy(gameObject);
	}
}
