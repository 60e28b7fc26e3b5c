/*
 * Runs a character selection screen. The girl and boy roots hold one child per body, and posgirl
 * and posboy pick the body on show. For the current girl it keeps lists and indices of hair, wings
 * and hats, and shows one entry at a time by hiding the old one and activating the new. Picking
 * another girl finds the three collections under that body's armature again, rebuilds the lists
 * and resets the indices. The Limit fields hide the last entries from forward stepping. PlayGame
 * enables movement on the chosen body and opens the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelector : MonoBehaviour
{
	public GameObject girl;
	public GameObject boy;
	public GameObject SwitchButton;
	public GameObject gui;
	public GameObject bui;
	public GameObject[] girls;
	public GameObject[] boys;
	/// <summary>
	/// 0 means girl and 1 means boy. It starts at 0, so the girl side shows first.
	/// </summary>
	private int currentGender;
	public Color[] colors;
	public int posgirl ;
	public int posboy ;
	public GameObject HairsCollection;
	public GameObject WingsCollection;
	public GameObject HatsCollection;
	public List<GameObject> girlsHairCollection;
	public List<GameObject> girlsWings;
	public List<GameObject> HatsGirl;
	private Vector3 posBoyOriginal;
	private Quaternion rotationBoyOriginal;
	private Vector3 posGirlOriginal;
	public Quaternion rotationGirlOriginal;
	public MenuGame MenuGame;
	public GameObject CurrentPlayer;
	public Quaternion HairRootOriginal;
	public Vector3 HairOriginalPosition;
	public CameraController CameraController;
	[Header("UI")]
	public Sprite[] people;
	public GameObject peopleIcon;
	/// <summary>
	/// Forward stepping stops at index Count - Limit, so the last Limit - 1 entries can't be
	/// reached. For example, with 8 hairs and LimitHair 5, the highest index is 3.
	/// </summary>
	public int LimitHat = 1;
	public int LimitHair = 5;
	public int LimitWings = 2;
	public int LimitCharacter = 6;
	
	/// <summary>
	/// Setting every limit to 1 makes the highest reachable index Count - 1, so every entry in each
	/// list can be reached.
	/// </summary>
	public void AdsCharcter()
	{
		LimitHat= 1;
		LimitHair= 1;
		LimitWings =1;
		LimitCharacter =1;
	
	}
	
	void Start()
	{
		girl.transform.rotation = Quaternion.Euler(0f, 135f, 0f);
		HairOriginalPosition = HairsCollection.transform.position;
		HairRootOriginal = HairsCollection.transform.rotation;
		girls = new GameObject[girl.transform.childCount];
		for (int i = 0; i < girl.transform.childCount; i++) 
		{
			girls[i] = girl.transform.GetChild(i).gameObject;
		}
		boys = new GameObject[boy.transform.childCount];
		for (int i = 0; i < boy.transform.childCount; i++) 
		{
			boys [i] = boy.transform.GetChild (i).gameObject;
		}
		// Order matters here. AddGirlsFirtsHair clears the hair list and puts the body's own
		// "Hair" at index 0, and GenerateHairCollectionGirl then appends the collection's items
		// after it.
		HatsGirl = GenereateItems (HatsCollection);
		girlsWings = GenereateItems (WingsCollection);
		AddGirlsFirtsHair();
		GenerateHairCollectionGirl();
		SetInitialPosition();
	}


	/// <summary>
	/// Hides every child of Collection and returns them in child order. For an empty collection
	/// both bounds checks in the Change methods fail, so the empty list is never indexed.
	/// </summary>
	public List<GameObject> GenereateItems(GameObject  Collection)
	{
		List<GameObject> items = new List<GameObject> ();
		for (int i = 0; i < Collection.transform.childCount; i++) 
		{
			Collection.transform.GetChild(i).gameObject.SetActive (false);
			items.Add (Collection.transform.GetChild (i).gameObject);
		}

		return items;
	}
	
	/// <summary>
	/// Appends without clearing, so it has to follow AddGirlsFirtsHair, or items from earlier
	/// bodies pile up.
	/// </summary>
	public void GenerateHairCollectionGirl()
	{
		for (int i = 0; i < HairsCollection.transform.childCount; i++) {
			HairsCollection.transform.GetChild(i).gameObject.SetActive (false);
			girlsHairCollection.Add (HairsCollection.transform.GetChild (i).gameObject);
		}
	}
	

	public void AddGirlsFirtsHair()
	{
		girlsHairCollection.Clear ();
		// The current body needs a direct child named "Hair". It stays visible as the first hair
		// entry.
		girls[posgirl].transform.Find ("Hair").gameObject.SetActive(true);
		girlsHairCollection.Add (girls[posgirl].transform.Find ("Hair").gameObject);
	}
	
	/// <summary>
	/// Flips between girl and boy. It swaps the roots, the gui/bui panels, the button colour and
	/// text, the icon and the active body. Index 0 of colors and people is used for the girl and
	/// index 1 for the boy.
	/// </summary>
	public void SwitchCharacter()
	{
		if (currentGender == 0) 
		{
			SwitchButton.GetComponent<Image> ().color = colors [1];
			SwitchButton.GetComponentInChildren<Text> ().text =LanguageManager.GetText("boy");
			girl.SetActive (false);
			gui.SetActive (false);
			boy.SetActive (true);
			bui.SetActive (true);
			girls[posgirl].SetActive (false);
			boys[posboy].SetActive (true);
			currentGender = 1;
			peopleIcon.GetComponent<Image> ().sprite = people [1];
		} else 
		{
			SwitchButton.GetComponent<Image> ().color = colors [0];
			SwitchButton.GetComponentInChildren<Text> ().text =LanguageManager.GetText("girl");
			boy.SetActive (false);
			bui.SetActive (false);
			girl.SetActive (true);
			gui.SetActive (true);

			boys[posboy].SetActive (false);
			girls[posgirl].SetActive (true);
			currentGender = 0;
			peopleIcon.GetComponent<Image> ().sprite = people [0];
		}
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
	}
	
	int currentgirlhair;
	/// <summary>
	/// A direction of 1 steps forward and any other value steps back. With 6 hairs and LimitHair 5,
	/// only the step from 0 to 1 is allowed.
	/// </summary>
	public void  ChangeGirlHair(int direction)
	{
		if (direction == 1) 
		{
			if (currentgirlhair < girlsHairCollection.Count - LimitHair )
			{
				girlsHairCollection [currentgirlhair].SetActive (false);
				currentgirlhair++;
				girlsHairCollection [currentgirlhair].SetActive (true);
			}
		} else 
		{
			if (currentgirlhair > 0)
			{
				girlsHairCollection [currentgirlhair].SetActive (false);
				currentgirlhair--;
				girlsHairCollection [currentgirlhair].SetActive (true);
			}
		}
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
	}
	
	int currentWingGirl;
	
	/// <summary>
	/// Same stepping rule as hair, bounded by LimitWings. Index 0 starts hidden, since
	/// GenereateItems hid all entries.
	/// </summary>
	public void  ChageWingsGirl(int direction)
	{
		if (direction == 1) 
		{
			if (currentWingGirl < girlsWings.Count - LimitWings)
			{
				girlsWings [currentWingGirl].SetActive (false);
				currentWingGirl++;
				girlsWings [currentWingGirl].SetActive (true);
			}
		} else 
		{
			if (currentWingGirl > 0)
			{
				girlsWings [currentWingGirl].SetActive (false);
				currentWingGirl--;
				girlsWings [currentWingGirl].SetActive (true);
			}
		}
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
	}
	
	int currentGirlHat;
	
	/// <summary>
	/// Same stepping rule, bounded by LimitHat. With LimitHat 1 every hat can be reached.
	/// </summary>
	public void  ChangeHatGirl(int direction)
	{
		if (direction == 1) 
		{
			if (currentGirlHat < HatsGirl.Count - LimitHat)
			{
				HatsGirl [currentGirlHat].SetActive (false);
				currentGirlHat++;
				HatsGirl [currentGirlHat].SetActive (true);
			}
		} else 
		{
			if (currentGirlHat > 0)
			{
				HatsGirl [currentGirlHat].SetActive (false);
				currentGirlHat--;
				HatsGirl [currentGirlHat].SetActive (true);
			}
		}
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
		
	}
	

	/// <summary>
	/// Boys have no limit field, so every body from 0 to boys.Length - 1 can be reached.
	/// </summary>
	public void ChangeBodyBoy(int direction)
	{


		if (direction == 1)
		{

			if (posboy < boys.Length - 1)
			{
				boys [posboy].SetActive (false);
				posboy++;

				boys [posboy].SetActive (true);

			}

		} 
		else 
		{

			if (posboy > 0)
			{
				boys [ posboy].SetActive (false);
				posboy--;
				boys [posboy].SetActive (true);
			}

		}
		
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
		
	}



	public void ChangeGirl(int direction)
	{
		Debug.Log (LimitCharacter);
		if (direction == 1)
		{
			// For example, with 8 girl bodies and LimitCharacter 6, posgirl can go no higher than
			// 2.
			if (posgirl < girls.Length - LimitCharacter)
			{
				girls [posgirl].SetActive (false);
				posgirl++;
				// Each body must contain these exact armature paths, so the rebuilt hair, wings
				// and hat lists belong to the body now shown.
				HairsCollection = girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head/HairsCollection").gameObject;
				AddGirlsFirtsHair ();
				GenerateHairCollectionGirl ();
				WingsCollection=  girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/WingsMochilas").gameObject;
				girlsWings = GenereateItems (WingsCollection);
				HatsCollection=girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head/HatsCollection").gameObject;
				HatsGirl = GenereateItems (HatsCollection);
				// The indices go back to 0 because the lists were rebuilt. Index 0 of hair is the
				// body's own "Hair", which is already active, while all wings and hats start
				// hidden.
				ResetItemSelected ();
				girls [posgirl].SetActive (true);
			}
		} else 
		{
			if (posgirl > 0)
			{
				girls [ posgirl].SetActive (false);
				posgirl--;
				HairsCollection = girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head/HairsCollection").gameObject;
				AddGirlsFirtsHair ();
				GenerateHairCollectionGirl ();
				WingsCollection=  girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/WingsMochilas").gameObject;
				girlsWings = GenereateItems (WingsCollection);
				HatsCollection=girls [ posgirl].transform.Find ("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head/HatsCollection").gameObject;
				HatsGirl = GenereateItems (HatsCollection);
				ResetItemSelected ();
				girls [posgirl].SetActive (true);
			}


		}
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
	}
	
	/// <summary>
	/// Enables Character and CharacterControllerUser only on the currently chosen body of the
	/// current gender.
	/// </summary>
	public void PlayGame()
	{
		if (currentGender == 0)
		{
			girls [ posgirl].GetComponent<Character> ().enabled =	true;
			girls [ posgirl].GetComponent<CharacterControllerUser> ().enabled =	true;
		} else 
		{
		
			boys [ posboy].GetComponent<Character> ().enabled = true;
			boys [ posboy].GetComponent<CharacterControllerUser> ().enabled =	true;
			
		} 
		MenuGame.ActiveMenu (true);
		GameState.Instance.Create2DSound (GameState.Instance.AudioClicMenu, 90f, 110f, 1f);
	}
	
	
	/// <summary>
	/// Body 0 of each gender supplies the reset pose, and that pose is used for whichever body is
	/// chosen later.
	/// </summary>
	void SetInitialPosition()
	{
		posGirlOriginal 			= girls[0].transform.position;
		rotationGirlOriginal 		= girls[0].transform.rotation;
		posBoyOriginal 				= boys[0].transform.position;
		rotationBoyOriginal 		= boys[0].transform.rotation;
	}
	
	/// <summary>
	/// Resets both chosen bodies to the stored pose. The Slerp starts from this selector's rotation
	/// and uses Time.time as its factor. Slerp clamps the factor to 1, so after the first second of
	/// play it gives the stored rotation outright. Character is turned off and on, MoveVector is
	/// cleared, and CharacterControllerUser is left disabled.
	/// </summary>
	public void resetPositionPlay()
	{
		boys [ posboy].transform.position = posBoyOriginal;
		boys[posboy].transform.rotation = Quaternion.Slerp(transform.rotation, rotationBoyOriginal, Time.time * 1.0F);
		boys[posboy].GetComponent<Character> ().enabled = false;
		boys[posboy].GetComponent<CharacterControllerUser> ().enabled = false;
		boys[posboy].GetComponent<Character> ().enabled =true;
		girls[posgirl].GetComponent<Character> ().MoveVector = Vector3.zero;
		girls [ posgirl].GetComponent<Character> ().enabled = false;
		girls [ posgirl].GetComponent<CharacterControllerUser> ().enabled =	false;
		girls [ posgirl].GetComponent<Character> ().enabled =	true;
		girls[posgirl].GetComponent<Character> ().MoveVector = Vector3.zero;
		girls [ posgirl].transform.position = posGirlOriginal;
		girls[posgirl].transform.rotation = Quaternion.Slerp(transform.rotation, rotationGirlOriginal, Time.time * 1.0F);
	}
	
	/// <summary>
	/// Forcing currentGender to 1 makes SwitchCharacter take its girl branch, so this always ends
	/// on the girl view.
	/// </summary>
	public void RestarSelection()
	{
		currentGender = 1;
		SwitchCharacter ();
		boys[posboy].SetActive(false);
		girls [ posgirl].SetActive (true);
	}
	
	void ResetItemSelected()
	{
		currentgirlhair		= 0;
		currentGirlHat		= 0;
		currentWingGirl		= 0;
	}
	
	/// <summary>
	/// Only the input component of the current body is toggled; Character keeps its state.
	/// </summary>
	public void EnableCharacter(bool action)
	{
		if (currentGender == 0)
		{
			girls[posgirl].GetComponent<CharacterControllerUser> ().enabled = action;		
		} else 
		{
			boys[posboy].GetComponent<CharacterControllerUser> ().enabled = action;
		}
	}
	
	public void SetPositionCurrentCharacter(Transform place)
	{
		
		if (currentGender == 0) {
			girls [posgirl].transform.position = place.position;
		} else 
		{
			boys [posboy].transform.position = place.position;
		}
	}
	
}
