/*
 * Hides a platform at an offset from its placed position until the world reaches a given level,
 * then glides it back into place. Start shifts the object by the move vector. When Leveled
 * receives a value equal to myLevel, FixedUpdate undoes that shift in equal steps over 120 physics
 * frames while the particle emitter runs, then stops the emitter.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class MissionPlatform : UnityEngine.MonoBehaviour
{
    private float startDelay;
    private int moveFrames;
    public int myLevel;
    public float moveX;
    public float moveY;
    public float moveZ;
    private int framesMovedSoFar;
    private bool isAwake;
    public ParticleEmitter emitter;
    
    public MissionPlatform()
    {
        startDelay = 1;
        moveFrames = 120;
    }
    
    public virtual void Start()
    {
        float x = transform.position.x + moveX;
        Vector3 pos = transform.position;
        pos.x = x;
        transform.position = pos;
        float y = transform.position.y + moveY;
        pos = transform.position;
        pos.y = y;
        transform.position = pos;
        float z = transform.position.z + moveZ;
        pos = transform.position;
        pos.z = z;
        transform.position = pos;
    }
    
    public virtual void FixedUpdate()
    {
        if (isAwake)
        {
            // framesMovedSoFar is never reset, so the glide can happen only once.
            if (framesMovedSoFar < moveFrames)
            {
                framesMovedSoFar = checked(framesMovedSoFar + 1);
                // Each step removes 1/120 of the offset, so after 120 steps the platform is back
                // at its placed position; e.g. a moveY of -12 starts it 12 units low and raises it
                // 0.1 per step.
                float x = transform.position.x - moveX / moveFrames;
                Vector3 pos = transform.position;
                pos.x = x;
                transform.position = pos;
                float y = transform.position.y - moveY / moveFrames;
                pos = transform.position;
                pos.y = y;
                transform.position = pos;
                float z = transform.position.z - moveZ / moveFrames;
                pos = transform.position;
                pos.z = z;
                transform.position = pos;
            }
            else
            {
                isAwake = false;
                emitter.emit = false;
            }
        }
    }
    
    /// <summary>
    /// Receives the count of won missions that Missions4 broadcasts; the boxed value is compared
    /// with myLevel through the runtime's equality helper.
    /// </summary>
    public virtual void Leveled(object num)
    {
        if (RuntimeServices.EqualityOperator(num, myLevel))
        {
            isAwake = true;
            emitter.emit = true;
        }
    }
    
    public virtual void Main()
    {
    }
}
