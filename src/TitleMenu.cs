/*
 * Runs the title screen. Awake looks up the menu's UI objects by name into static fields, seeds
 * missing saved values and places the camera according to the last scene, so the static helpers
 * only work after it has run. Start records that camera position as the rest point, shows the
 * saved bank counts and pauses the snow. Update then sways the camera around the rest point with
 * device tilt while CamCanMove is set. OpenInfoWindow and ShowInfoPanel show a timed message
 * panel, and infoShown makes sure only the newest message hides it.
 */
using UnityEngine;
using System.Collections;

public class TitleMenu : MonoBehaviour
{

		public GameObject UITitleMenu;
		public GameObject UICustomiseMenu;
		public GameObject UIEconomy;
		public GameObject UIShop;

		public static GameObject UIInfoWindow;
		public static UILabel InfoLabel;
		public static GameObject InfoGetMoreCandyBtn;
		public static UILabel MenuTopScore;

		public static UILabel LabelSnowCanon;
		public static GameObject MenuTutorial;

		public static GameObject TheCamera;
		public static GameObject Snow;
		public static float camX, camY, camZ;

		private float moveBuff = 0.3f;
		public static bool CamCanMove = true;

		public static bool ShopIsOpen;

		public static TitleMenu Instance { get; private set; }

		public static int SnowCanonPresentPrice = 1500;
		public static int SnowCanonCandyPrice = 99;

		public static int ParisPresentPrice = 400;
		public static int ParisCandyPrice = 55;
		public static int EgyptPresentPrice = 800;
		public static int EgyptCandyPrice = 98;

		public static int UnlockParisScore = 100;
		public static int UnlockEgyptScore = 200;

		public static UILabel GUIPresentCount, GUICandyCount;

		public static GameObject ParisLocked;
		public static GameObject ParisUnLocked;
		public static GameObject EgyptLocked;
		public static GameObject EgyptUnLocked;
		public static UILabel ParisUnlockMessage;
		public static UILabel EgyptUnlockMessage;
		public static UICenterOnChild GridLevels;

		public static Transform Lapland;
		public static Transform Paris;
		public static Transform Egypt;

		private void Awake ()
		{
				Screen.showCursor = false;
				Instance = this;

				TheCamera = GameObject.Find ("Main Camera");
				Snow = GameObject.Find ("Snow Particles");

				// Restores normal time flow, because Time.timeScale carries over from the previous
				// scene.
				Time.timeScale = 1f;

				// Coming back from the game, the camera drops to y -4.28. Tweens with zero
				// duration instantly hide the title and shop and show the customise and economy
				// panels.
				if (SceneManager.getLastLevel () == "game") {
						TheCamera.transform.position = new Vector3 (TheCamera.transform.position.x, -4.28f, TheCamera.transform.position.z); 
						TweenAlpha.Begin (UITitleMenu, 0f, 0f);
						TweenAlpha.Begin (UIShop, 0f, 0f);
						TweenAlpha.Begin (UICustomiseMenu, 1f, 1f);
						TweenAlpha.Begin (UIEconomy, 1f, 1f); 
				} else {
						TheCamera.transform.position = new Vector3 (0.1f, 0.8f, -8.15f);
				}

				GUIPresentCount = GameObject.Find ("GUIPresentCount").GetComponent<UILabel> ();
				GUICandyCount = GameObject.Find ("GUICandyCount").GetComponent<UILabel> ();

				InfoLabel = GameObject.Find ("InfoLabel").GetComponent<UILabel> ();
				UIInfoWindow = GameObject.Find ("Panel - Info");

				InfoGetMoreCandyBtn = GameObject.Find ("InfoGetMoreCandyBtn");

				MenuTopScore = GameObject.Find ("MenuTopScore").GetComponent<UILabel> ();
				LabelSnowCanon = GameObject.Find ("LabelSnowCanon").GetComponent<UILabel> ();


				ParisLocked = GameObject.Find ("Locked - Paris");
				ParisUnLocked = GameObject.Find ("Unlocked - Paris");
				EgyptLocked = GameObject.Find ("Locked - Egypt");
				EgyptUnLocked = GameObject.Find ("Unlocked - Egypt");
				ParisUnlockMessage = GameObject.Find ("Paris Unlock Message").GetComponent<UILabel> ();
				EgyptUnlockMessage = GameObject.Find ("Egypt Unlock Message").GetComponent<UILabel> ();
				GridLevels = GameObject.Find ("GridLevels").GetComponent<UICenterOnChild> ();
				Lapland = GameObject.Find ("Lapland").GetComponent<Transform> ();
				Paris = GameObject.Find ("Paris").GetComponent<Transform> ();
				Egypt = GameObject.Find ("Egypt").GetComponent<Transform> ();

				MenuTutorial = GameObject.Find ("Panel - Menu Tutorial");
				// The panel is found while it is still active and only then hidden, because
				// GameObject.Find can't locate inactive objects.
				MenuTutorial.SetActive (false);


				#region Economy

				// Defaults are written only when a key is missing, so a new player starts with 0
				// presents and 10 candy while existing banks are kept.
				if (!PlayerPrefs.HasKey ("BankPresents"))
						PlayerPrefs.SetInt ("BankPresents", 0);

				if (!PlayerPrefs.HasKey ("BankCandy"))
						PlayerPrefs.SetInt ("BankCandy", 10);

				#endregion

				#region Top Score

				if (!PlayerPrefs.HasKey ("TopScore"))
						PlayerPrefs.SetInt ("TopScore", 0);

				MenuTopScore.text = "Top Score: " + PlayerPrefs.GetInt ("TopScore");
				
				#endregion
		}

