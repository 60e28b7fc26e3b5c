/*
 * Runs a settings screen. Start reads saved choices from PlayerPrefs and applies them, and the
 * public handlers store new choices as ints and update the TextoUI labels. SaveConfiguration
 * writes a "Config" marker, shows the loading panel, destroys the menu objects and starts loading
 * NivelaCargar asynchronously. Update then widens the loader bar each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Configuration : MonoBehaviour
{
	public string NivelaCargar = "BelriliaDia";
	public GameObject toogleTree;
	public GameObject toogleNPC;
	public GameObject sliderGraficos;
	public GameObject sliderResolution;
	public GameObject toogleEffects;
	public GameObject btnAplicar;
	public GameObject resolutionLabel;
	public GameObject qualityLabel;
	public GameObject panel1;
	public GameObject panel2;
	public GameObject panelLoad;
	public GameObject Level;
	public Scene Escena;

	public Image loader;
	private RectTransform objectRectTransform;
	private AsyncOperation async;
	private float loaderWidth;
	private bool isLoading = false;


	void Start()
	{

		// SetupToggleButton sets the toggle from the pref, default true, and returns the same
		// value, which is saved again. ChangeShadowQuality on the next lines sets showEffects to 0
		// in every case.
		ToggleEffects(SetupToggleButton(GetGameObjectPath(toogleEffects), "showEffects", true));
		ToggleTree(SetupToggleButton(GetGameObjectPath(toogleTree), "showTree", true));
		// Saved values are held to 0 through 5. For example, a stored 7 gives 5 and the label key
		// "ui_res5".
		ChangeResolution(Mathf.Clamp(PlayerPrefs.GetInt("Resolution", 0), 0, 5));
		ChangeShadowQuality(Mathf.Clamp(PlayerPrefs.GetInt("shadows", 0), 0, 5));
		sliderResolution.GetComponent<Slider>().value = PlayerPrefs.GetInt("Resolution");
		sliderGraficos.GetComponent<Slider>().value = PlayerPrefs.GetInt("shadows");
		sliderGraficos.GetComponent<Slider>().maxValue = 2f;

	}

	/// <summary>
	/// Cases 0, 1 and 2 pick presets. Any other value, such as 3 to 5 from a saved int, takes the
	/// default case, which uses quality level 2 with low-resolution hard shadows. A fractional
	/// slider value is cut toward zero, so 1.7 counts as 1.
	/// </summary>
	public void ChangeShadowQuality(float newQuality)
	{
		switch ((int)newQuality)
		{
			case 0:
				// Needs an active object named "Directional Light" with a Light. Find runs again
				// in each case.
				GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
				QualitySettings.SetQualityLevel(0);
				QualitySettings.shadowDistance = 20f;
				ToggleEffects(false);
				QualitySettings.shadows = ShadowQuality.HardOnly;
				QualitySettings.lodBias = 0.8f;
				break;

			case 1:
				QualitySettings.SetQualityLevel(1);
				QualitySettings.shadowDistance = 25f;
				ToggleEffects(false);
				QualitySettings.shadows = ShadowQuality.HardOnly;
				QualitySettings.lodBias = 0.9f;
				GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
				break;

			case 2:
				QualitySettings.SetQualityLevel(2);
				QualitySettings.shadowDistance = 30f;
				QualitySettings.lodBias = 1f;
				GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Medium;
				ToggleEffects(false);

				break;
            default:
                GameObject.Find("Directional Light").GetComponent<Light>().shadows = LightShadows.Hard;


                GameObject.Find("Directional Light").GetComponent<Light>().shadowResolution = UnityEngine.Rendering.LightShadowResolution.Low;
                QualitySettings.SetQualityLevel(2);
                QualitySettings.shadowDistance = 25f;
                QualitySettings.lodBias = 1f;

                ToggleEffects(false);
				break;

		}

        PlayerPrefs.SetInt("shadows", (int)newQuality);
		// The label key is built from the level, so level 2 reads "ui_quality2".
		qualityLabel.GetComponent<TextoUI>().key = "ui_quality" + (int)newQuality;
		qualityLabel.GetComponent<TextoUI>().UpdateText();
        // These run after every preset: 60 fps target with vSync off, so the target is not
        // ignored, no anti-aliasing, and the screen never sleeps.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;  
		QualitySettings.antiAliasing = 0;                                             
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void ToggleTree(bool active)
	{
		PlayerPrefs.SetInt("showTree", active ? 1 : 0);
	}

	public void ToggleNPC(bool active)
	{
		PlayerPrefs.SetInt("showNPC", active ? 1 : 0);
	}

	public void ToggleEffects(bool active)
	{
		PlayerPrefs.SetInt("showEffects", active ? 1 : 0);
	}

	/// <summary>
	/// Reads the pref with the same default both for the toggle and for the return value, so the
	/// two always agree.
	/// </summary>
	private bool SetupToggleButton(string toggle, string pref, bool defaultState)
	{
		
		transform.Find(toggle).GetComponent<Toggle>().isOn = PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1;
		return (PlayerPrefs.GetInt(pref, defaultState ? 1 : 0) == 1);
	}

	/// <summary>
	/// Walks up the parents and puts each name in front. A Toggle under Panel under Canvas gives
	/// "/Canvas/Panel/Toggle".
	/// </summary>
	public static string GetGameObjectPath(GameObject obj)
	{
		string path = "/" + obj.name;
		while (obj.transform.parent != null)
		{
			obj = obj.transform.parent.gameObject;
			path = "/" + obj.name + path;
		}

		return path;
	}

	/// <summary>
	/// Only stores the index and relabels; no screen resolution is changed here.
	/// </summary>
	public void ChangeResolution(float newResolution)
	{
		PlayerPrefs.SetInt("Resolution", (int)newResolution);

		resolutionLabel.GetComponent<TextoUI>().key = "ui_res" + (int)newResolution;

		resolutionLabel.GetComponent<TextoUI>().UpdateText();

	}

	/// <summary>
	/// The panels are hidden and the loading panel shown before the menu objects are destroyed and
	/// the load starts.
	/// </summary>
	public void SaveConfiguration()
	{
		PlayerPrefs.SetString("Config", "Config");
		 panel1.SetActive(false);
		panel2.SetActive(false);
		panelLoad.SetActive(true);
	    Destroy(panel1);
		Destroy(panel2);
		Destroy(Level);

		StartCoroutine(Load());
	}
	
	void Update()
	{
		if(isLoading)
		{
			try
			{
				// The bar gains ten times the load fraction each frame, so at progress 0.5 it
				// grows 5 units per frame. Until LoadSceneAsync returns, async is null and the
				// exception is caught.
				loaderWidth += async.progress * 10;
				loader.rectTransform.sizeDelta = new Vector2(loaderWidth, 120);			
			}catch(System.NullReferenceException){
				Debug.Log("Async not loaded!");
			}
		}
	}
	
	/// <summary>
	/// isLoading is set first so Update starts drawing. During the 0.1 s wait before
	/// LoadSceneAsync, async is still null.
	/// </summary>
	IEnumerator Load()
	{
		isLoading = true;
		objectRectTransform = loader.GetComponent<RectTransform>();
		loaderWidth = objectRectTransform.rect.width;
		yield return new WaitForSeconds(0.1f);
		async = SceneManager.LoadSceneAsync(NivelaCargar);
		yield return async;
	}

}
