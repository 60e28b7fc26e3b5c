/*
 * Runs a separate extras menu that swaps numbered panels and a camera, starts first-person play or
 * the car mini-game, and loads the NivelaCargar scene asynchronously. BackToMain shows panels 0
 * and 1 and starts Load, which sets isLoading. From then on, Update widens the loader image every
 * frame. panels needs at least five entries, because indices 0, 1, 2 and 4 are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuExtras : MonoBehaviour {

    public string NivelaCargar = "BelriliaDia";
    public GameObject camera;
    public GameObject [] panels;
    public UnityEngine.UI.Image loader;
    private RectTransform objectRectTransform;
    private AsyncOperation async;
    bool isLoading = false;
    float loaderWidth = 0;

    public GameObject MiniGameCarOb;
    public GameObject Personaje;
    public GameObject Controles;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
        // The width grows cumulatively: at progress 0.5 it gains 5 units per frame. The catch
        // covers the frames before LoadSceneAsync has assigned async.
        if (isLoading == true)
        {
            try
            {
                loaderWidth += async.progress *10;
                loader.rectTransform.sizeDelta = new Vector2(loaderWidth, 120);
            }
            catch (System.NullReferenceException)
            {
                Debug.Log("Async not loaded!");
            }
        }        
    }
   
    public void BackToMain()
    {
        panels[0].SetActive(true);
        panels[1].SetActive(true);
        StartCoroutine(Load());
    }    

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
    IEnumerator Load()
    {
        isLoading = true;
        objectRectTransform = loader.GetComponent<RectTransform>();
        // Growth starts from the loader's current rect width.
        loaderWidth = objectRectTransform.rect.width;
        yield return new WaitForSeconds(0.1f);
        async = SceneManager.LoadSceneAsync(NivelaCargar);
        yield return async;
    }   
    public void MiniGameCar()
    {
        panels[0].SetActive(false);
        panels[4].SetActive(true);

    }
    public void StartMiniGameCar()
    {
        camera.SetActive(false);
        panels[4].SetActive(false);
        MiniGameCarOb.SetActive(true);
    }

    /// <summary>
    /// Leaves the mode IniciarJuego started, hiding panel 2 and restoring panel 0 and the camera.
    /// </summary>
    public void MenuAbrir()
    {
        System.GC.Collect();
        Personaje.SetActive(false);       
        panels[2].SetActive(false);
        Controles.SetActive(false);
        panels[0].SetActive(true);
        camera.SetActive(true);
        
    }
    public void Back_tomenu()
    {
        camera.SetActive(true);       
        panels[0].SetActive(true);
        
    }

    public void Back_tomenu_miniGame()
    {
        panels[4].SetActive(false);
        panels[0].SetActive(true);
    }

    public void IniciarJuego()
    {
        Personaje.SetActive(true);
        Controles.SetActive(true);
        panels[0].SetActive(false);      
        camera.SetActive(false);       
        panels[2].SetActive(true);        
        System.GC.Collect();

    }

}
