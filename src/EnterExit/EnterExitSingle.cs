/*
 * Lets the player get into and out of one car. A trigger around the car remembers the tagged
 * player object while it is inside, and Update runs entry, exit, lights and camera handling in
 * that order. Entering hides the player, switches to the car camera and UI, and enables the car's
 * control, physics and audio scripts. Exiting reverses this and moves the player to the child
 * SpawnPoint. The menu's third-person setting decides which on-foot GUI and camera are swapped.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
namespace EnterExit
{
	public class EnterExitSingle : MonoBehaviour
	{
		public GameObject CammaraAuto;
		public GameObject CammaraAutoOutside;
		public GameObject GUIPrincipal;
		public GameObject GUIPrincipalThirdPerson;
		public GameObject UIMobilPrincipal;
		public GameObject UIMobil;
		public string playertagname;
		public float Timetoinsure;
		public GameObject Auto;
		public bool isinvehicle;
		public GameObject Human;
		public bool firetag;
		public CarUserControl Script;
		public CarController AutoScript;
		public CarAudio AutoScriptSound;
		public bool salirmovil;
		public bool entrar;
		public GameObject LucesAuto;
		public MenuGame menu;
		public GameObject CamaraThirdPerson;
		/// <summary>
		/// It is cleared at the end of every Update, so a true value lasts at most until the next
		/// frame.
		/// </summary>
		public bool isMiniGame; 
		void Start()
		{
			isinvehicle = false;
			Script = Auto.GetComponent<CarUserControl>();
			AutoScript = Auto.GetComponent<CarController>();
			AutoScriptSound = Auto.GetComponent<CarAudio>();

		}



		// Update is called once per frame
		void Update()
		{
			Entering();
			Exiting();
			Luces();
			Camara();

			if(isMiniGame)
            {
				isMiniGame = false;
            }
		}

		void Exiting()
		{
			// F, the exit button or Escape gets out and restores the on-foot GUI and camera.
			if (isinvehicle && (Input.GetKeyDown(KeyCode.F) || salirmovil || Input.GetKeyDown(KeyCode.Escape)))
			{
				salirmovil = false;
				Human.transform.position = GetComponentInChildren<SpawnPoint>().transform.position;

				UIMobil.SetActive(false);
				CammaraAuto.SetActive(false);
				CammaraAutoOutside.SetActive(false);
				Script.enabled = false;
				AutoScript.enabled = false;
				AutoScriptSound.enabled = false;
				if (menu.thidpersongame)
				{
					CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse X");
					CrossPlatformInputManager.UnRegisterVirtualAxis("Mouse Y");
					CamaraThirdPerson.SetActive(true);
					GUIPrincipalThirdPerson.SetActive(true);
					Human.GetComponent<CharacterControllerUser>().enabled = true;
				}
				else
				{
					GUIPrincipal.SetActive(true);
					UIMobilPrincipal.SetActive(true);
				}
				
				Human.SetActive(true);

				isinvehicle = false;


			}
		}
		void Luces()
		{
			if (isinvehicle && Input.GetKeyDown(KeyCode.L))
			{

				if (LucesAuto.activeSelf == false)
				{
					LucesAuto.SetActive(true);

				}
				else
				{
					LucesAuto.SetActive(false);
				}
			}
		}

		void Camara()
		{
			if (isinvehicle && Input.GetKeyDown(KeyCode.C))
			{

				if (CammaraAuto.activeSelf == true)
				{
					CammaraAutoOutside.SetActive(true);
					CammaraAuto.SetActive(false);
				}
				else
				{
					CammaraAutoOutside.SetActive(false);
					CammaraAuto.SetActive(true);
				}
			}
		}
		void Entering()
		{
			// entrar, set by entrarMovil, stays true until an entry actually happens, so a button
			// press made outside the trigger carries over to the moment the player walks in.
			if (firetag == true && isinvehicle == false && (Input.GetKeyDown(KeyCode.F) || entrar || CrossPlatformInputManager.GetButtonUp("Talk")))
			{

				if (menu.thidpersongame)
				{
					Human.GetComponent<CharacterControllerUser>().enabled = false;
					GUIPrincipalThirdPerson.SetActive(false);
					CamaraThirdPerson.SetActive(false);
				}
				else
				{
					GUIPrincipal.SetActive(false);
					UIMobilPrincipal.SetActive(false);
				}
				
				entrar = false;
				Human.SetActive(false);
				CammaraAuto.SetActive(true);
				UIMobil.SetActive(true);
				Script.enabled = true;
				AutoScript.enabled = true;
				AutoScriptSound.enabled = true;
				// isinvehicle only turns true after Timetoinsure seconds. Exiting runs right after
				// in the same Update, so the F press that entered cannot also exit, and exit input
				// is ignored during the wait.
				StartCoroutine(Waiting());
				Human.transform.position = GetComponentInChildren<SpawnPoint>().transform.position;

			}
		}

		IEnumerator Waiting()
		{
			yield return new WaitForSeconds(Timetoinsure);
			isinvehicle = true;
		}

		public void OnTriggerEnter(Collider other)
		{

			// Only the tag is checked, and the entering object becomes Human, so the last tagged
			// object to enter is the one moved in and out.
			if (other.tag == playertagname)
			{
				firetag = true;
				Human = other.gameObject;
			}
		}



		public void OnTriggerExit(Collider other)
		{
			if (other.tag == playertagname)
			{
				firetag = false;
				Human = null;
			}
		}

		/// <summary>
		/// Sets the flag for a UI exit button; Exiting consumes it on the next frame the player is
		/// in the car.
		/// </summary>
		public void salirMovil()
		{
			salirmovil = true;
		}

		public void entrarMovil()
		{
			entrar = true;
		}

		/// <summary>
		/// Same toggle as pressing C, but without the isinvehicle check.
		/// </summary>
		public void CamaraMovil()
		{

			if (CammaraAuto.activeSelf == true)
			{
				CammaraAutoOutside.SetActive(true);
				CammaraAuto.SetActive(false);
			}
			else
			{
				CammaraAutoOutside.SetActive(false);
				CammaraAuto.SetActive(true);
			}


		}

		public void LucesMovil()
		{

			if (LucesAuto.activeSelf == false)
			{
				LucesAuto.SetActive(true);

			}
			else
			{
				LucesAuto.SetActive(false);
			}

		}
	}
}
