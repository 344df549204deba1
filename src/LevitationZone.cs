/*
 * Lifts whatever stays inside its trigger, but only after PowerUp has been called, and the zone
 * then stays powered. A body with a rigidbody gets an upward force on each stay call. The player
 * is nudged up through its character controller and has gravity suspended on its motor.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class LevitationZone : UnityEngine.MonoBehaviour
{
    private bool poweredUp;
    
    public virtual void PowerUp()
    {
        poweredUp = true;
    }
    
    public virtual void OnTriggerStay(Collider other)
    {
        if (poweredUp)
        {
            if (other.attachedRigidbody != null)
                other.attachedRigidbody.AddForce(Vector3.up * 10);
            else
            {
                if (other.tag == "Player")
                {
                    CharacterController controller = ((CharacterController)(other.GetComponent(typeof(CharacterController))));
                    controller.Move(Vector3.up * 0.1f);
                    CharacterMotor motor = ((CharacterMotor)(other.GetComponent(typeof(CharacterMotor))));
                    // Set again on every stay call, so the suspension keeps being renewed while
                    // the player remains in the zone.
                    motor.ignoreGravity = 2;
                }
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
