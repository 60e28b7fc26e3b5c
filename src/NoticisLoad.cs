/*
 * Opens a news or changelog window when the player, standing inside this trigger, presses the
 * shown button. The window is a child of "Hub UI", and its content is downloaded from the
 * configured URLs. The trigger callbacks record who is inside and show the button, botonNoticia
 * sets a request flag, and Update handles the request on the next frame, hiding the player and the
 * mobile controls until CloseNews restores them. The news flag chooses which window both Update
 * and CloseNews use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoticisLoad : MonoBehaviour
{
    public bool playerIn = false;
    public bool windowOpened = false;
    public Text texto;
    public Image sprite1;
    public GameObject PlayerActual;
    public GameObject menuPartida;
    public GameObject btnNoticas;
    public GameObject ControlesMovil;
    public bool vernoticia;
    public bool news = true;

    public string newsUrl = "http://updates.example/assets/changelogs/simucona/changeslog.txt";
    public string imageUrl = "http://updates.example/assets/changelogs/simucona/simu.png";
    public string changelogUrl = "http://updates.example/assets/changelogs/simucona/changeslog.txt";

    void Update()
    {
        // A press only takes effect while the player is inside the trigger, and clearing
        // vernoticia first means each press opens the window once.
        if (playerIn && vernoticia)
        {
            vernoticia = false;
            windowOpened = true;
            menuPartida.SetActive(false);
            Cursor.visible = true;
            // News loads both text and image; the changelog loads text into the same texto field.
            if (news)
            {
                GameObject.Find("Hub UI").transform.Find("News").gameObject.SetActive(true);
                GameObject.Find("Hub UI").transform.Find("News/Exit").GetComponent<Button>().Select();
                StartCoroutine(LoadText());
                StartCoroutine(LoadImage());
            }
            else
            {
                GameObject.Find("Hub UI").transform.Find("Changelog").gameObject.SetActive(true);
                GameObject.Find("Hub UI").transform.Find("Changelog/Exit").GetComponent<Button>().Select();
                StartCoroutine(LoadChangelog());
            }
            ControlesMovil.SetActive(false);
            // The hidden player is the object recorded in OnTriggerEnter.
            PlayerActual.SetActive(false);
        }


    }

    public void CloseNews()
    {
        if (news)
        {
            GameObject.Find("Hub UI/News").SetActive(false);
        }
        else
        {
            GameObject.Find("Hub UI/Changelog").SetActive(false);
        }


        ControlesMovil.SetActive(true);
        PlayerActual.SetActive(true);
        menuPartida.SetActive(true);
        windowOpened = false;
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btnNoticas.SetActive(true);
            playerIn = true;
            // Records the entering object so Update and CloseNews hide and restore that same
            // object.
            PlayerActual = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            btnNoticas.SetActive(false);
            playerIn = false;
        }
    }

    //Cargar loprimero
    IEnumerator LoadText()
    {
        WWW www = new WWW(newsUrl);
        try
        {
            yield return www;
        }
        finally
        {
            texto.text = www.text;
        }
    }
    IEnumerator LoadImage()
    {
        WWW www = new WWW(imageUrl);
        try
        {
            yield return www;
        }
        finally
        {
            // Builds a sprite from the whole downloaded texture once the request ends.
            sprite1.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        }
    }
    IEnumerator LoadChangelog()
    {
        WWW www = new WWW(changelogUrl);
        try
        {
            yield return www;
        }
        finally
        {
            texto.text = www.text;
        }
    }

    public void botonNoticia()
    {
        vernoticia = true;
    }
}
