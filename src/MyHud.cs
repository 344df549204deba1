/*
 * Draws one heart per health point from Missions4 on each GUI pass. When the player is in danger,
 * the last heart is swapped for a warning texture. Once StartFade is called, it also overlays a
 * full-screen texture whose alpha climbs from 0 to 1. Start lays out five heart slots once from
 * the screen size.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MyHud : MonoBehaviour {
	
	public Texture2D healthTexture;
	public Texture2D healthRiskTexture;
	private Array positions;
	private int offset;
	
	public static Missions4 missions;
	
	private bool fading;
	private float fadeAmount;
	private float fadeDuration;
	
	public Texture2D fadeTexture;
	private Rect fadePosition;
	
	// Use this for initialization
	void Start () 
	{
		if(!missions)
		{
			print("1 time GUI: Finding Missions object");
			missions = (Missions4)FindObjectOfType(typeof(Missions4));
		}

		// Fade position
		fadePosition = new Rect(0, 0, Screen.width, Screen.height);
		
		// Health
		positions = new Array();

		// This is integer maths: a 600-high screen and a 32-high heart give y = (600-32)/4*3 =
		// 426, three quarters of the way down.
		Rect position = new Rect(
			(Screen.width - healthTexture.width) / 2,
			(Screen.height - healthTexture.height) / 4 * 3,
			healthTexture.width,
			healthTexture.height
		);

		// Calculate offset
		offset = healthTexture.width * 2;
		
		// First three hearts
		positions[0] = position;
		// Index 0 is the centre, and later indices alternate right then left, so a 32-wide heart
		// gives x, x+64, x-64, x+128, x-128, filling outward.
		positions[1] = new Rect(position.xMin + offset, position.yMin, position.width, position.height);
		positions[2] = new Rect(position.xMin - offset, position.yMin, position.width, position.height);
		
		// Heart 4 & 5, for possible upgrades
		positions[3] = new Rect(position.xMin + (offset * 2), position.yMin, position.width, position.height);
		positions[4] = new Rect(position.xMin - (offset * 2), position.yMin, position.width, position.height);
	}
	
	public void StartFade(float newDuration)
	{
		fading = true;
		fadeDuration = newDuration;
	}
	
	void Update()
	{
		if(fading)
		{
			// With a duration of 2, alpha rises by one half each second and is clamped at 1.
			fadeAmount += Time.deltaTime / fadeDuration;
			
			if(fadeAmount > 1)
				fadeAmount = 1;
		}
	}
	
	void OnGUI()
	{
		// Fade Image
		if(fading)
		{
			GUI.color = new Color(1,1,1,fadeAmount);
			GUI.DrawTexture(fadePosition, fadeTexture);
			
			// Reset the color just in case
			GUI.color = Color.white;
		}

		int hp = missions.GetHealth ();
		for(int i = 0; i < hp; i ++)
		{
			if(missions.IsInDanger() && i == hp-1)
				GUI.DrawTexture((Rect)positions[i], healthRiskTexture);
			else
				GUI.DrawTexture((Rect)positions[i], healthTexture);
		}
	}
	
}
