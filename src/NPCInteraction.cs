/*
 * Runs a talkable NPC. When an object tagged "Player" enters the trigger, the NPC records the
 * player and the shared conversation canvas from CamaraPlayer. While the player stays inside, the
 * NPC turns toward them each frame, and the talk input opens a conversation: player movement
 * stops, the camera moves, and getPanelText wires the canvas buttons to this NPC. Those buttons
 * lead to talking, dancing, toggling follow and event offers. Every path that ends the
 * conversation restores the camera, input and controller and calls CleanConversation.
 * CamaraPlayer.isinConversation is shared between NPCs, so only one conversation opens at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class NPCInteraction : MonoBehaviour {
    public GameObject NPC;
    /// <summary>
    /// Selects the key prefix in ConversationNPC: "NPC_gcon" for Girl and "NPC_bcon" for Boy.
    /// </summary>
    public enum NPCGenere { Girl, Boy}
    public NPCGenere nPCGenere;
    public CamaraPlayer camaraScript;
    /// <summary>
    /// In AI mode the NavMeshAgent is switched off while the player is near, and the current route
    /// target is saved before following. Stand mode does neither.
    /// </summary>
    public enum NPCmode { AI,Stand}
    public NPCmode mode;
    public NavMeshAgent npcNav;
    public bool playerStay;
    public GameObject CamaraPosition;
    /// <summary>
    /// True from the moment Update opens a conversation until any closing path runs. Each button
    /// handler that changes state checks it first.
    /// </summary>
    public bool isConversation;
    public GameObject canvasConversation;
    public string nameString=string.Empty;
    /// <summary>
    /// Concatenated into conversation keys. For example, idNPC "3" on a Girl with random 1 gives
    /// "NPC_gcon31".
    /// </summary>
    public string idNPC = "0";
    private Transform panelTexto;
    private Text nombre;
    private Text conversation;
    public GameObject Player;
    public Quaternion rotation;
    public Vector3 npcPosb, playerPosb;
    /// <summary>
    /// When false, Update skips facing and talk handling and clears the NPCnav target every frame.
    /// </summary>
    public bool isLive = true;
    /// <summary>
    /// Set on every trigger entry, even while another conversation is open. Update reads it
    /// whenever playerStay is true.
    /// </summary>
    public GameObject PlayerGame;
    /// <summary>
    /// Toggled by FollowMe. getPanelText picks the Follow button label from it.
    /// </summary>
    private bool isFollowPlayer;
    /// <summary>
    /// The NPCnav target saved before following, so the NPC can return to it. It is null in Stand
    /// mode, so unfollowing clears the target.
    /// </summary>
    private Transform firtsPlaces;
    private GameObject panelTextoCanvas;
    private GameObject panelButtons;
    private GameObject btnCloseConversationInner;
    private GameObject panelButtonsEvent;
    public bool hasEvent;
    /// <summary>
    /// Combined into the keys "npc_event" + EventID + stage, where stage 0 means not started, 1 in
    /// process and 2 complete.
    /// </summary>
    public int EventID = 0;
    /// <summary>
    /// Must carry a GameEvent component, which EventConversation reads. StartEvent activates it.
    /// </summary>
    public GameObject EventGame;

    void Start() {
    }

    /// <summary>
    /// Called with false on trigger entry so an AI NPC stops walking while the player is near, and
    /// with true on exit.
    /// </summary>
    public void AIDisableEnable(bool action) {
        npcNav.enabled = action;
    }

    /// <summary>
    /// The canvas is shared by every NPC, so this runs on each conversation open and adds listeners
    /// that point at this instance. CleanConversation must remove them afterwards. Otherwise the
    /// next open would add duplicates, and button presses would also reach this NPC.
    /// </summary>
    public void getPanelText() {
        panelTexto = canvasConversation.transform;
        panelTextoCanvas = panelTexto.transform.Find("P_Conversation").gameObject;
        panelButtons = panelTexto.transform.Find("Panel_Buttons").gameObject;
        panelButtonsEvent = panelTexto.transform.Find("Panel_ButtonsEvent").gameObject;

        nombre = panelTexto.transform.Find("P_name/Name").gameObject.GetComponent<Text>();
        conversation= panelTexto.transform.Find("P_Conversation/Conversation").gameObject.GetComponent<Text>();
        // AddListener does not remove duplicates, so a second call without CleanConversation in
        // between would make each button fire twice.
        panelTexto.transform.Find("Panel_Buttons/Button Bye").gameObject.GetComponent<Button>().onClick.AddListener(Close_Converstation);
        panelTexto.transform.Find("Panel_Buttons/Button Dances").gameObject.GetComponent<Button>().onClick.AddListener(Dance_Action);
        panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponent<Button>().onClick.AddListener(FollowMe);
        panelTexto.transform.Find("Panel_Buttons/Button Talk").gameObject.GetComponent<Button>().onClick.AddListener(ConversationNPC);
        panelTexto.transform.Find("P_Conversation/Button OK").gameObject.GetComponent<Button>().onClick.AddListener(CloseCurrentConversation);
        btnCloseConversationInner = panelTexto.transform.Find("P_Conversation/Button OK").gameObject;
        nombre.text =LanguageManager.GetText(nameString);
        // Random.Range with ints excludes the upper bound, so the greeting key is "npcg_saludo0"
        // or "npcg_saludo1".
        conversation.text = LanguageManager.GetText("npcg_saludo"+Random.Range(0,2));
        // The Event button is hidden explicitly for NPCs without an event, so the button shown by
        // a previous NPC on the shared canvas does not carry over.
        if (hasEvent)
        {
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.SetActive(true);
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.GetComponent<Button>().onClick.AddListener(EventConversation);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button No").gameObject.GetComponent<Button>().onClick.AddListener(CloseCurrentConversationEvent);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button Yes").gameObject.GetComponent<Button>().onClick.AddListener(StartEvent);
        }
        else
        {
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.SetActive(false);
        }
        // The label reflects the current follow state, because the same button both starts and
        // stops following.
        if (isFollowPlayer)
        {
            panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_unfollowme");
        }
        else
        {
            panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_followme");
        }

    }

    /// <summary>
    /// Unwires what getPanelText wired, so the shared canvas calls no NPC whose conversation ended.
    /// </summary>
    public void CleanConversation() {
        panelTexto.transform.Find("Panel_Buttons/Button Bye").gameObject.GetComponent<Button>().onClick.RemoveListener(Close_Converstation);
        panelTexto.transform.Find("Panel_Buttons/Button Dances").gameObject.GetComponent<Button>().onClick.RemoveListener(Dance_Action);
        panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponent<Button>().onClick.RemoveListener(FollowMe);
        panelTexto.transform.Find("Panel_Buttons/Button Talk").gameObject.GetComponent<Button>().onClick.RemoveListener(ConversationNPC);
        panelTexto.transform.Find("P_Conversation/Button OK").gameObject.GetComponent<Button>().onClick.RemoveListener(CloseCurrentConversation);
        // Uses the same hasEvent condition as getPanelText, so only the event listeners that were
        // added get removed.
        if (hasEvent)
        {
            panelTexto.transform.Find("Panel_Buttons/Button Event").gameObject.GetComponent<Button>().onClick.RemoveListener(EventConversation);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button No").gameObject.GetComponent<Button>().onClick.RemoveListener(CloseCurrentConversationEvent);
            panelTexto.transform.Find("Panel_ButtonsEvent/Button Yes").gameObject.GetComponent<Button>().onClick.RemoveListener(StartEvent);
        }
    }

    /// <summary>
    /// An AI NPC stops on every player entry. PlayerGame and camaraScript are always refreshed, but
    /// the canvas, playerStay and Player are claimed only if no conversation is open.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player") {
            if (mode == NPCmode.AI) {
                AIDisableEnable(false);
            }
            PlayerGame = other.gameObject;
            camaraScript = other.gameObject.GetComponent<CamaraPlayer>();
            if (!camaraScript.isinConversation) {
                canvasConversation = camaraScript.getCanvas();
                playerStay = true;
                Player = other.gameObject;

            }
        }
    }

    /// <summary>
    /// Sets playerStay every physics step, so a player who entered during another conversation can
    /// still talk once that conversation ends.
    /// </summary>
    public void OnTriggerStay(Collider other) {
        if (other.gameObject.tag == "Player") {
            playerStay = true;

        }
    }

    /// <summary>
    /// Walking out in the middle of a conversation ends it. The steps match the closing buttons,
    /// then camaraScript is cleared; the next entry assigns it again.
    /// </summary>
    public void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Player") {
            playerStay = false;
            if (mode == NPCmode.AI) {
                AIDisableEnable(true);
            }
            if (isConversation) {
                camaraScript.isinConversation = false;
                camaraScript.returnCamaraPosition();
                Player.GetComponent<CharacterControllerUser>().enabled = true;
                Player = null;
                isConversation = false;

                camaraScript.InputMobileEnable(true);
                camaraScript = null;
                // CleanConversation uses only panelTexto, so it still works after camaraScript has
                // been nulled.
                CleanConversation();

            }
        }
    }

    /// <summary>
    /// Each frame while the player is inside and the NPC is alive, the NPC turns toward the player
    /// and listens for the talk input.
    /// </summary>
    void Update() {
        if (playerStay && isLive) {
            var playerPosition = PlayerGame.transform.position;
            playerPosb = playerPosition;
            var npcPosition = NPC.transform.position;
            // Y is zeroed so the NPC turns only around the vertical axis, even when the player
            // stands higher or lower.
            Vector3 relativePos = new Vector3((playerPosition.x - npcPosition.x), 0, (playerPosition.z - npcPosition.z));
            rotation = Quaternion.LookRotation(relativePos);
            npcPosb = NPC.transform.position;
            // With t = deltaTime * 5, at 60 fps t is about 0.083, so each frame closes about 8% of
            // the remaining angle, which eases the turn out.
            NPC.transform.rotation = Quaternion.Slerp(NPC.transform.rotation, rotation, Time.deltaTime * 5f);
            // The F key counts on press and the cross-platform "Talk" button on release.
            if (Input.GetKeyDown(KeyCode.F) || CrossPlatformInputManager.GetButtonUp("Talk")) {
                if (!camaraScript.isinConversation) {

                    Debug.Log(isConversation + "SE TOCA F");
                    if (!isConversation) {
                        // Claimed here too, for a player who came in while another conversation was open.
                        Player = PlayerGame;
                        // Must be set before getPanelText runs below, because that method looks up
                        // every panel under this canvas.
                        canvasConversation = camaraScript.getCanvas();
                        camaraScript.isinConversation = true;
                        camaraScript.InputMobileEnable(false);
                        Player.GetComponent<CharacterControllerUser>().enabled = false;
                        NPC.GetComponent<Animator>().SetTrigger("Hi");
                        getPanelText();
                        camaraScript.setCameraPosition(CamaraPosition.transform.position, CamaraPosition.transform.rotation);
                        Player.GetComponent<Animator>().SetTrigger("Hi");
                        isConversation = true;

                        // Shown so the player can click the conversation buttons.
                        Cursor.visible = true;
                    }

                }
            }
        }
        if (!isLive) {
            NPC.GetComponent<NPCnav>().SetTarget(null);
        }
    }

    /// <summary>
    /// Starts or stops following. Either way the conversation closes and the player gets control
    /// back, so the player can walk off while the NPC follows.
    /// </summary>
    public void FollowMe() {
        if (isConversation) {

            if (!isFollowPlayer) {
                panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_unfollowme");
                if (mode == NPCmode.AI)//Si es no jugable, tiene que guadar sus puntos de ruta antes de hacerlo.
                {
                    // Saved before SetTarget below overwrites the route target, so the else branch
                    // can restore it.
                    firtsPlaces = NPC.GetComponent<NPCnav>().GetCurrentTarget();
                }
                else {
                    firtsPlaces = null;
                }
                // Speed is 0.2 while following and 0.1 on the way back to the saved target.
                NPC.GetComponent<NPCnav>().SetTarget(Player.transform);
                NPC.GetComponent<NavMeshAgent>().speed = 0.2f;
                isFollowPlayer = true;
                camaraScript.isinConversation = false;
            }
            else {
                panelTexto.transform.Find("Panel_Buttons/Button Follow").gameObject.GetComponentInChildren<Text>().text = LanguageManager.GetText("npc_followme");
                NPC.GetComponent<NPCnav>().SetTarget(firtsPlaces);
                NPC.GetComponent<NavMeshAgent>().speed = 0.1f;
                isFollowPlayer = false;
            }
            canvasConversation.SetActive(false);
            isConversation = false;
            camaraScript.isinConversation = false;
            Player.GetComponent<CharacterControllerUser>().enabled = true;
            camaraScript.InputMobileEnable(true);
            camaraScript.returnCamaraPosition();
            // Resets the greeting so the next conversation opens with a fresh line.
            conversation.text = LanguageManager.GetText("npcg_saludo"+Random.Range(0,2));
            CleanConversation();
        }
       
        
    }

    /// <summary>
    /// Plays the NPC's "Dances" trigger. The conversation stays open.
    /// </summary>
    public void Dance_Action() {
        if (isConversation) {
            NPC.GetComponent<Animator>().SetTrigger("Dances");
        }
    }


    /// <summary>
    /// The Bye button handler. The isConversation check also makes a second call harmless, which
    /// matters because StartEvent calls this method too.
    /// </summary>
    public void Close_Converstation() {
        if (isConversation) {
            camaraScript.isinConversation = false;
            canvasConversation.SetActive(false);
            isConversation = false;
            conversation.text = LanguageManager.GetText("npcg_saludo" + Random.Range(0, 2));
            camaraScript.InputMobileEnable(true);
            camaraScript.returnCamaraPosition();
            Player.GetComponent<CharacterControllerUser>().enabled = true;
            CleanConversation();
        }

    }
   /// <summary>
   /// A typewriter effect that appends one character per wait. WaitForSeconds lasts at least one
   /// frame, so at 60 fps a 120-character line takes about 2 s rather than 1.2 s.
   /// </summary>
   IEnumerator TextAnimation( string textAnim,Text conversation) {
        conversation.text= string.Empty;

        for (int i = 0; i < textAnim.Length; i++)
        {
            conversation.text += textAnim[i];
            yield return new WaitForSeconds(0.010f);
        }
    }

    /// <summary>
    /// Shows a random line for this NPC, such as "NPC_bcon0" + "1" = "NPC_bcon01". It then swaps
    /// the main buttons for the OK button, which CloseCurrentConversation reverses.
    /// </summary>
    public void ConversationNPC() {
        if (isConversation) {
            if (nPCGenere == NPCGenere.Girl) {
                  conversation.text = LanguageManager.GetText("NPC_gcon"+ idNPC + Random.Range(0, 2));
            }
            else{
                conversation.text = LanguageManager.GetText("NPC_bcon" + idNPC + Random.Range(0, 2));
            }
            DisableEnablePanel(btnCloseConversationInner,true);
            DisableEnablePanel(panelButtons, false);
        }
    }

    public void DisableEnablePanel(GameObject temp,bool action) {
        temp.SetActive(action);

    }

    /// <summary>
    /// Returns to the main menu with a new greeting without ending the conversation.
    /// </summary>
    public void CloseCurrentConversation() {
        conversation.text = LanguageManager.GetText("npcg_saludo" + Random.Range(0, 2));
        DisableEnablePanel(panelButtons, true);
        DisableEnablePanel(btnCloseConversationInner, false);
    }

    /// <summary>
    /// The "No" answer to an event offer. It restores the main menu, plays the NPC's "Angry"
    /// trigger and hides the Yes/No panel.
    /// </summary>
    public void CloseCurrentConversationEvent()
    {
        conversation.text = LanguageManager.GetText("npcg_saludo" + Random.Range(0, 2));
        DisableEnablePanel(panelButtons, true);
        DisableEnablePanel(btnCloseConversationInner, false);
        if (hasEvent)
        {
            NPC.GetComponent<Animator>().SetTrigger("Angry");

            DisableEnablePanel(panelButtonsEvent, false);
        }
    }

    /// <summary>
    /// Picks the reply from the GameEvent state. Complete gives stage 2, in process gives 1, and
    /// both show the OK button. Not started gives stage 0 with the Yes/No panel. For example,
    /// EventID 4 in process shows "npc_event41".
    /// </summary>
    public void EventConversation() {
        if (isConversation) {
            if (EventGame.GetComponent<GameEvent>().isComplete)
            {
                DisableEnablePanel(panelButtons, false);
                conversation.text = LanguageManager.GetText("npc_event" + EventID + "2");
                DisableEnablePanel(btnCloseConversationInner, true);
            }
            else 
            {
                if(EventGame.GetComponent<GameEvent>().isInProcess)
                {
                    DisableEnablePanel(panelButtons, false);
                    conversation.text = LanguageManager.GetText("npc_event" + EventID + "1");
                    DisableEnablePanel(btnCloseConversationInner, true);
                }
                else
                {
                    DisableEnablePanel(panelButtonsEvent, true);
                    DisableEnablePanel(panelButtons, false);
                    conversation.text = LanguageManager.GetText("npc_event" + EventID + "0");
                    
                }
            }
        }

    }

    /// <summary>
    /// The "Yes" answer. It ends the conversation, then resets the shared panels so the next
    /// conversation opens on the main menu instead of Yes/No, and then activates EventGame.
    /// </summary>
    public void StartEvent()
    {
        if (isConversation)
        {
            Close_Converstation();
            if (hasEvent)
            {
                DisableEnablePanel(panelButtonsEvent, false);
            }
            DisableEnablePanel(panelButtons, true);
            EventGame.SetActive(true);
        }
    }
}
