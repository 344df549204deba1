/*
 * Marks a point MissionStart can claim for a path; forceEnd makes it the path's last node.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PathNode : UnityEngine.MonoBehaviour
{
    public bool forceEnd;
    
    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
