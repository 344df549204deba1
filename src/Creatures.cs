/*
 * An empty component: its per-frame Update does nothing, so attaching it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class  Creatures : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
	}
}
