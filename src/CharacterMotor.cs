/*
 * Moves the player's CharacterController each frame from the input that FPSInputController hands
 * it: walking along inputMoveDirection, falling under gravity and jumping from the ground. While
 * ignoreGravity is above 0 there is no gravity; it counts down by one each frame, so LevitationZone
 * keeps it up by setting it on every physics step the player spends in the zone.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection;
	public bool inputJump;
	public int ignoreGravity;
	
	// Private consts that can be changed
	private float		walkSpeed		= 6;	// Units per second at full input
	private float		gravity			= 20;	// Downward acceleration
	private float		jumpSpeed		= 8;	// Upward speed at the start of a jump
	
	private CharacterController controller;
	private Vector3		velocity;
	
	void Awake()
	{
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}
	
	void Update()
	{
		if(ignoreGravity > 0)
			ignoreGravity--;
		else
			velocity.y -= gravity * Time.deltaTime;
		
		if(controller.isGrounded)
		{
			// The fall stops on the ground, and a jump can only start from there
			if(velocity.y < 0)
				velocity.y = 0;
			if(inputJump)
				velocity.y = jumpSpeed;
		}
		
		velocity.x = inputMoveDirection.x * walkSpeed;
		velocity.z = inputMoveDirection.z * walkSpeed;
		controller.Move(velocity * Time.deltaTime);
	}
}
