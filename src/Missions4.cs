/*
 * Keeps the global mission state: which mission is running, the player's health during it, a short
 * danger window and the list of missions already won. MissionStart asks StartMission to switch
 * missions and reports wins through WinMission. Damage and danger arrive through TakeDamage and
 * UnderAttack. Each new win raises the ring's power level and broadcasts the win count as Leveled
 * to this object's children.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Missions4 : UnityEngine.MonoBehaviour
{
    private MissionStart currentMission;
    private int health;
    private int inDanger;
    private Array wonMissions;
    private float healingTime;
    private float timeToHeal;
    private int maxHealth;
    public MissionEnd missionEndPrefab;
    public AudioClip beginMissionSound;
    public AudioClip winMissionSound;
    public AudioClip winMissionSound2;
    public AudioClip loseMissionSound;
    private LevitationRing ring;
    
    public Missions4()
    {
        timeToHeal = 2f;
        maxHealth = 5;
    }
    
    public virtual void Start()
    {
        wonMissions = new Array();
        ring = ((LevitationRing)(FindObjectOfType(typeof(LevitationRing))));
        ring.SetPowerLevel(0);
        audio.Stop();
    }
    
    public virtual void Update()
    {
        // Heals one point for every 2 seconds of calm while a mission runs; e.g. accumulated time
        // of 2.1 adds a point and carries 0.1 over. Danger, full health or no running mission
        // resets the timer.
        if (currentMission != null && health < maxHealth && inDanger == 0)
        {
            healingTime += Time.deltaTime;
            if (healingTime > timeToHeal)
            {
                checked { ++health; }
                healingTime -= timeToHeal;
            }
        }
        else
            healingTime = 0;
    }
    
    public virtual bool IsInDanger()
    {
        return inDanger > 0;
    }
    
    public virtual int GetHealth()
    {
        return health;
    }
    
    public virtual void TakeDamage(int damage)
    {
        health = checked(health - damage);
        // Ending the mission here stops the music and also sets health to zero.
        if (health <= 0)
        { 
            EndCurrentMission(true);
            LoseEffects();
        }
    }
    
    public virtual void LoseEffects()
    {
        AudioSource.PlayClipAtPoint(loseMissionSound, transform.position);
    }
    
    public virtual void UnderAttack()
    {
        // FixedUpdate counts this down, so danger lapses two physics steps after the last call and
        // callers must keep reporting while an attack goes on.
        inDanger = 2;
    }
    
    public virtual void FixedUpdate()
    {
        if (inDanger > 0)
        {
            checked { --inDanger; }
        }
    }
    
    private void EndCurrentMission(bool stopMusic)
    {
        if (currentMission == null)
            return;
        currentMission.EndMission();
        currentMission = null;
        if(stopMusic)
            audio.Stop();
        // Health is zeroed whenever a mission ends, and StartMission refills it.
        health = 0;
    }
    
    public virtual bool StartMission(MissionStart m)
    {
        bool returnvalue;
        if (m == currentMission)
        {
            returnvalue = false;
        }
        else
        {
            // stopMusic is false here, so the music keeps playing when the player switches
            // straight to another mission.
            EndCurrentMission(false);
            currentMission = m;
            print("Starting new mission");
            if(!audio.isPlaying)
                audio.Play();
            health = maxHealth;
            returnvalue = true;
        }
        return returnvalue;
    }
    
    public virtual void WinMission(MissionStart mission)
    {
        bool isAlreadyWon = false;
        // Compared by reference, so a mission that is won again is counted only once.
        foreach (MissionStart m in wonMissions)
            if (m == mission)
                isAlreadyWon = true;
        if (isAlreadyWon)
            print("you have already won this mission.");
        else
        {
            wonMissions.Push(mission);
            print("mission completed!");
            UpdateWorldAfterWin();
        }
        // Runs on every win, whether repeated or new.
        EndCurrentMission(true);
    }
   
    public virtual void UpdateWorldAfterWin()
    {
        ring.SetPowerLevel(wonMissions.length);
        BroadcastMessage("Leveled", wonMissions.length, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual bool WorldIsActive()
    {
        return currentMission != null;
    }
    
    public virtual void Main()
    {
    }
}
