/*
 * Each frame it reads the movement axes and the jump button, reshapes the stick vector and hands
 * both to the CharacterMotor fetched in Awake, which does the actual moving.
 */
using UnityEngine;
[System.Serializable]
[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
	private CharacterMotor motor;
	
	void Awake()
	{
		motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
	}
	
	void Update() 
	{
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (directionVector != Vector3.zero) 
		{
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			// For example, input (0.5,0,0) has length 0.5, which becomes 0.25 after clamping and
			// squaring, giving (0.25,0,0). A full diagonal (1,0,1) of length 1.41 is clamped to 1
			// and stays a unit vector.
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		 
     
        // Apply the direction to the CharacterMotor 
     	motor.inputMoveDirection = transform.rotation * directionVector; 
		// GetButton is true on every frame the button is held, not only the first.
		motor.inputJump = Input.GetButton("Jump");
	}
}
