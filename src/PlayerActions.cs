/*
 * Lets the player pick up, use and drop one held item. The trigger callbacks track a nearby item,
 * door and NPC. E or "Attack" toggles a held lamp's light, or punches with any other item during a
 * 1 s window. F or "Talk" drops the held item, or picks up the remembered nearby item and sets its
 * physics and animator state by WeaponType. The Weapon field holds the candidate item while
 * empty-handed and the carried item once picked up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerActions : MonoBehaviour
{
    public GameObject soundPrefab;
    public Animator animator;
    public GameObject hand;
    public GameObject Weapon;
    public bool isNearWeapon;
    public bool hasWeapon;
    public bool isAttacking;
    public bool isLamp;
    public bool isUmbrella;
    public bool isDoorNear;
    public bool isNPCNear;
    bool isLightOn;
    /// <summary>
    /// The lamp's light child, found at pickup and cleared on drop.
    /// </summary>
    GameObject templamp;
    public AudioClip audiolantern;
    public AudioClip audiopickup;
    void Start()
    {

    }

   

    void Update()
    {
        // E counts on press and the cross-platform "Attack" button on release.
        if (Input.GetKeyDown(KeyCode.E) || CrossPlatformInputManager.GetButtonUp("Attack"))
        {
            if (hasWeapon) {
                if (isLamp)
                {
                    if (!isLightOn)
                    {
                        isLightOn = true;

                        GameState.Instance.CreateSoundRange(audiolantern, this.transform.position, 0.8f, 0.6f, 0.8f);
                        // Both the light object and its Light component are switched, so the lamp
                        // is fully on or fully off.
                        templamp.SetActive(isLightOn);
                        Weapon.GetComponentInChildren<Light>().enabled = isLightOn;
                    }
                    else
                    {
                        GameState.Instance.CreateSoundRange(audiolantern, this.transform.position, 0.8f, 1.2f, 1.4f);
                        isLightOn = false;
                        templamp.SetActive(isLightOn);
                        Weapon.GetComponentInChildren<Light>().enabled = isLightOn;
                    }

                }
                else
                {
                    // isAttacking blocks a new punch until Attacking clears it 1 s later. It also
                    // blocks dropping the item.
                    if (!isAttacking)
                    {
                        if (isUmbrella)
                        {
                            // Drops the umbrella pose so the punch animation plays. Attacking
                            // restores it.
                            animator.SetBool("Umbrella", false);
                        }
                        animator.SetTrigger("Punch");
                        isAttacking = true;
                        // Sets the item's own isAttacking flag for the length of the punch.
                        Weapon.GetComponent<Weapon>().isAttacking = true;

                        StartCoroutine(Attacking());
                    }
                }
            }

        }
        //saber si toca f y el jugador está ya dentro del area
        if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonUp("Talk"))
        {
            if (hasWeapon)
            {
                //Si se toca F y es de tipo arma, significa que la va a botar
                if (!isAttacking)
                {
                    // F is also the talk and door key, so the item is kept while an NPC or door is
                    // near.
                    if (!isNPCNear)
                    {
                        if (!isDoorNear)
                        {

                            // Makes the collider solid and the body dynamic, then detaches the
                            // item so it falls under physics.
                            Weapon.GetComponent<CapsuleCollider>().isTrigger = false;
                            Weapon.GetComponent<Rigidbody>().isKinematic = false;
                            Weapon.transform.parent = null;
                            hasWeapon = false;
                            // Because Weapon still refers to the dropped item, OnTriggerStay sets
                            // this flag back to true while the player still overlaps it, so it can
                            // be picked up again.
                            isNearWeapon = false;
                            if (Weapon.GetComponent<Weapon>().weaponType == global::Weapon.WeaponType.Cosmetic)
                            {
                                // Makes the cosmetic item's child box collider solid again,
                                // undoing the trigger setting from pickup.
                                Weapon.GetComponentInChildren<BoxCollider>().isTrigger = false;
                            }
                            if (isLamp)
                            {
                                animator.SetBool("Lamp", false);
                                templamp = null;
                                isLamp = false;
                            }
                            if (isUmbrella)
                            {
                                isUmbrella = false;
                                animator.SetBool("Umbrella", false);
                            }

                        }
                    }
                }

            }
            //Si se toca F y el arma está en el piso, significa que la va a coger
            else if (isNearWeapon && !hasWeapon)
            {
                // Stick, knife, lamp and cosmetic items all become a trigger with a kinematic body
                // so they follow the hand without physics. Any other type keeps its physics and is
                // only parented.
                if (Weapon.GetComponent<Weapon>().weaponType == global::Weapon.WeaponType.stick)
                {
                    Weapon.GetComponent<CapsuleCollider>().isTrigger = true;
                    Weapon.GetComponent<Rigidbody>().isKinematic = true;
                }
                if (Weapon.GetComponent<Weapon>().weaponType == global::Weapon.WeaponType.knife)
                {
                    Weapon.GetComponent<CapsuleCollider>().isTrigger = true;
                    Weapon.GetComponent<Rigidbody>().isKinematic = true;
                }
                if (Weapon.GetComponent<Weapon>().weaponType == global::Weapon.WeaponType.Lamp)
                {
                    isLamp = true;
                    animator.SetBool("Lamp", true);
                    // Lamp items need a child at "LinternaGlass/Light".
                    templamp = Weapon.transform.Find("LinternaGlass/Light").gameObject;
                    // Starts from the light's current active state, so the first E press toggles
                    // it correctly.
                    isLightOn = templamp.activeSelf;
                    Weapon.GetComponent<CapsuleCollider>().isTrigger = true;
                    Weapon.GetComponent<Rigidbody>().isKinematic = true;
                }
                if (Weapon.GetComponent<Weapon>().weaponType == global::Weapon.WeaponType.Cosmetic)
                {
                    Weapon.GetComponent<CapsuleCollider>().isTrigger = true;
                    Weapon.GetComponent<Rigidbody>().isKinematic = true;
                    Weapon.GetComponentInChildren<BoxCollider>().isTrigger = true;
                    animator.SetBool("Umbrella", true);
                    isUmbrella = true;

                }
                // Restarts the "Grounded" animator state.
                animator.Play("Grounded");
                Weapon.transform.parent = hand.transform;
                // Places the item in the hand's local space at the hand's own local offset plus 2
                // units on x. Its rotation is the hand's rotation combined with the item's
                // weaponRotation.
                Weapon.transform.localPosition = hand.transform.localPosition + new Vector3(2f, 0,0);
                Weapon.transform.rotation = hand.transform.rotation * Weapon.GetComponent<Weapon>().weaponRotation;
                hasWeapon = true;
                isNearWeapon = false;
                GameState.Instance.CreateSound(audiopickup, this.transform.position, 90, 110, 1, 20);
            }
        }
    }

    /// <summary>
    /// Ends the punch after 1 s: clears both attack flags and returns the umbrella pose if one is
    /// held.
    /// </summary>
    IEnumerator Attacking()
    {
        yield return new WaitForSeconds(1f);
        isAttacking = false;
        Weapon.GetComponent<Weapon>().isAttacking = false;
        if (isUmbrella)
        {
            animator.SetBool("Umbrella", true);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            if (!hasWeapon)
            {
                // The tagged collider sits on a child of the item, so its parent is stored. This
                // happens only while empty-handed, so a carried item is never replaced.
                Weapon = other.transform.parent.gameObject;

                isNearWeapon = true;
            }
        }
        if (other.gameObject.tag == "Door")
        {
            isDoorNear = true;
        }
        if (other.gameObject.tag == "NPC")
        {
            isNPCNear = true;
        }
    }
    /// <summary>
    /// Keeps the flags true, and the item remembered while empty-handed, while overlapping, even after
    /// leaving another trigger with the same tag has cleared them.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Weapon")
        {
            if (!hasWeapon)
            {
                Weapon = other.transform.parent.gameObject;
            }
            isNearWeapon = true;
        }
        if (other.gameObject.tag == "Door")
        {
            isDoorNear = true;
        }
        if (other.gameObject.tag == "NPC")
        {
            isNPCNear = true;
        }

    }
    /// <summary>
    /// Leaving clears each flag. The item is forgotten only if it is not being carried.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {

        if (other.gameObject.tag == "Weapon")
        {
            isNearWeapon = false;
            if (!hasWeapon)
            {
                Weapon = null;
            }
        }
        if (other.gameObject.tag == "Door")
        {
            isDoorNear = false;
        }
        if (other.gameObject.tag == "NPC")
        {
            isNPCNear = false;
        }
    }
}
