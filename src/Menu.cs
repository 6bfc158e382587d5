/*
 * Drives the main menu scene. Screen changes follow one pattern: hide ScreenTracer's current
 * screen, show the new panel and push it onto the history, so back navigation can undo the step.
 * Start rebuilds that history from PlayerPrefs flags, then lets popups stack on top. It also loads
 * the next scene behind a timed loading bar and awards coins. Coins, score, sound and one-shot
 * flags are all kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class Menu : MonoBehaviour {

	[Header("Menu")]
	public GameObject menupanel;
	public string rateuslink;
	public string morelink;
	public ScreenTracer screentracer;

	[Header("Exit")]
	public GameObject exitpanel;

	[Header("Location")]
	public GameObject locationpanel;

	[Header("Gun")]
	public GameObject gunpanel;

	[Header("Map")]
	public GameObject map1;
	public GameObject map2;

	[Header("Loading")]
	public GameObject loadingpanel;
	public Image loadingbar;
	AsyncOperation result;

	[Header("Free Coins")]
	public GameObject freecoinpanel;
	public GameObject rateusbtns;
	public GameObject norateusbtns;

	[Header("InAppPurchase")]
	public GameObject inAppPurchasepanel;

	[Header("Top Bar")]
	public Text scoretext;
	public Text cointext;
	public GameObject musicOnbtn;
	public GameObject musicoffbtn;

	[Header("PopUps")]
	public GameObject gunupdatesavailablepopup;
	public GameObject gunandloctionavailablepopup;
	public GameObject rateuspopup;
	public GameObject sharepopup;
	public GameObject videorewardpopup;

	void Start () {
		// checkmap must run first: it pushes the base screen, and later checks call currentscreen,
		// which peeks the history stack and needs an entry there.
		checkmap ();
		checkgunupdatesavailablepopup ();
		checkgunandlocationavailablepopup ();
		checkrateuspopup ();
		checksharepopup ();
		updatecointext ();
		updatescoretext ();
		checkmusic ();

		AdsManager.instance.showBanner ();
		AdsManager.instance.loadInterstitial (0);
		VideoAds.instance.loadad ();
	}

	//Main Menu btns
	public void playpressed()
	{
		// Hides the screen on top of the history before the location panel is pushed over it, so
		// back navigation can reveal it again.
		screentracer.currentscreen ().SetActive (false);
		screentracer.savelastscreen (locationpanel);
		locationpanel.SetActive (true);
	}

	public void rateuspressed()
	{
		Application.OpenURL (rateuslink);
	}

	public void morepressed()
	{
		Application.OpenURL (morelink);
	}

	public void testcoin()
	{
		// Adds 1000 coins straight to the saved balance and refreshes the label.
		PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 1000);
		updatecointext ();
	}

	//jump to exit
	public void exitpressed()
	{
		screentracer.currentscreen ().SetActive (false);
		exitpanel.SetActive (true);
		screentracer.savelastscreen (exitpanel);
	}

	//b btns
	public void yespressed()
	{
		Application.Quit ();
	}

	//back btns
	public void nopressed()
	{
		screentracer.backpressed ();
	}

	//jump to map screen
	public void gunnextscreenpressed()
	{
		// selected_level 0 goes to map1; any other value goes to map2.
		if (PlayerPrefs.GetInt ("selected_level") == 0) {
			screentracer.currentscreen ().SetActive (false);
			map1.SetActive (true);
			screentracer.savelastscreen (map1);
		} else {
			screentracer.currentscreen ().SetActive (false);
			map2.SetActive (true);
			screentracer.savelastscreen (map2);
		}
	}

	public void huntpressed()
	{
		loadingpanel.SetActive (true);
		// Disables the ScreenTracer so that Escape no longer navigates while the scene loads.
		screentracer.enabled = false;

		// The interstitial is shown only when it has already loaded; the scene load starts either
		// way.
		if (AdsManager.instance.interstitials[0].IsLoaded()) {
			AdsManager.instance.showInterstitial (0);

			FirebaseAnalytics.LogEvent ("Hunt_ad", "ad", 1);
		}
		loadnextscene ();
		// With show_map at 1, checkmap reopens the map rather than the menu the next time this
		// scene starts.
		PlayerPrefs.SetInt ("show_map", 1);
	}

	public void homebuttonpressed()
	{
		map1.SetActive (false);
		map2.SetActive (false);
	
		if (AdsManager.instance.interstitials[0].IsLoaded()) {
			AdsManager.instance.showInterstitial (0);

			FirebaseAnalytics.LogEvent ("Maphome_ad", "ad", 1);
		}
		menupanel.SetActive (true);

		// Pops the map off the history and pushes the menu, so the menu is on top when the flag is
		// cleared.
		screentracer.screenholder.Pop ();
		screentracer.savelastscreen (menupanel);

		PlayerPrefs.SetInt ("show_map", 0);
	}

	void checkmap()
	{
		// OpenMap2 is a one-shot flag that is cleared when read. If location2 is not 1, the
		// location panel is opened in place of the menu, with the menu under it in the history.
		if (PlayerPrefs.GetInt ("OpenMap2") == 1) {
			PlayerPrefs.SetInt ("OpenMap2", 0);
			if (PlayerPrefs.GetInt ("location2") == 1) {
				menupanel.SetActive (false);
				map2.SetActive (true);
				screentracer.savelastscreen (map2);
				PlayerPrefs.SetInt ("selected_level", 1);
			} else {
				screentracer.savelastscreen (menupanel);
				screentracer.savelastscreen (locationpanel);
				menupanel.SetActive (false);
				locationpanel.SetActive (true);
			}
		} else if (PlayerPrefs.GetInt ("show_map") == 0) {
			screentracer.savelastscreen (menupanel);
		} else {
			menupanel.SetActive (false);
			if (PlayerPrefs.GetInt ("selected_level") == 0) {
				map1.SetActive (true);
				screentracer.savelastscreen (map1);
			} else {
				map2.SetActive (true);
				screentracer.savelastscreen (map2);
			}
		}
	}

	//Loading Screen
	void loadnextscene()
	{
		loadingpanel.SetActive (true);
		if (PlayerPrefs.GetInt ("selected_level") == 0) {
			// The scene at build index 2 goes with selected_level 0 and index 3 with any other
			// value.
			result = SceneManager.LoadSceneAsync (2);
		} else {
			result = SceneManager.LoadSceneAsync (3);
		}
		// Holds the loaded scene back until startloading has filled the bar.
		result.allowSceneActivation = false;
		// Ticks every 0.05 seconds and adds 0.01 to the fill each tick, so an empty bar needs
		// about 100 ticks, roughly 5 seconds.
		InvokeRepeating ("startloading",0.05f, 0.05f);
		AdsManager.instance.bannerView.Hide ();
	}

	void startloading()
	{
		if (loadingbar.fillAmount >= 1) {
			CancelInvoke ("startloading");
			// Stops the repeating call and lets the waiting scene activate once the fill reaches
			// 1.
			result.allowSceneActivation = true;
		} else {
			loadingbar.fillAmount = loadingbar.fillAmount + 0.01f;
		}
	}


	//free coins
	public void freecoinpressed()
	{
		// The activeSelf guard keeps a second press from pushing the same panel onto the history
		// again.
		if (!freecoinpanel.activeSelf) {
			// Once Rate is 1, the rate buttons are swapped for the set without the rating reward.
			if (PlayerPrefs.GetInt ("Rate") == 1) {
				norateusbtns.SetActive (true);
				rateusbtns.SetActive (false);
			} else {
				norateusbtns.SetActive (false);
				rateusbtns.SetActive (true);
			}
			screentracer.currentscreen ().SetActive (false);
			freecoinpanel.SetActive (true);
			screentracer.savelastscreen (freecoinpanel);
		}
	}

	public void rateuscoinpressed()
	{
		Application.OpenURL (rateuslink);
		// The 15 coins are added when the link first opens. Rate = 1 then hides the rate buttons in
		// freecoinpressed.
		if (PlayerPrefs.GetInt ("Rate") == 0) {
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 15);
			updatecointext ();
		}

		PlayerPrefs.SetInt ("Rate", 1);
	}

	public void installcoinpressed()
	{
		Application.OpenURL (morelink);
		// The 15 coins are added once; "Install" records them.
		if (PlayerPrefs.GetInt ("Install") == 0) {
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 15);
			updatecointext ();
			PlayerPrefs.SetInt ("Install", 1);
		}
	}

	//inapp purchasing
	public void inAppPurchasepressed()
	{
		// The same guard as freecoinpressed, so the panel is pushed only once while it is open.
		if (!inAppPurchasepanel.activeSelf) {
			screentracer.currentscreen ().SetActive (false);
			inAppPurchasepanel.SetActive (true);
			screentracer.savelastscreen (inAppPurchasepanel);
		}
	}

	public void purchasecoinpressed(int index)
	{
		InappPurchase.instance.purchaseProduct (index);
	}

	//music
	public void musicpressed()
	{
		// Toggles between 1 and 0 and sets the volume of this GameObject's AudioSource to match.
		if (PlayerPrefs.GetInt ("sound") == 1) {
			musicoffbtn.SetActive (true);
			musicOnbtn.SetActive (false);
			GetComponent<AudioSource> ().volume = 0;
			PlayerPrefs.SetInt ("sound", 0);
		} else {
			musicoffbtn.SetActive (false);
			musicOnbtn.SetActive (true);
			GetComponent<AudioSource> ().volume = 1;
			PlayerPrefs.SetInt ("sound", 1);
		}
	}

	void checkmusic()
	{
		// A missing key reads as 0, which means sound off, so a first run sets it to 1 to start
		// with sound on.
		if (!PlayerPrefs.HasKey ("sound")) {
			PlayerPrefs.SetInt ("sound", 1);
		}

		if (PlayerPrefs.GetInt ("sound") == 0) {
			musicoffbtn.SetActive (true);
			musicOnbtn.SetActive (false);
			GetComponent<AudioSource> ().volume = 0;
		} else {
			musicoffbtn.SetActive (false);
			musicOnbtn.SetActive (true);
			GetComponent<AudioSource> ().volume = 1;
		}
	}

	public void leaderboardpressed()
	{
		Leaderboard.instance.openLeaderboard ();
	}

	public void updatecointext()
	{
		cointext.text = PlayerPrefs.GetInt ("coin").ToString();
	}

	public void updatescoretext()
	{
		scoretext.text = PlayerPrefs.GetInt ("score").ToString();
	}

	void checkgunupdatesavailablepopup()
	{
		// Setting gun_update to 1 means the popup is shown only the first time map_state is 2 or
		// higher.
		if (PlayerPrefs.GetInt ("map_state") >= 2 && PlayerPrefs.GetInt("gun_update") == 0) {
			PlayerPrefs.SetInt ("gun_update", 1);
			screentracer.currentscreen ().SetActive (false);
			gunupdatesavailablepopup.SetActive (true);
			screentracer.savelastscreen (gunupdatesavailablepopup);
		}
	}

	public void gotoupdategunpressed()
	{
		if (AdsManager.instance.interstitials [0].IsLoaded ()) {
			AdsManager.instance.showInterstitial (0);
		}
		// backpressed pops the popup and shows the screen under it, which is then hidden as the
		// gun panel is pushed.
		screentracer.backpressed ();
		screentracer.currentscreen ().SetActive (false);
		gunpanel.SetActive (true);
		screentracer.savelastscreen (gunpanel);
	}

	void checkgunandlocationavailablepopup()
	{
		// Fires only while gun2 holds -1; a missing key reads as 0 and does not match. Setting
		// gun2 and location2 to 0 keeps it from firing again.
		if (PlayerPrefs.GetInt ("map_state") >= 4 && PlayerPrefs.GetInt("gun2") == -1) {
			PlayerPrefs.SetInt ("gun2", 0);
			PlayerPrefs.SetInt ("location2", 0);
			screentracer.currentscreen ().SetActive (false);
			gunandloctionavailablepopup.SetActive (true);
			screentracer.savelastscreen (gunandloctionavailablepopup);
			print ("aaa");
		}
	}

	public void gotobuylocationpressed()
	{
		// Pops the popup first, so the location panel replaces the screen that was under it.
		screentracer.backpressed ();
		screentracer.currentscreen ().SetActive (false);
		locationpanel.SetActive (true);
		screentracer.savelastscreen (locationpanel);
		if (AdsManager.instance.interstitials [0].IsLoaded ()) {
			AdsManager.instance.showInterstitial (0);
		}
	}

	//rate us
	void checkrateuspopup()
	{
		// A missing Played key reads as 0, which also passes the % 5 test; for example 10 passes
		// and 7 fails.
		if (PlayerPrefs.GetInt ("Rate") == 0 && PlayerPrefs.GetInt ("Played") % 5 == 0) {
			
			// Unlike the other popups, the current screen is not hidden, so this popup is drawn
			// over it.
			rateuspopup.SetActive (true);
			screentracer.savelastscreen (rateuspopup);
		}
	}

	public void ratenowpressed()
	{
		// Both answers set Rate to 1, so checkrateuspopup never shows the popup again.
		PlayerPrefs.SetInt ("Rate", 1);
		screentracer.backpressed ();
		Application.OpenURL (rateuslink);
	}

	public void nothankspressed()
	{
		PlayerPrefs.SetInt ("Rate", 1);
		screentracer.backpressed ();
	}

	//share
	void checksharepopup()
	{
		// Every multiple of 7 plays passes the Played test, but Social is set to 1 here, so the
		// popup appears once.
		if (PlayerPrefs.GetInt ("Social") == 0 && PlayerPrefs.GetInt ("Played") % 7 == 0) {
			screentracer.currentscreen ().SetActive (false);
			sharepopup.SetActive (true);
			screentracer.savelastscreen (sharepopup);
			PlayerPrefs.SetInt ("Social", 1);
		}
	}

	public void openfacebook()
	{
		Social.instance.shareOnfacebook ();
	}

	public void opentwitter()
	{
		Social.instance.shareOntwitter ();
	}

	public void showvideorewardpopup()
	{
		screentracer.currentscreen ().SetActive (false);
		videorewardpopup.SetActive (true);
		screentracer.savelastscreen (videorewardpopup);
		// The 20 coins are granted as soon as the popup opens.
		PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 20);
		updatecointext ();
	}

	public void watchvideo()
	{
		VideoAds.instance.showad ();
	}
}
