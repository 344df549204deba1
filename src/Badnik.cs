/*
 * Drives a flying enemy that sleeps until it sees the player within range, then pushes its
 * rigidbody toward the player every physics step and deals damage after staying close long enough.
 * When it wakes, it leaves an inactive copy of itself where it rested. CleanUpMessage turns that
 * copy on, drops the awake bot under gravity and destroys it fifteen seconds later. The player
 * transform and the Missions4 object are static, so they are looked up once and shared by every
 * bot.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Badnik : MonoBehaviour
{
	/// <summary>
	/// Found by the Player tag in the first Start that runs, then reused by all bots.
	/// </summary>
	public static Transform player;
	public AudioClip	awakeSound, strikeSound, dieSound, knockSound;
	
	// Private consts that can be changed
	private float 		defaultSpeed 	= 28;	// Speed of the enemy
	private int			awakeRange		= 25;	// Distance to player before it will fly:
	private int			attackRange 	= 5;	// Range of attack on the player
	private int			backoffDist 	= 2;	// The distance the bots will hold from the player
	
	// Private vars that will be changing as time goes by
	private bool		awake;
	/// <summary>
	/// Counted in physics steps: damage lands on the 76th step in range in a row, since Attack
	/// tests attackTime &gt; 75.
	/// </summary>
	private int			attackDelay		= 75;	// How long is the delay between each hit
	private int			attackTime;				// How long the bot is attacking the player (relative to attackDelay)
	private float		speed;
	private bool		isDead;
	
	// Death
	public	Badnik 		clone;

	public int		losMask;
	
	// Use this for initialization
	void Start () 
	{
		if(player == null)
			player = GameObject.FindWithTag("Player").transform;
		
		if(!missions)
			missions = (Missions4)FindObjectOfType(typeof(Missions4));
		
		// A zero mask would make every linecast miss, so it falls back to 1, the Default layer
		// only.
		if(losMask == 0)
			losMask = 1;
		speed = defaultSpeed;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Ignore collision with player
		if(collision.gameObject.tag == "Player")
			return;
		
		// Ignore collision against other enemies
		if(collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
			return;
		
		// Play sound only if hit is strong enough
		if(collision.relativeVelocity.magnitude > 2)
			AudioSource.PlayClipAtPoint(knockSound, transform.position);
		else
			print("Minor collision, no sound.");
	}
	
	void FixedUpdate ()
	{
		if(!missions.WorldIsActive())
			return;
		
		if(isDead)
			return;
		
		// Do nothing until the bot can see the player
		if(!awake && CanSeeTarget())
		{
			// Clone the bot and place it in the orginal spawn point
			clone = (Badnik)Instantiate(this, transform.position, transform.rotation);
			
			// Copy object properties
			clone.name = name;
			// The copy stays inactive until CleanUpMessage enables it, which gives the level a new
			// sleeping bot at this spot.
			clone.gameObject.active = false;			
			clone.transform.parent = transform.parent;
			
			awake = true;
			AudioSource.PlayClipAtPoint(awakeSound, transform.position);	
		}
		else if(!awake)
			return;
		
		Vector3 motion;
		
		if(CanSeeTarget())
		{
			// Fly toward the player
			motion = (player.transform.position + Vector3.up * 1) - transform.position;
			// Thrust stops within 2 units, so bots hover rather than ram; for example, 10 units
			// away gives a force of 28 along the unit direction.
			if(motion.magnitude > backoffDist)
				rigidbody.AddForce(motion.normalized * speed);
		
			if(CanAttack())
				Attack();
			else
				StopAttack();
		}
		else
		{
			// Fly to a point above the player
			StopAttack();
			
			motion = (player.transform.position + Vector3.up * 4) - transform.position;
			rigidbody.AddForce(motion.normalized * speed);
		}
	}
	
	/// <summary>
	/// Once awake, the range check is skipped, so a woken bot tracks at any distance. Sight needs
	/// the first hit on losMask to be the player, aiming at its origin, or 1.1 units higher when
	/// the first cast hits nothing.
	/// </summary>
	bool CanSeeTarget ()
	{
		// If we are close enough, fly
		if(awake || Vector3.Distance(transform.position, player.position) <= awakeRange)
		{
			// Try to see the player in different positions
			RaycastHit hit = new RaycastHit();
			bool seen = false;
			// Try to look at the sphere
			if(Physics.Linecast(transform.position, player.position, out hit, losMask))
				seen = hit.transform == player;
			// Otherwise try to look a little higher
			else
				seen = Physics.Linecast(transform.position, player.position + Vector3.up * 1.1f, out hit, losMask) && hit.transform == player;
			
			return seen;
		}
		else
			return false;
	}

	bool CanAttack (){
		if(Vector3.Distance(transform.position, player.position) <= attackRange)
			return true;
		else
			return false;
	}
	
	void Attack (){
		attackTime++;
		missions.UnderAttack();
		if(!audio.isPlaying)
			audio.Play ();
		if(attackTime > attackDelay)
		{
			missions.TakeDamage(1);
			AudioSource.PlayClipAtPoint(strikeSound, transform.position);
			// Resetting the counter here means each further hit needs another full delay.
			StopAttack();
		}
	}
	
	void StopAttack (){
		attackTime = 0;
		audio.Stop ();
	}
	
	// Destroy something when the level is over
	IEnumerator CleanUpMessage() 
	{
		// A sleeping bot has no clone yet, so it is left untouched.
		if(!awake)
			yield break;
		
		StopAttack();
		AudioSource.PlayClipAtPoint(dieSound, transform.position);
		isDead = true;
		
		clone.gameObject.active = true;	
		
		rigidbody.useGravity = true;
		rigidbody.drag = 0;
		rigidbody.angularDrag = 0.05f;
		
		yield return new WaitForSeconds (15);
		Destroy(gameObject);
	}
	
	private static Missions4 missions;
}
