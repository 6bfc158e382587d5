/*
 * Drives the in-game HUD and its overlay panels, and moves a session's score and coins into
 * PlayerPrefs. Gun and other scripts reach it through the static instance set in Awake. While play
 * runs they call showtarget, showAmmo, increseScore and increseCoin, and when it ends they call
 * GameOver or seasonscomplete. Session totals stay in the coin and score fields until an exit path
 * adds them to the stored "coin" and "score" keys: restart, home, map from pause, GameOver or
 * seasonscomplete. Pausing and GameOver stop play by setting Time.timeScale to 0, and restart,
 * home and map set it back to 1 before loading a scene.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class GameGUI : MonoBehaviour {

	[Header("GamePlay Panel")]
	public GameObject play_panel;
	public Text target_text;
	public Text ammo_text;
	public Text coin_text, scores_text;

	/// <summary>
	/// Session-only totals that start at zero with each scene load and are added to the stored keys
	/// on exit; buybulletspressed is the one place that lowers coin.
	/// </summary>
	int coin, score;

	public GameObject dog_image;
	/// <summary>
	/// Score thresholds read by openlevel2_maps; reaching entry i moves map_state2 from i to i + 1.
	/// </summary>
	public int[] map2_scores;

	//pause panel GUIs
	[Header("Pause Panel")]
	public GameObject pause_panel;
	/// <summary>
	/// Set by pausePressed and cleared by resumePressed; mappressed reads it to decide whether to
	/// bank the session.
	/// </summary>
	public bool is_pause;

	//gameover panel GUIs
	[Header("GameOver Panel")]
	public GameObject gameover_panel;
	public GameObject gameover_lowbullets_panel;
	/// <summary>
	/// Counts empty-gun game overs, so the buy-bullets offer appears at most once per scene.
	/// </summary>
	int gameovercount;

	//season complete panel
	[Header("GameComplete Panel")]
	public GameObject seasoncomplete_panel;
	public GameObject allseasoncomplete_panel;

	//States Panel
	[Header("States Panel")]
	public GameObject states_panel;
	public Text statebullet_text, statecoin_text, stateBonuscoin_text, stateduck_text, statetime_text;

	[Header("GunUpdate Panel")]
	public GameObject gunupdate_panel;
	public GameObject gun_panel;

	public GameObject gunupdatecoin;
	public Text gunupdatecointext;

	//for instruction game
	bool isfirsttime = true;

	//common for shop
	[Header("InAppPurchase Panel")]
	public GameObject inappPurchase_panel;
	[Header("LowCoins Panel")]
	public GameObject lowcoins_panel;
	[Header("FreeCoins Panel")]
	public GameObject freecoins_panel;
	public GameObject rateusbtns, norateusbtns;

	public string rateUs_url;
	public string more_url;

	//whistle
	[Header("Whistle Panel")]
	public GameObject whistle_popup;
	public GameObject whistle;
	public AudioClip whistlesound;
	/// <summary>
	/// Starts true, so enableWhistlePopup shows nothing until disablewhistlePopup has cleared it.
	/// </summary>
	[HideInInspector]
	public bool is_whistle = true;

	//popups
	[Header("PopUps Panel")]
	public GameObject start_popup;

	public GameObject warning;
	public Text warning_text;
	public GameObject dontshoot;

	public GameObject videorewardpopup;

	//====================================
	[Header("Others")]
	public Gunsetting gunsetting;

	public AudioClip fire_sound;
	/// <summary>
	/// Static, so it outlives the instance; Start resets it to false on each scene load.
	/// </summary>
	public static bool is_gameover = false;
	public static GameGUI instance;
	
	//gun
	Gun gun;


	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
	// Interstitial 0 is requested early so the restart, home and map paths can show it once
	// IsLoaded reports it ready.
	AdsManager.instance.loadInterstitial(0);
		is_gameover = false;
		// The Gun from Gunsetting is cached for shootPressed, which forwards the on-screen fire
		// button to it.
		gun = gunsetting.getGun();
		coin_text.text = "0";
		setsound();

		
		
			VideoAds.instance.loadad();
		
	}

	public void showtarget(int total, int killed)
	{

		target_text.text = killed + "/" + total;
	}

	public void showAmmo(int ammo)
	{
		ammo_text.text = ammo.ToString();
	}

	public void increseCoin(int coin)
	{
		this.coin += coin;
		coin_text.text = this.coin.ToString();
	}

	/// <summary>
	/// Each call shows the dog image and schedules its hiding after 4 s. Invoke runs on scaled
	/// time, so a pause keeps the image up. On level 1 every gain re-checks the map-2 thresholds.
	/// </summary>
	public void increseScore(int score)
	{
		this.score += score;
		scores_text.text = this.score.ToString();
		dog_image.SetActive(true);
		Invoke("off_dogimage", 4f);
		if (PlayerPrefs.GetInt("selected_level") == 1)
		{
			openlevel2_maps(this.score);
		}
	}

	void off_dogimage()
	{
		dog_image.SetActive(false);
	}

	/// <summary>
	/// Advances map_state2 by at most one step per call: step i needs the score at or above
	/// map2_scores[i] while both map_state2 and position equal i. With map2_scores {50, 120},
	/// map_state2 = position = 0 and score 55, map_state2 becomes 1 and the loop stops; a score of
	/// 40 changes nothing. seasonscomplete is scheduled through Invoke rather than called at once.
	/// </summary>
	void openlevel2_maps(int score)
	{

		for (int i = 0; i < map2_scores.Length; i++)
		{
			if (score >= map2_scores[i] && (PlayerPrefs.GetInt("map_state2") == i) && (PlayerPrefs.GetInt("position") == i))
			{
				PlayerPrefs.SetInt("map_state2", i + 1);
				Invoke("seasonscomplete", 0f);
				break;
			}
		}


	}


	public void pausePressed()
	{
		// A timeScale of 0 also halts scaled-time Invokes such as the dog image and the
		// don't-shoot hint.
		Time.timeScale = 0;
		play_panel.SetActive(false);
		pause_panel.SetActive(true);
		is_pause = true;
	}

	public void resumePressed()
	{
		Time.timeScale = 1;
		play_panel.SetActive(true);
		pause_panel.SetActive(false);
		is_pause = false;
	}

	public void restartPressed()
	{
		// On level 0 only, the stored wave_no is lowered by one before the scene reloads.
		if (PlayerPrefs.GetInt("selected_level") == 0)
		{
			PlayerPrefs.SetInt("wave_no", PlayerPrefs.GetInt("wave_no") - 1);

		}
			
		


		//=========
		if (AdsManager.instance.interstitials[0].IsLoaded())
 		   {  AdsManager.instance.showInterstitial(0);
			  
			   FirebaseAnalytics.LogEvent("Restart_ad","ad",1);
			 
		   }
		

		// Time is restored before reloading because timeScale is global and persists across scene
		// loads.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);
		PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void homePressed()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("show_map", 0);
		if(PlayerPrefs.GetInt("selected_level")==0)
			{
			// Quit events name the level and its wave or map step; level 0 at wave 3 logs
			// "L1_W3_quit".
			FirebaseAnalytics.LogEvent("L1_W"+PlayerPrefs.GetInt("wave_no")+"_quit","quit",1);
			}
		else
			{
				FirebaseAnalytics.LogEvent("L2_W"+PlayerPrefs.GetInt("map_state2")+"_quit","quit",1);
			}

		PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);
		PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin);

		
		// LoadScene takes effect at the end of the frame, so the interstitial check below still
		// runs in this call.
		SceneManager.LoadScene(1);

		if (AdsManager.instance.interstitials[0].IsLoaded())
 		   {  AdsManager.instance.showInterstitial(0);
			  
			   FirebaseAnalytics.LogEvent("Home_ad","ad",1);
		   }
	}
	public void mappressed()
	{
		Time.timeScale = 1;
		// GameOver and seasonscomplete already add the session to the stored keys. Banking here
		// only from pause keeps a later map press from adding it twice.
		if (is_pause)
		{
			PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin);
		}

		SceneManager.LoadScene(1);

		if (AdsManager.instance.interstitials[0].IsLoaded())
 		   {  AdsManager.instance.showInterstitial(0);
			  
			  
		   }
	}

	public void GameOver()
	{
		is_gameover = true;
		// The first game over in a scene with the gun empty offers bullets. A later one, or one
		// with ammo left such as a second bird hit, goes straight to the plain panel.
		if (Gun.ammo == 0 && gameovercount == 0)
		{
			gameovercount++;
			gameover_lowbullets_panel.SetActive(true);
		}
		else
		{
			gameover_panel.SetActive(true);
		}
		// Past map_state 2, the upgrade panel is added when the selected gun's stored range or
		// grip is not yet 3.
		if (PlayerPrefs.GetInt("map_state") > 2)
		{
			if (PlayerPrefs.GetInt("selected_gun") == 0)
			{
				if (PlayerPrefs.GetInt("range1") != 3 || PlayerPrefs.GetInt("grip1") != 3)
				{
					gunupdate_panel.SetActive(true);
				}
			}
			else
			{
				if (PlayerPrefs.GetInt("range2") != 3 || PlayerPrefs.GetInt("grip2") != 3)
				{
					gunupdate_panel.SetActive(true);
				}
			}
		}
		play_panel.SetActive(false);
		Time.timeScale = 0;
		PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);
		PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin);
	}

	public void buybulletspressed()
	{

		// The 200-coin check uses the stored total, which already holds this session's coins after
		// GameOver. Example: 100 stored before play and 300 earned, so GameOver stores 400. The
		// purchase leaves 200, coin drops to 100, and the undo below leaves 100 stored while 100
		// stays with the session.
		if (PlayerPrefs.GetInt("coin") >= 200)
		{
			Gun.ammo = 5;
			showAmmo(Gun.ammo);
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - 200);
			// Session coin floors at 0 when part of the 200 came from earlier savings.
			if (coin - 200 < 0)
			{
				coin = 0;
			}
			else
			{
				coin = coin - 200;
			}
			coin_text.text = coin.ToString();
			// Undoes the banking GameOver did for the coins the session keeps and for the score,
			// since the session resumes and will bank again.
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - coin);
			PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") - score);

			// Play resumes with 5 rounds: the offer panels close, the play panel returns and time
			// runs again.
			gunupdatecoin.SetActive(false);
			gameover_lowbullets_panel.SetActive(false);
			play_panel.SetActive(true);
			is_gameover = false;
			Time.timeScale = 1f;
		}
		else
		{
			// Without 200 stored coins, the stored total is shown together with the low-coins
			// panel.
			gunupdatecoin.SetActive(true);
			gunupdatecointext.text = PlayerPrefs.GetInt("coin").ToString();
			lowcoins_panel.SetActive(true);
		}
	}

	public void nopressed()
	{
		// Declining the offer switches to the ordinary game-over panel; GameOver has already
		// banked the session.
		gameover_lowbullets_panel.SetActive(false);
		gameover_panel.SetActive(true);
	}

	public void seasonscomplete()
	{
		// Sets is_gameover, banks the session and shows the panel for the level, leaving timeScale
		// as it is. On level 0, a wave_no of 7 or more shows the all-seasons panel. map_state only
		// ever rises to wave_no, so replaying an earlier wave keeps the higher unlock.
		play_panel.SetActive(false);
		is_gameover = true;
		PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);
		PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + coin);
		if (PlayerPrefs.GetInt("selected_level") == 0)
		{
			if (PlayerPrefs.GetInt("wave_no") >= 7)
			{
				allseasoncomplete_panel.SetActive(true);
			}
			else
			{
				seasoncomplete_panel.SetActive(true);
			}
			if (PlayerPrefs.GetInt("wave_no") > PlayerPrefs.GetInt("map_state"))
			{
				PlayerPrefs.SetInt("map_state", PlayerPrefs.GetInt("wave_no"));
			}
		FirebaseAnalytics.LogEvent("L1_W"+PlayerPrefs.GetInt("wave_no")+"_pass","pass",1);
		}
		
		else
		{
			seasoncomplete_panel.SetActive(true);
		FirebaseAnalytics.LogEvent("L2_W"+PlayerPrefs.GetInt("map_state2")+"_pass","pass",1);
		}
		// showstates runs after banking, so its level-0 bonus is added to the store separately.
		showstates();
	}

	public void seasonload()
	{
		// Loads scene 1 without touching timeScale.
		SceneManager.LoadScene(1);


		if (AdsManager.instance.interstitials[0].IsLoaded())
 		   {  AdsManager.instance.showInterstitial(0);
			  
			   FirebaseAnalytics.LogEvent("Cont_ad","ad",1);
		   }
	}

	public void map2()
	{
		// The OpenMap2 flag is stored before leaving, for the loaded scene to read.
		PlayerPrefs.SetInt("OpenMap2", 1);
		seasonload();
	}

	void showstates()
	{
		// Bullets fired come from Gun.bullet_count. The level-0 bonus is 5 coins per unused round,
		// so 3 rounds left show and store 15. The duck count is score / 5 because Gun adds 5 score
		// per duck. Time is seconds since load rounded up, so 41.2 s shows 42 s.
		states_panel.SetActive(true);
		statebullet_text.text = Gun.bullet_count.ToString();
		statecoin_text.text = coin.ToString();
		if (PlayerPrefs.GetInt("selected_level") == 0)
		{
			stateBonuscoin_text.text = (Gun.ammo * 5).ToString();
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + (Gun.ammo * 5));
		}
		stateduck_text.text = (score / 5).ToString();
		statetime_text.text = Mathf.Ceil(Time.timeSinceLevelLoad).ToString() + " s";
	}

	public void gunupdatepressed()
	{
		gun_panel.SetActive(true);
		// selected_gun 0 opens the Gun 1 page, any other value opens Gun 2; both are found by
		// hierarchy path under the Canvas.
		if (PlayerPrefs.GetInt("selected_gun") == 0)
		{
			GameObject.Find("Canvas/Gun Panel/Gun 1").SetActive(true);
		}
		else
		{
			GameObject.Find("Canvas/Gun Panel/Gun 2").SetActive(true);
		}
		gunupdatecoin.SetActive(true);
	}

	//inappdpurchase
	public void IAPpressed()
	{
		inappPurchase_panel.SetActive(true);
	}
	public void purchasecoinpressed(int index)
	{
		// The shop button's product index is passed on unchanged.
		InappPurchase.instance.purchaseProduct(index);
	}


	//freecoinspressed
	public void freecoinpressed()
	{
		// The Rate flag, set by rateus_pressed, swaps in the button set that offers no rating
		// reward.
		if (PlayerPrefs.GetInt("Rate") == 1)
		{
			norateusbtns.SetActive(true);
			rateusbtns.SetActive(false);
		}
		else
		{
			norateusbtns.SetActive(false);
			rateusbtns.SetActive(true);
		}
		freecoins_panel.SetActive(true);
	}
	public void rateus_pressed()
	{
		Application.OpenURL(rateUs_url);

		// Coins are granted on the first tap only. The "Rate" flag also swaps the buttons the next
		// time the panel opens.
		if (PlayerPrefs.GetInt("Rate") == 0)
		{
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 15);
			gunupdatecointext.text = PlayerPrefs.GetInt("coin").ToString();
		}
		PlayerPrefs.SetInt("Rate", 1);
	}

	public void install_pressed()
	{
		Application.OpenURL(more_url);
		// The 15 coins are added once; "Install" records them.
		if (PlayerPrefs.GetInt("Install") == 0)
		{
			PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 15);
			gunupdatecointext.text = PlayerPrefs.GetInt("coin").ToString();
			PlayerPrefs.SetInt("Install", 1);
		}
	}

	public void openfacebook()
	{

		Social.instance.shareOnfacebook();
	}

	public void opentwitter()
	{
		Social.instance.shareOntwitter();
	}

	public void enableWhistlePopup()
	{
		// The popup shows only after disablewhistlePopup has cleared is_whistle, and the whistle
		// animator leaves idle.
		if (!is_whistle)
		{

			whistle.GetComponent<Animator>().SetBool("idle", false);

			whistle_popup.SetActive(true);
		}
	}

	public void disablewhistlePopup()
	{
		whistle.GetComponent<Animator>().SetBool("idle", true);
		whistle_popup.SetActive(false);
		is_whistle = false;
	}

	public void whristlePressed()
	{
		// disablewhistlePopup clears is_whistle, so it is set back to true afterwards to keep the
		// popup from reopening. Dismissing without pressing leaves it false, so the popup can
		// return.
		disablewhistlePopup();
		GetComponent<AudioSource>().PlayOneShot(whistlesound);
		is_whistle = true;
	}

	public void enable_startpopup()
	{
		// Shown once per scene and only on level 0. The 10 s auto-hide runs on scaled time, so it
		// waits while paused.
		if (isfirsttime && PlayerPrefs.GetInt("selected_level") == 0)
		{
			start_popup.SetActive(true);

			Invoke("disable_startpopup", 10f);
			isfirsttime = false;
		}
	}

	void disable_startpopup()
	{
		start_popup.SetActive(false);
	}

	void enablewarning(string msg)
	{

		warning_text.text = msg;
		warning.SetActive(true);

	}

	void disableWarning()
	{
		print("disbale warning");
		warning.SetActive(false);
	}

	//don,t shoot
	public void show_dontshoot()
	{
		dontshoot.SetActive(true);
		// The hint hides itself after 3 s of scaled time.
		Invoke("off_dontshoot", 3f);
	}
	public void off_dontshoot()
	{
		dontshoot.SetActive(false);
	}

	//videoad
	public void showvideoad()
	{
		VideoAds.instance.showad();
	}
	public void showvideorewardpopup()
	{

		videorewardpopup.SetActive(true);
		// Adds 20 coins straight to the stored total, not to the session, and shows the new total.
		PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 20);
		gunupdatecoin.SetActive(true);
		gunupdatecointext.text = PlayerPrefs.GetInt("coin").ToString();
	}

	public void firesound(){
		GetComponent<AudioSource>().PlayOneShot(fire_sound);
	}

	public void shootPressed(){
		gun.shootPressed();
	}

	void setsound(){
		
		// An absent "sound" key reads as 0, so sound stays off until the key holds a nonzero
		// value. Both this object's AudioSource and the dog image's are switched.
		if(PlayerPrefs.GetInt("sound")==0){
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().volume = 0;
			dog_image.GetComponent<AudioSource>().enabled = false;
		}else{
			GetComponent<AudioSource>().Play();
			GetComponent<AudioSource>().volume = 1;
			dog_image.GetComponent<AudioSource>().enabled = true;
		}
	}
}
