/*
 * Fires pooled projectiles at a fixed rate shared by all callers. A static countdown releases a
 * shot each time it drops below zero. A ring of 20 rigidbodies is reused, and each slot is cloned
 * from the given prefab only the first time it is reached.
 */
using UnityEngine;
using com.cytanor.InputManager;

public class ShootManager
{
	private static float shotRate = 0.09f;
	
	private static float shotTime = 0;
	private static Rigidbody[] shots = null;
	private static int currentShoot;
	
	public static void Shoot (Rigidbody shootRigidbody, Transform fromPosition)
	{
		
		shotTime -= Time.deltaTime;
		
		if (shotTime < 0)
		{
			
			// Adding the rate, instead of resetting the countdown, keeps the average spacing
			// between shots at 0.09 s even when frames are long.
			shotTime += shotRate;
			
			//
			// CREATE SHOOT OBJECTS (OPTIMIZATION)
			//
			if (shots == null)
			{
				shots = new Rigidbody[20];
				for (int i=0;i<shots.Length;i++)
					shots[i] = null;
			}
			if (currentShoot>=shots.Length)
				currentShoot = 0;
			if (shots[currentShoot] == null)
			{
				shots[currentShoot] = Rigidbody.Instantiate(shootRigidbody) as Rigidbody;
				shots[currentShoot].gameObject.SetActive(true); 
			}
			
			//
			// MOVE THE SHOT OBJECT AND APPLY SPEED
			//
			shots[currentShoot].transform.position = fromPosition.position+0.5f*fromPosition.forward-0.5f*fromPosition.up;
			shots[currentShoot].velocity = (fromPosition.forward + fromPosition.up*0.1f)*50;
			currentShoot++;
		}
	}
}