		// Use this for initialization
		void Start ()
		{

				// This must follow Awake's camera placement, because camX, camY and camZ become
				// the centre that Update sways around.
				GetCamPos ();
				UpdateEconomy ();
				Snow.particleSystem.Pause ();

				// The tutorial panel appears whenever no MenuTutorial key is saved.
				if (!PlayerPrefs.HasKey ("MenuTutorial"))
						MenuTutorial.SetActive (true);

				AudioListener.volume = 1f;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (CamCanMove) {			
						// Tilt offsets the rest point by 0.3 per unit of acceleration, so an x of
						// 0.5 shifts 0.15. A Lerp factor of 0.1 covers a tenth of the gap each
						// frame, which smooths sensor jitter.
						TheCamera.transform.position = Vector3.Lerp (TheCamera.transform.position, new Vector3 (camX + Input.acceleration.x * moveBuff, camY + Input.acceleration.y * moveBuff, camZ), 0.1f);

				}
		}

		#region CameraFunctions

		public static void GetCamPos ()
		{
				camX = TheCamera.transform.position.x;
				camY = TheCamera.transform.position.y;
				camZ = TheCamera.transform.position.z;
		}

		/// <summary>
		/// Clearing the flag leaves the camera where it is. If the camera is moved while paused,
		/// call GetCamPos before re-enabling, or it drifts back to the old rest point.
		/// </summary>
		public static void SetCamMove (bool canMove)
		{
				if (canMove) {
						CamCanMove = true;
				} else {
						CamCanMove = false;
				}
		}

		public static void SetSnow (bool play)
		{
				if (play) {
						Snow.particleSystem.Play ();
				} else {
						Snow.particleSystem.Pause ();
				}				
		}

		#endregion


		#region Functions

		/// <summary>
		/// Reads the banks straight from PlayerPrefs, so call this after any change to BankPresents
		/// or BankCandy to refresh the labels.
		/// </summary>
		public static void UpdateEconomy ()
		{
				GUIPresentCount.text = "" + PlayerPrefs.GetInt ("BankPresents");
				GUICandyCount.text = "" + PlayerPrefs.GetInt ("BankCandy");

				Debug.Log ("presents = " + PlayerPrefs.GetInt ("BankPresents"));
				Debug.Log ("candy = " + PlayerPrefs.GetInt ("BankCandy"));
		}

		public static void OpenInfoWindow (string message, bool GetMoreCandy = false)
		{
				InfoLabel.text = message;
				// The candy button is set on every call, so a button shown for an earlier message
				// never lingers.
				if (GetMoreCandy)
						InfoGetMoreCandyBtn.SetActive (true);
				else
						InfoGetMoreCandyBtn.SetActive (false);

				// ShowInfoPanel is static, so it runs on the scene's Instance.
				Instance.StartCoroutine (ShowInfoPanel ());
		}

		private static int infoShown;

		public static IEnumerator ShowInfoPanel ()
		{
				// Example: message A at 0 s gets 1 and message B at 2 s gets 2. At 3.5 s A's check
				// fails, so B stays up until 5.5 s.
				int shown = ++infoShown;
				TweenAlpha.Begin (UIInfoWindow, 0.5f, 1f);

				Debug.Log ("started coroutine");
				float timeDelay = 3.5f;

				yield return new WaitForSeconds (timeDelay);

				// Only the latest message fades the panel out, 3.5 s after it was shown.
				if (shown == infoShown)
						TweenAlpha.Begin (UIInfoWindow, 0.5f, 0f);
		}

		#endregion
}
