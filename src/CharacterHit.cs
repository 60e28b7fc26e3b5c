/*
 * Turns this character into a ragdoll when it is struck by an attacking weapon. Its controller,
 * NPC interaction, navigation and Character are disabled, the ragdoll helper is set, and the
 * GameState singleton vibrates and adds a kill.
 */
using UnityEngine;
using UnityEngine.AI;
public class CharacterHit : MonoBehaviour {

	RagdollHelper helper;
	CharacterController CharacterController;
	
	NPCInteraction NPCInteraction;
	NPCnav CharacterIA;
	Character character;
	// Use this for initialization
	void Start () 
    {
		helper = GetComponent<RagdollHelper>();
		CharacterController = GetComponent<CharacterController>();
		
		NPCInteraction = GetComponentInChildren<NPCInteraction>();
		CharacterIA = GetComponent<NPCnav> ();
		character = GetComponent<Character> ();
        
		
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// The tag is checked first, so Weapon is only looked up on colliders tagged "WeaponHand".
		// Each qualifying entry runs these steps again, including SumKills.
		if (other.gameObject.tag == "WeaponHand" && other.GetComponent<Weapon>().isAttacking) {
			CharacterController.enabled = false;
			NPCInteraction.isLive = false;
			NPCInteraction.enabled = false;
			CharacterIA.enabled = false;
			character.enabled = false;
			helper.ragdolled = true;
			GameState.Instance.Vibrate ();
			GameState.Instance.SumKills ();
		}
	}
	
	
}
