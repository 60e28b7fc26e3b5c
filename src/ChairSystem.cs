/*
 * Lets a player sit on a chair and get up again, using the F key or a release of the "Talk"
 * button. When the ChairCollider on colliders reports the player near, the first press saves the
 * player's position, turns off its movement components, turns it to the seat rotation taken at
 * Start and fires "Sitdown". Update then eases it toward placesSIT each frame. The next press puts
 * it back at the saved position, fires "Getup" and turns movement back on. The script turns itself
 * off while its renderer is off screen, so input is ignored then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
public class ChairSystem : MonoBehaviour 
{
	public GameObject Player;
	public GameObject colliders;
	public GameObject placesSIT;
	ChairCollider chair;
	public Quaternion originalRot;
	public Vector3 originalPos;
	
	Vector3 newPos;

	public bool isSit = false;
	public bool sitanim = false;
	public bool isgetup = false;
	public bool isOccupied = false;
	
	// Use this for initialization
	void Start()
	{
		chair = colliders.GetComponent<ChairCollider>();
        // Taken once here, so the player is always turned to the seat's rotation at Start, even if
        // placesSIT rotates later.
        originalRot = placesSIT.transform.rotation;
		
	}
	
	void OnBecameInvisible()
	{  
   		enabled = false;
	}

	void OnBecameVisible()
	{
  		enabled = true;
	}
	
	

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.F) || CrossPlatformInputManager.GetButtonUp("Talk")) 
		{

			if (chair.isNearChair) 
			{
				if (!isSit) 
				{
					if (!isOccupied) 
					{
						
	
						// The player is taken from the collider at sit time, and get-up acts on
						// this same object.
						Player = chair.playerEnter;
						
						// Saved so that getting up returns the player to where it stood, not to
						// the seat.
						originalPos =   Player.transform.position;
						
						Player.GetComponent<CharacterController> ().enabled = false;
						Player.GetComponent<CharacterControllerUser> ().enabled = false;
						// MoveVector is cleared before Character is disabled, so no leftover
						// motion remains when it is turned back on.
						Player.GetComponent<Character>().MoveVector= Vector3.zero;
						Player.GetComponent<Character> ().enabled =false;
						
						
						newPos = placesSIT.transform.position;
						sitanim=true;
						
						
						
						Player.transform.rotation = originalRot;
						
						Player.GetComponent<Animator> ().SetTrigger ("Sitdown");
						
						
						isSit = true;
						isOccupied = true;
						
						

					}
				}
				else
				{
                    sitanim =false;
					isSit = false;
					Player.transform.position =  originalPos;
					Player.GetComponent<Animator> ().SetTrigger ("Getup");
					
					Player.GetComponent<Character> ().enabled =true;
					Player.GetComponent<CharacterController> ().enabled = true;
					Player.GetComponent<CharacterControllerUser> ().enabled = true;
					Player.GetComponent<Character>().MoveVector= Vector3.zero;
					
					isOccupied = false;
				}
			}

		}
		
		if (sitanim) 
		{
			// The Lerp factor of deltaTime times 5 covers about 8% of the remaining distance per
			// frame at 60 fps (1/60 × 5 ≈ 0.083). The player glides toward the seat instead of
			// snapping, and keeps being pulled there until get-up clears sitanim.
			Player.transform.position = Vector3.Lerp(Player.transform.position, newPos, Time.deltaTime * 5.0F);
		
		}

	}
	
	/// <summary>
	/// Waits half a second, then turns movement back on in the same order as get-up in Update, and
	/// clears isgetup.
	/// </summary>
	private IEnumerator StarGetUp() 
	{
		yield return new WaitForSeconds (0.5f);
		Player.GetComponent<Character> ().enabled =true;
		Player.GetComponent<CharacterController> ().enabled = true;
		Player.GetComponent<CharacterControllerUser> ().enabled = true;
		Player.GetComponent<Character>().MoveVector= Vector3.zero;
		isgetup = false;
	}

}
