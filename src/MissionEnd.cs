/*
 * Marks a mission's finish point: a player entering its trigger wins the linked mission, and the
 * mission shows or hides this marker through StartEvent and CleanUp.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class MissionEnd : UnityEngine.MonoBehaviour
{
    public MissionStart myMissionStart;
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return; 
        // myMissionStart must be set before any trigger fires; MissionStart assigns it right after
        // spawning this marker.
        myMissionStart.WinMission();
    }
    
    public virtual void CleanUp()
    {
        gameObject.active = false;
    }
    
    public virtual void StartEvent()
    {
        gameObject.active = true;
    }
    
    public virtual void Main()
    {
    }
}
