/*
 * Runs a townsperson NPC. At startup it swaps in hair and hat prefabs from a shared cosmetics
 * collection. Each frame it turns the public value vector into a smoothed walking speed, an
 * animator parameter and a CharacterController move. While a Player-tagged collider is inside its
 * trigger, it faces that player and opens a talk panel on F or the Talk button. Trigger callbacks
 * pause or resume NPCnav, swap its target and ragdoll the NPC on a close weapon hit. The talk
 * panel is shared through GameState: GetPanelText adds this NPC's button listeners, and each way
 * of ending a talk calls CleanConversation to remove them again.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

/// <summary>
/// A basic NPC Controller, that can walk on a flat terrain. 
/// </summary>
public class NPCcontroller : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start. It is moved every frame while walking, disabled by a ragdolling weapon hit
    /// and re-enabled by ReviveNPC.
    /// </summary>
    CharacterController controller;
    Animator Animator;

    /// <summary>
    /// Zero keeps PrimaryHair. Any other value N picks element N-1 of the hair list for the NPC's
    /// gender, so 1 selects the first prefab.
    /// </summary>
    public int CosmeticID;
    /// <summary>
    /// Zero means no hat. Otherwise the value is used directly as the HatsNPC index, with no -1
    /// offset, and only Girl NPCs receive a hat.
    /// </summary>
    public int CosmeticIDHat;
    public GameObject PrimaryHair;

    [Tooltip("NPC Gender")]
    public NPCGenere nPCGenere;
    /// <summary>
    /// Chooses the hair list, whether a hat is applied, and the girl or boy prefix of conversation
    /// keys.
    /// </summary>
    public enum NPCGenere
    {
        Girl,
        Boy
    }

    [Tooltip("NPC Mode")]
    public NPCmode mode;
    /// <summary>
    /// For AI NPCs, trigger enter and exit pause and resume navigation and swap its target. For
    /// Stand NPCs those steps are skipped, and FollowMe saves no return target for them.
    /// </summary>
    public enum NPCmode
    {
        AI,
        Stand
    }

    public GameObject CamaraPosition;

    [Header("--NPC Data--")]
    public string nameString = string.Empty;
    /// <summary>
    /// Concatenated into conversation keys. A girl with id "3" and a random draw of 1 reads key
    /// "NPC_gcon31".
    /// </summary>
    public string idNPC = "0";
    /// <summary>
    /// Set by FollowMe. While true, entering the trigger stops walking and leaving restarts it, and
    /// CurrentPlaces is neither saved nor restored.
    /// </summary>
    private bool isFollowPlayer;
    /// <summary>
    /// True while this NPC's talk panel is open. Most button handlers check it, so a click is
    /// ignored unless this NPC is the one talking.
    /// </summary>
    public bool isConversation;

    public bool hasEvent;
    /// <summary>
    /// Used in event keys as "npc_event" + EventID + a stage digit 0, 1 or 2.
    /// </summary>
    public int EventID;
    /// <summary>
    /// Must carry a GameEvent component, read by EventConversation. StartEvent activates it.
    /// </summary>
    public GameObject EventGame;

    /// <summary>
    /// Gates all motion in Update. When false, the animator speed is forced to 0 and the controller
    /// is moved by zero.
    /// </summary>
    [Header("NPC controller")]
    public bool canWalk = false;
    #region inspector

    /// <summary>
    /// Added to or removed from the current speed per second. At 10 and 60 fps, each frame changes
    /// the speed by about 0.167 m/s.
    /// </summary>
    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float acceleration = 10f;

    /// <summary>
    /// Together with jogSpeed and sprintSpeed, these are the speed tiers Update picks a target
    /// from. Anything up to walkSpeed targets walk, up to jogSpeed targets jog, and above that
    /// targets sprint.
    /// </summary>
    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float walkSpeed = 2f;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float jogSpeed = 4f;

    [SerializeField, Tooltip("In meters/second, [0, Infinity)")]
    float sprintSpeed = 6f;

    [SerializeField, Tooltip("Force impulse, [0, Infinity)")]
    float jumpForce = 10f;
    #endregion

    /// <summary>
    /// Set by trigger enter and stay and cleared on exit. Facing the player and talk input are only
    /// checked while it is true.
    /// </summary>
    public bool playerStay = false;

    /// <summary>
    /// The tier speed chosen from the input magnitude. currentHorizontalSpeed ramps toward it, and
    /// currentVerticalSpeed is never assigned in this class, so it stays 0.
    /// </summary>
    private float targetHorizontalSpeed;
    private float currentHorizontalSpeed;
    private float currentVerticalSpeed;
    private Vector3 moveVector;

    /// <summary>
    /// Desired velocity whose magnitude picks the speed tier and whose direction becomes
    /// moveVector. This class only reads it.
    /// </summary>
    public Vector3 value;
    /// <summary>
    /// Held at 1, so hSpeedValue equals value.magnitude.
    /// </summary>
    private float maxHorizontalSpeed = 1f;
    private float lastHorizontalSpeed;

    [Header("NPC Rotation")]

    [SerializeField, Tooltip("How fast the character rotates around the Y axis. Value of 0 disables Rotation Smoothing")]
    float rotationSmoothing = 15f;
    [SerializeField, Tooltip("Should the character use control rotation? The character can't use control rotation and orient it's rotation to movement at the same time.")]
    private bool useControlRotation = false;
    [SerializeField, Tooltip("Should the character be oriented his rotation to movement? The character can't orient it's rotation to movement and use control rotation at the same time.")]
    bool orientRotationToMovement = true;

    /// <summary>
    /// Latest look-at-player rotation, which transform.rotation is slerped toward.
    /// </summary>
    public Quaternion rotation;

    /// <summary>
    /// Positions of the NPC and the player, recorded each frame while the player is in range.
    /// </summary>
    public Vector3 npcPosb;
    public Vector3 playerPosb;

    /// <summary>
    /// Cleared by a weapon hit and restored by ReviveNPC. While false, the NPC doesn't face the
    /// player, resume AI, or end a talk when the player leaves.
    /// </summary>
    public bool isLive = true;

    /// <summary>
    /// Its ragdolled flag is set on a weapon hit and cleared by ReviveNPC.
    /// </summary>
    RagdollHelper helper;
    NPCnav NPCnav;
    GameObject panelTextoCanvas;
    GameObject panelButtons;
    GameObject btnCloseConversationInner;
    GameObject panelButtonsEvent;
    /// <summary>
    /// These panel references stay null until GetPanelText runs on the first talk. Handlers that
    /// touch conversation or panelTexto depend on that having happened.
    /// </summary>
    Transform panelTexto;
    Text nombre;
    Text conversation;

    [Header("NPC Interaction")]
    public GameObject PlayerGame;
    /// <summary>
    /// Navigation target saved when following starts, or null for Stand NPCs. It is restored when
    /// following stops.
    /// </summary>
    Transform firtsPlaces;
    /// <summary>
    /// Navigation target saved on trigger enter when the NPC isn't following, then restored and
    /// cleared on exit.
    /// </summary>
    Transform CurrentPlaces;
    /// <summary>
    /// Player and PlayerGame are both set to the entering object. Player is cleared when a talk
    /// ends because the player left, but PlayerGame is not.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// Found in Start as the child named "CamaraPosition". Its pose is where the game camera is
    /// placed while talking.
    /// </summary>
    public GameObject CameraPosition;
    /// <summary>
    /// Only needed in Start, which drops the reference once the cosmetics are applied.
    /// </summary>
    CosmeticsNPC cosmeticsNPC;

    /// <summary>
    /// HeadBase parents the spawned hair, and HatBase parents the spawned hat.
    /// </summary>
    [Header("NPC Cosmetics")]
    public GameObject HeadBase;


    [Header("NPC Cosmetics")]
    public GameObject HatBase;
    public GameObject HairNew;
    public GameObject Hat;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        Animator = GetComponent<Animator>();
        NPCnav = GetComponent<NPCnav>();
        helper = GetComponent<RagdollHelper>();
        // Needs a scene object named "ObjectsCollections" with a CosmeticsNPC component before any
        // cosmetic index is resolved.
        cosmeticsNPC = GameObject.Find("ObjectsCollections").GetComponent<CosmeticsNPC>();
        if (CosmeticID == 0)
        {
            PrimaryHair.SetActive(true);
        }
        else
        {

            if (nPCGenere == NPCGenere.Girl)
            {
                PrimaryHair.SetActive(false);
                // Spawned at the head position with the NPC's rotation, then adjusted and parented
                // below.
                HairNew = Instantiate(cosmeticsNPC.HairsNPC[CosmeticID - 1], HeadBase.transform.position, transform.rotation);
                HairNew.GetComponent<DynamicBone>().enabled = false;
                // The girl branch reads DynamicBone without a null check, so girl hair prefabs are
                // expected to have one. The boy branch checks first.
                Destroy(HairNew.GetComponent<DynamicBone>());
                // The prefab's world scale is set before parenting. Assigning transform.parent
                // keeps the world scale, so the hair keeps the prefab's size under HeadBase.
                HairNew.transform.localScale = cosmeticsNPC.HairsNPC[CosmeticID - 1].transform.lossyScale;
                HairNew.transform.parent = HeadBase.transform;
                // Set after parenting so the prefab's own local offset is applied relative to
                // HeadBase.
                HairNew.transform.localPosition = cosmeticsNPC.HairsNPC[CosmeticID - 1].transform.localPosition;
                HairNew.SetActive(true);

            }

            // This is a separate if, not an else, but with only two enum values exactly one branch
            // runs.
            if (nPCGenere == NPCGenere.Boy)
            {
                PrimaryHair.SetActive(false);
                HairNew = Instantiate(cosmeticsNPC.HairsNPCBoys[CosmeticID - 1], HeadBase.transform.position, transform.rotation);
                if (HairNew.GetComponent<DynamicBone>() != null)
                {
                    HairNew.GetComponent<DynamicBone>().enabled = false;
                    Destroy(HairNew.GetComponent<DynamicBone>());
                }
                HairNew.transform.localScale = cosmeticsNPC.HairsNPCBoys[CosmeticID - 1].transform.lossyScale;
                HairNew.transform.parent = HeadBase.transform;
                HairNew.transform.localPosition = cosmeticsNPC.HairsNPCBoys[CosmeticID - 1].transform.localPosition;
                HairNew.SetActive(true);

            }
        }

        // Any nonzero value spawns a hat, but only for girls. Boys keep no hat whatever the ID.
        if (CosmeticIDHat != 0)
        {
            if (nPCGenere == NPCGenere.Girl)
            {
                Hat = Instantiate(cosmeticsNPC.HatsNPC[CosmeticIDHat], HatBase.transform.position, transform.rotation);
                Hat.transform.localScale = cosmeticsNPC.HatsNPC[CosmeticIDHat].transform.lossyScale;
                Hat.transform.parent = HatBase.transform;
                Hat.transform.localPosition = cosmeticsNPC.HatsNPC[CosmeticIDHat].transform.localPosition;
                Hat.SetActive(true);
            }
        }

        cosmeticsNPC = null;

        // Throws if the child "CamaraPosition" is missing, and SetCameraPosition relies on this
        // reference.
        CameraPosition = transform.Find("CamaraPosition").gameObject;
    }

    void Update()
    {
        if (canWalk == true)
        {
            // Calculate the horizontal speed in relation to current speed, to understand which animation to play.
            // We calculate this before the value assignation below, so we can get an interpolation between speeds.
            var hSpeedValue = value.magnitude * maxHorizontalSpeed;
            lastHorizontalSpeed = hSpeedValue;
            Animator.SetFloat("HorizontalSpeed", hSpeedValue);


            // Near-zero input sets the target to 0 and returns from Update entirely. Movement,
            // speed ramping and the player-facing and talk checks below are all skipped that
            // frame. Magnitudes between Epsilon and 0.01 match no branch and keep the previous
            // target. For example, with walk 2 and jog 4, a magnitude of 3 targets jog 4.
            if (hSpeedValue < Mathf.Epsilon)
            {
                targetHorizontalSpeed = 0;
                return;
            }
            else if (hSpeedValue > 0.01 && hSpeedValue <= walkSpeed)
            {
                targetHorizontalSpeed = walkSpeed;
            }
            else if (hSpeedValue > walkSpeed && hSpeedValue <= jogSpeed)
            {
                targetHorizontalSpeed = jogSpeed;
            }
            else if (hSpeedValue > jogSpeed)
            {
                targetHorizontalSpeed = sprintSpeed;
            }


            // The direction is normalized above 0.01, so the actual speed comes only from
            // currentHorizontalSpeed. For example, (0,0,3) becomes (0,0,1).
            moveVector = value;

            if (hSpeedValue > .01f)
            {
                moveVector.Normalize();
            }

            // The speed is ramped before ApplyMotion uses it in the same frame.
            UpdateHorizontalSpeed();

            ApplyMotion();

        }
        else
        {
            // With walking off, the animator is told the NPC is idle, and the player-facing block
            // below still runs.
            Animator.SetFloat("HorizontalSpeed", 0);
            moveVector = Vector3.zero;
            controller.Move(moveVector);
        }

        // Faces the player and listens for talk input only while the player is in the trigger and
        // the NPC is alive.
        if (playerStay == true && isLive == true)
        {
            //tracking player pos
            playerPosb = PlayerGame.transform.position;

            Vector3 currentPos = transform.position;
            // The height difference is dropped, so the NPC only turns around the Y axis.
            Vector3 targetDirection = new Vector3(playerPosb.x - currentPos.x, 0, playerPosb.z - currentPos.z);
            rotation = Quaternion.LookRotation(targetDirection);
            npcPosb = transform.position;
            // Factor deltaTime*5 covers about 8% of the remaining angle per frame at 60 fps.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 5);

 

            // Accepts a keyboard F press or the release of the cross-platform Talk button.
            if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonUp("Talk"))
            {
                float distanceC = Vector3.Distance(PlayerGame.transform.position, this.transform.position);
                Debug.Log("Detecta teclado  " + distanceC);

                // Opens only within 2 meters, when this NPC isn't already talking, and while no
                // other NPC holds the global talking flag.
                if (distanceC <= 2 && isConversation == false && GameState.Instance.playerIsTalking == false)
                {
                    Debug.Log("Se abre");
                    // Claims the global flag first, then hides pause and mobile input and stops
                    // the free-look and wall-clip camera scripts so the camera can be placed by
                    // hand.
                    GameState.Instance.playerIsTalking = true;
                    GameState.Instance.PanelPause.SetActive(false);
                    GC.Collect();
                    GameState.Instance.MainCameraGame.GetComponent<FreeLookCam>().enabled = false;
                    GameState.Instance.MainCameraGame.GetComponent<ProtectCameraFromWallClip>().enabled = false;
                    // Clears held axes so the player doesn't keep moving after its controller is
                    // disabled.
                    Input.ResetInputAxes();
                    GameState.Instance.MobileInput.SetActive(false);
                    Player.GetComponent<CharacterControllerUser>().enabled = false;
                    this.GetComponent<Animator>().SetTrigger("Hi");
                    GameState.Instance.PanelConversation.SetActive(true);
                    // Wires the shared panel's buttons to this NPC and fills in the name and
                    // greeting.
                    GetPanelText();

                    Player.GetComponent<Animator>().SetTrigger("Hi");
                    isConversation = true;
                    // Saves the camera's current pose before moving it, so ReturnCamaraPosition
                    // can put it back.
                    SetCameraPosition(CameraPosition.transform.position, CameraPosition.transform.rotation);


                    Cursor.visible = true;

                }
            }
        }
    }

    /// <summary>
    /// Updates the horizontal speed of the character, using acceleration and deceleration.
    /// </summary>
    void UpdateHorizontalSpeed()
    {
        // Cache absolute distance to target speed
        var absDiff = Mathf.Abs(currentHorizontalSpeed - targetHorizontalSpeed);

        // Avoid horizontal speed to stuck to just above 0, or short below and above target speed when decelerating
        if (absDiff < .1f)
        {
            // Snaps when within 0.1. For example, current 1.95 and target 2 gives 2 at once.
            currentHorizontalSpeed = targetHorizontalSpeed;
            return;
        }

        // If to accelerate or decelerate speed
        var acc = currentHorizontalSpeed < targetHorizontalSpeed;

        // Aggregate speed
        currentHorizontalSpeed += acceleration * Mathf.Sign(targetHorizontalSpeed - currentHorizontalSpeed) * Time.deltaTime;

        // Interpolate proper speed if speed aggregation overshot the target speed
        if (acc)
        {
            // Clamps an overshoot. With current 1.9, target 2, acceleration 10 and dt 0.02, the
            // diff of 0.1 isn't below 0.1, so the speed becomes 2.1 and is clamped back to 2.
            currentHorizontalSpeed = Mathf.Min(currentHorizontalSpeed, targetHorizontalSpeed);
        }
        else
        {
            currentHorizontalSpeed = Mathf.Max(currentHorizontalSpeed, targetHorizontalSpeed);
        }
    }

    void ApplyMotion()
    {
        if (canWalk == true)
        {
            OrientRotationToMoveVector(moveVector);
            // Direction times ramped speed plus vertical speed, scaled by deltaTime to give a
            // per-frame displacement.
            var motion = (moveVector * currentHorizontalSpeed) + (Vector3.up * currentVerticalSpeed);
            controller.Move(motion * Time.deltaTime);
        }
    }

    /// <summary>
    /// Turns toward the move direction only when orientRotationToMovement is on and the vector is
    /// non-zero, and reports whether it did.
    /// </summary>
    bool OrientRotationToMoveVector(Vector3 moveVector)
    {
        // Check if we need to update orientation
        if (orientRotationToMovement && moveVector.magnitude > 0)
        {
            // Look at the proper rotation
            var rot = Quaternion.LookRotation(moveVector, Vector3.up);

            // Smoothing 15 at 60 fps moves a quarter of the remaining angle per frame. A value of
            // 0 snaps immediately.
            if (rotationSmoothing > 0)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotationSmoothing * Time.deltaTime);
            }
            else
            {
                transform.rotation = rot;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles two cases: a player entering pauses the NPC, and a weapon hand hitting it ragdolls
    /// it.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            PlayerGame = other.gameObject;
            playerStay = true;
            Player = other.gameObject;

            // A follower stops walking once it has reached the player's trigger.
            if (isFollowPlayer == true)
            {
                canWalk = false;
            }
            if (mode == NPCmode.AI)
            {
                // The route target is saved only when not following, because following already
                // replaced the nav target with the player.
                if (isFollowPlayer == false)
                {
                    CurrentPlaces = GetComponent<NPCnav>().GetCurrentTarget();
                }
                // The target is pointed at the player before the agent and NPCnav are switched
                // off, then motion is zeroed.
                GetComponent<NPCnav>().SetTarget(Player.transform);
                AIDisableEnable(false);
                controller.Move(Vector3.zero);
                canWalk = false;
            }
        }

        // GetComponent<Weapon> is read before the isLive check, so any collider tagged WeaponHand
        // must carry a Weapon.
        if (other.gameObject.tag == "WeaponHand" && other.GetComponent<Weapon>().isAttacking == true && isLive == true)
        {
            float distancia = Vector3.Distance(other.gameObject.transform.position, this.transform.position);
            Debug.Log("Arma golpe " + distancia);
            // Only a hit within 2.3 meters counts.
            if (distancia < 2.3f)
            {

                // Plays the weapon's hitAudio at the NPC's position.
                GameState.Instance.CreateSound(other.GetComponent<Weapon>().hitAudio, transform.position, 90, 110, 1, 20);
                canWalk = false;
                // Kills the NPC: stops movement and navigation, marks it dead, hands control to
                // the ragdoll and reports the kill.
                this.GetComponent<CharacterController>().enabled = false;
                NPCnav.target = null;
                NPCnav.enabled = false;
                isLive = false;
                helper.ragdolled = true;
                GameState.Instance.Vibrate();
                GameState.Instance.SumKills();
            }
        }
    }

    /// <summary>
    /// Reasserts playerStay every physics step so the flag holds while the player remains inside.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerStay = true;
            if (isFollowPlayer == true)
            {
                canWalk = false;
            }
        }
    }

    /// <summary>
    /// Undoes trigger enter: stops facing the player, resumes AI, and ends any open talk.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerStay = false;

            if (mode == NPCmode.AI)
            {
                // Restores the route target saved on enter, unless following. For a follower, the
                // nav target stays on the player.
                if (isFollowPlayer == false)
                {
                    GetComponent<NPCnav>().SetTarget(CurrentPlaces);
                    CurrentPlaces = null;
                }
                // A dead NPC stays still and doesn't resume navigation.
                if (isLive == true)
                {
                    AIDisableEnable(true);
                    canWalk = true;
                }

            }

            // Ends a talk the player walked away from, restoring the player controller, camera and
            // UI.
            if (isConversation == true && isLive == true)
            {
                Player.GetComponent<CharacterControllerUser>().enabled = true;
                // Player is set only in OnTriggerEnter, so the next talk needs the player to enter
                // the trigger again.
                this.Player = null;
                isConversation = false;
                GameState.Instance.MobileInput.SetActive(true);
                GameState.Instance.MainCameraGame.GetComponent<FreeLookCam>().enabled = true;
                GameState.Instance.MainCameraGame.GetComponent<ProtectCameraFromWallClip>().enabled = true;
                CleanConversation();
                // The talk is closed as Bye closes it, so another townsperson can be talked to.
                ReturnCamaraPosition();
                GameState.Instance.PanelConversation.SetActive(false);
                GameState.Instance.PanelPause.SetActive(true);
                GameState.Instance.playerIsTalking = false;
            }

            // Once the player leaves, a follower starts walking after them again.
            if (isFollowPlayer == true && isLive == true)
            {
                canWalk = true;
            }
        }
    }


    /// <summary>
    /// Removes the same listener set GetPanelText added. RemoveListener matches by delegate, so
    /// only this NPC's handlers come off the shared buttons. This needs panelTexto, so GetPanelText
    /// must have run first.
    /// </summary>
    public void CleanConversation()
    {
        panelTexto.transform.Find("Panel_Buttons/Button Bye").gameObject.GetComponent<Button>().onClick.RemoveListener(Close_Converstation);
        panelTexto.transform.Find("Panel_Buttons/Button Dances").gameObject.GetComponent<Button>().onClick.RemoveListener(Dance_Action);
        panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponent<Button>().onClick.RemoveListener(FollowMe);
        panelTexto.transform.Find("Panel_Buttons/Button Talk").gameObject.GetComponent<Button>().onClick.RemoveListener(ConversationNPC);
        panelTexto.transform.Find("P_Conversation/Button OK").gameObject.GetComponent<Button>().onClick.RemoveListener(CloseCurrentConversation);
        // The event buttons are unwired only when hasEvent is true, matching the condition under
        // which they were wired.
        if (hasEvent == true)
        {
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.GetComponent<Button>().onClick.RemoveListener(EventConversation);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button No").gameObject.GetComponent<Button>().onClick.RemoveListener(CloseCurrentConversationEvent);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button Yes").gameObject.GetComponent<Button>().onClick.RemoveListener(StartEvent);
        }
    }

    /// <summary>
    /// Caches the shared panel's parts and adds this NPC's listeners. Each call adds them again, so
    /// every call needs a matching CleanConversation.
    /// </summary>
    public void GetPanelText()
    {
        //GetPanel
        panelTexto = GameState.Instance.PanelConversation.transform;
        // All paths are looked up by name under GameState's PanelConversation, and a missing child
        // throws.
        panelTextoCanvas = panelTexto.transform.Find("P_Conversation").gameObject;
        panelButtons = panelTexto.transform.Find("Panel_Buttons").gameObject;
        panelButtonsEvent = panelTexto.transform.Find("Panel_ButtonsEvent").gameObject;
        nombre = panelTexto.transform.Find("P_name/Name").gameObject.GetComponent<Text>();
        conversation = panelTexto.transform.Find("P_Conversation/Conversation").gameObject.GetComponent<Text>();
        //GetButton

        panelTexto.transform.Find("Panel_Buttons/Button Bye").gameObject.GetComponent<Button>().onClick.AddListener(Close_Converstation);
        panelTexto.transform.Find("Panel_Buttons/Button Dances").gameObject.GetComponent<Button>().onClick.AddListener(Dance_Action);
        panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponent<Button>().onClick.AddListener(FollowMe);
        panelTexto.transform.Find("Panel_Buttons/Button Talk").gameObject.GetComponent<Button>().onClick.AddListener(ConversationNPC);
        panelTexto.transform.Find("P_Conversation/Button OK").gameObject.GetComponent<Button>().onClick.AddListener(CloseCurrentConversation);

        // The OK button shows while a conversation line is displayed and hides when the main
        // buttons return.
        btnCloseConversationInner = panelTexto.transform.Find("P_Conversation/Button OK").gameObject;


        nombre.text = LanguageManager.GetText(nameString);
        // Random.Range with int bounds 0 and 2 yields 0 or 1, so the greeting key ends in "0" or
        // "1".
        conversation.text = LanguageManager.GetText("npcg_saludo" + UnityEngine.Random.Range(0, 2));

        if (hasEvent == true)
        {
            // The panel is shared, so the Event button is shown or hidden per NPC on every open.
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.SetActive(true);
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.GetComponent<Button>().onClick.AddListener(EventConversation);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button No").gameObject.GetComponent<Button>().onClick.AddListener(CloseCurrentConversationEvent);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button Yes").gameObject.GetComponent<Button>().onClick.AddListener(StartEvent);
        }
        else
        {
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.SetActive(false);
        }


        // The Follow button's label reflects whether this NPC already follows the player.
        if (isFollowPlayer == true)
        {
            panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_unfollowme");
        }
        else
        {
            panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_followme");
        }
    }

    public void Dance_Action()
    {
        if (isConversation == true)
        {
            GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
            this.GetComponent<Animator>().SetTrigger("Dances");
        }

    }


    /// <summary>
    /// Toggles following and then always closes the talk. At the five-follower limit a start
    /// request changes nothing, but the panel still closes.
    /// </summary>
    public void FollowMe()
    {
        if (isConversation == true)
        {
            if (isFollowPlayer == false)
            {
                // GameState.NPCFollowing counts followers across all NPCs, and this branch
                // increments it while the unfollow branch decrements it.
                if (GameState.Instance.NPCFollowing < 5)
                {
                    panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_unfollowme");
                    if (mode == NPCmode.AI)
                    {
                        // The current route target is saved so unfollowing can return to it. Stand
                        // NPCs save null.
                        firtsPlaces = GetComponent<NPCnav>().GetCurrentTarget();
                    }
                    else
                    {
                        firtsPlaces = null;
                    }
                    GetComponent<NPCnav>().SetTarget(Player.transform);
                    // The agent speed is 0.4 while following and 0.1 after unfollowing.
                    GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0.4f;
                    isFollowPlayer = true;
                    GameState.Instance.NPCFollowing++;
                    canWalk = true;
                }
            }
            else
            {
                panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_followme");
                GetComponent<NPCnav>().SetTarget(firtsPlaces);
                GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0.1f;
                isFollowPlayer = false;
                GameState.Instance.NPCFollowing--;
                canWalk = false;
            }
            // Mirrors Close_Converstation's teardown, including removing listeners, but leaves the
            // cursor untouched.
            ReturnCamaraPosition();
            GameState.Instance.playerIsTalking = false;
            GameState.Instance.PanelConversation.SetActive(false);
            isConversation = false;
            GameState.Instance.PanelPause.SetActive(true);
            Player.GetComponent<CharacterControllerUser>().enabled = true;
            InputCameraPlayer(true);
            conversation.text = LanguageManager.GetText("npcg_saludo" + UnityEngine.Random.Range(0, 2));
            CleanConversation();
           
        }
        // The click sound plays even when no conversation is open.
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
    }

    /// <summary>
    /// The Bye handler restores the camera, player control and UI, removes listeners, and hides the
    /// cursor.
    /// </summary>
    public void Close_Converstation()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
        if (isConversation == true)
        {
            GameState.Instance.PanelConversation.SetActive(false);
            GameState.Instance.PanelPause.SetActive(true);
            isConversation = false;
            conversation.text = LanguageManager.GetText("npcg_saludo" + UnityEngine.Random.Range(0, 2));
            Player.GetComponent<CharacterControllerUser>().enabled = true;
            ReturnCamaraPosition();
            InputCameraPlayer(true);
            CleanConversation();
            GameState.Instance.playerIsTalking = false;
            GC.Collect();
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// Picks a line key from gender, idNPC and a draw of 0 or 1. For example, boy id "7" with 0
    /// gives "NPC_bcon70".
    /// </summary>
    public void ConversationNPC()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
        if (isConversation == true)
        {
            if (nPCGenere == NPCGenere.Girl)
            {
                conversation.text = LanguageManager.GetText("NPC_gcon" + idNPC + UnityEngine.Random.Range(0, 2));
            }
            else
            {
                conversation.text = LanguageManager.GetText("NPC_bcon" + idNPC + UnityEngine.Random.Range(0, 2));
            }
            // Swaps the main buttons for OK, and CloseCurrentConversation swaps them back.
            DisableEnablePanel(btnCloseConversationInner, true);
            DisableEnablePanel(panelButtons, false);
        }
    }

    /// <summary>
    /// Keeps the NavMeshAgent and NPCnav switched together.
    /// </summary>
    public void AIDisableEnable(bool action)
    {
        GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = action;
        NPCnav.enabled = action;
    }

    public void DisableEnablePanel(GameObject temp, bool action)
    {
        temp.SetActive(action);
    }

    /// <summary>
    /// The OK handler returns from a shown line to a fresh greeting and the main buttons.
    /// </summary>
    public void CloseCurrentConversation()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
        conversation.text = LanguageManager.GetText("npcg_saludo" + UnityEngine.Random.Range(0, 2));
        DisableEnablePanel(panelButtons, true);
        DisableEnablePanel(btnCloseConversationInner, false);
    }

    /// <summary>
    /// The event "No" handler also hides the Yes/No row and makes the NPC play its Angry trigger.
    /// </summary>
    public void CloseCurrentConversationEvent()
    {
        GameState.Instance.Create2DSound(GameState.Instance.AudioClicMenu, 90, 110, 1f);
        conversation.text = LanguageManager.GetText("npcg_saludo" + UnityEngine.Random.Range(0, 2));
        DisableEnablePanel(panelButtons, true);
        DisableEnablePanel(btnCloseConversationInner, false);
        if (hasEvent == true)
        {
            this.gameObject.GetComponent<Animator>().SetTrigger("Angry");
            DisableEnablePanel(panelButtonsEvent, false);
        }
    }

    /// <summary>
    /// Switches mobile input and both camera scripts together, as opening a talk does by hand.
    /// </summary>
    public void InputCameraPlayer(bool action)
    {
        GameState.Instance.MobileInput.SetActive(action);
        GameState.Instance.MainCameraGame.GetComponent<FreeLookCam>().enabled = action;
        GameState.Instance.MainCameraGame.GetComponent<ProtectCameraFromWallClip>().enabled = action;
    }

    /// <summary>
    /// Filled by SetCameraPosition and consumed by ReturnCamaraPosition, so a return without a
    /// prior set uses default values.
    /// </summary>
    private Vector3 originalPos;
    private Quaternion originalRot;

    public void SetCameraPosition(Vector3 newPosition, Quaternion newRotation)
    {
        GameObject mainCameraPos = GameState.Instance.MainCameraGame.transform.Find("Pivot/MainCamera").gameObject;
        originalPos = mainCameraPos.transform.position;
        originalRot = mainCameraPos.transform.rotation;
        mainCameraPos.transform.position = newPosition;
        // Quaternion.Slerp clamps t to [0,1], so once Time.time reaches 1 second the camera simply
        // takes newRotation.
        mainCameraPos.transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.time * 1);
    }

    public void ReturnCamaraPosition()
    {
        GameObject mainCameraPos = GameState.Instance.MainCameraGame.transform.Find("Pivot/MainCamera").gameObject;
        mainCameraPos.transform.position = originalPos;
        // The same clamped slerp means the camera normally gets originalRot back exactly.
        mainCameraPos.transform.rotation = Quaternion.Slerp(transform.rotation, originalRot, Time.time * 1);
    }

    /// <summary>
    /// Shows one of three event stages from the GameEvent flags. For example, EventID 4 while in
    /// process reads key "npc_event41".
    /// </summary>
    public void EventConversation()
    {
        if (isConversation == true && EventGame != null)
        {

            // Completion is checked before in-process, so a complete event shows stage 2 even if
            // isInProcess is also set.
            if (EventGame.GetComponent<GameEvent>().isComplete == true)
            {
                DisableEnablePanel(panelButtons, false);
                conversation.text = LanguageManager.GetText("npc_event" + EventID + "2");
                DisableEnablePanel(btnCloseConversationInner, true);
            }
            else if (EventGame.GetComponent<GameEvent>().isInProcess == true)
            {
                DisableEnablePanel(panelButtons, false);
                conversation.text = LanguageManager.GetText("npc_event" + EventID + "1");
                DisableEnablePanel(btnCloseConversationInner, true);
            }
            else
            {
                // Only the not-started stage shows the Yes/No row, and the other stages show the
                // OK button instead.
                DisableEnablePanel(panelButtonsEvent, true);
                DisableEnablePanel(panelButtons, false);
                conversation.text = LanguageManager.GetText("npc_event" + EventID + "0");
            }

        }
    }

    /// <summary>
    /// The Yes handler runs only one event at a time, through the global playerisOnEvent flag.
    /// </summary>
    public void StartEvent()
    {

        if (isConversation == true && GameState.Instance.playerisOnEvent == false)
        {
            // Closing first removes listeners and clears isConversation. The steps after it still
            // run, because the check was made beforehand.
            Close_Converstation();
            if (hasEvent == true)
            {
                DisableEnablePanel(panelButtonsEvent, false);
            }

            // Resets the shared panel's rows so the next talk opens on the main buttons.
            DisableEnablePanel(panelButtons, true);
            EventGame.SetActive(true);
            GameState.Instance.PanelPause.SetActive(true);
            GameState.Instance.playerisOnEvent = true;
            GameState.Instance.Vibrate();
        }
    }
    /// <summary>
    /// Undoes the ragdoll state. Navigation and canWalk are not restored here; for an AI NPC, the
    /// next time the player leaves the trigger turns them back on.
    /// </summary>
    public void ReviveNPC()
    {
        this.GetComponent<CharacterController>().enabled = true;
        isLive = true;
        helper.ragdolled = false;
    }
}
