/*
 * Spins a platform about its local x axis, after a startup delay, only while a mission is running.
 * It snaps back to its starting rotation when no mission is running. The Missions4 reference is
 * static and is found by the first instance to start.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SpinningPlatform : UnityEngine.MonoBehaviour
{
    public float startDelay;
    public float rotSpeed;
    private static Missions4 missions;
    private bool isAwake;
    private bool isWaking;
    private Quaternion defaultRotation;
    private float wakingTimer;
    
    public SpinningPlatform()
    {
        startDelay = 1;
        rotSpeed = 15;
    }
    
    public virtual void Start()
    {
        if (missions == null)
            missions = ((Missions4)(FindObjectOfType(typeof(Missions4))));
        defaultRotation = transform.rotation;
    }
    
    public virtual void Update()
    {
        // The first active frame only sets isWaking, so the delay starts counting on the next
        // frame; with the default delay of 1, spinning begins once wakingTimer passes 1 second.
        if (missions.WorldIsActive())
        {
            if(isAwake)
                transform.Rotate(Vector3.right * Time.deltaTime * rotSpeed);
            else if(isWaking)
            {
                wakingTimer += Time.deltaTime;
                if (wakingTimer > startDelay)
                {
                    isAwake = true;
                    isWaking = false;
                }
            }
            else
            {
                isWaking = true;
            }
        }
        else if(isAwake || isWaking)
        {
            isAwake = false;
            isWaking = false;
            wakingTimer = 0;
            transform.rotation = defaultRotation;
        }
    }
    
    public virtual void Main()
    {
    }
}
