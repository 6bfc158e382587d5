/*
 * Runs the front-end menu scene: it switches between UI panels, keeps all progress and currency in
 * PlayerPrefs, and finally loads a game scene. Awake writes a default for every missing key. Start
 * then opens either the main menu or, once a location has been chosen, the map for that location.
 * The main path goes menu, location, guns, map and hunt, and coins pay for location, gun, upgrade,
 * bullet and energy purchases along the way. Overlay panels return through the shared newscreen
 * field, with returnscreen saving it during a low-coin detour. Energy refills from a timestamp
 * that the hunt button stores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class MainMenu : MonoBehaviour {

    #region objects
    public GameObject reward_panel;
    public GameObject rateus_panel;
    public GameObject menu_panel;
    public GameObject exit_panel;

    public GameObject location_panel;

    public GameObject guns_panel;
	public GameObject bullets_panel;
	public GameObject buyBullets_panel;

    public GameObject map_panel;

	public GameObject getenergy_panel;
	public GameObject getcoin_panel;
	public GameObject inappPurchase_panel;
	public GameObject scores_panel;
	public GameObject lowcoin_panel;
	public GameObject loading_panel;

    public string rateUs_url;
    public string more_url;

    /// <summary>
    /// Panel that the back buttons of the energy, coin, purchase and bullet-shop overlays
    /// reactivate. Each navigation step updates it, and the low-coin buttons can point it at
    /// lowcoin_panel for a while.
    /// </summary>
    private GameObject newscreen;
    /// <summary>
    /// Parsed from the "time" key inside timecheck and used only there, together with final_time,
    /// to measure elapsed minutes.
    /// </summary>
    private System.DateTime initail_time;
    private System.DateTime final_time;
    /// <summary>
    /// True when this scene started with a location already selected. openlocks reads it to show
    /// the home button instead of the back button.
    /// </summary>
    private bool is_restart;
    #endregion

    #region start and reload    

	/// <summary>
	/// The set*_prefs calls must run before anything reads their keys. setmap_prefs comes before
	/// timecheck, so a fresh install has energy 7 and timecheck skips parsing "time". setallscores
	/// runs last so every label reads a key that exists.
	/// </summary>
	void Awake () {
		setmenu_prefs ();
		setsound ();
        setlocation_prefs();
        setgun_prefs();
		setbullet_prefs ();
		setmap_prefs ();
        timecheck();
		setallscores ();

		AdsManager.instance.bannerView.Show ();

        // "Played" counts each run of Awake. With "Rate" still 0, the rate popup appears when the
        // count reaches 5, 10, 15 and so on.
        PlayerPrefs.SetInt("Played", PlayerPrefs.GetInt("Played") + 1);
        if (PlayerPrefs.GetInt("Rate") == 0 && PlayerPrefs.GetInt("Played") % 5 == 0)
        {
            rateus_panel.SetActive(true);
        }
	}

	void Update () {
		
	}

    /// <summary>
    /// Runs after Awake, so "selected_level" already has its default of -1. It stays -1 only until
    /// a location button stores 0 or 1, and every later load of this scene opens straight on the
    /// map for that location.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("selected_level") == -1)
        {
            menu_panel.SetActive(true);
            is_restart = false;
        }
        else
        {
            // Must be set before openlocks, which reads it to choose between the home and back
            // buttons.
            is_restart = true;
            map_panel.SetActive(true);
            newscreen = map_panel;
            openlocks();
            map_panel.SetActive(true);
            updatesCheck();
            timecheck();
        }
    }
    #endregion

    #region reward button click
	/// <summary>
	/// Besides the two default balances, it sets newscreen to the menu, so overlays opened before
	/// any navigation return there.
	/// </summary>
	void setmenu_prefs()
    {
        if (!PlayerPrefs.HasKey("coin"))
        {
            PlayerPrefs.SetInt("coin", 0);
        }
        if (!PlayerPrefs.HasKey("score"))
        {
            PlayerPrefs.SetInt("score", 0);
        }
        newscreen = menu_panel;
    }
	public void claim_pressed()
    {
        reward_panel.SetActive(false);
        menu_panel.SetActive(true);
        scores_panel.SetActive(true);
    }
    #endregion

    #region menu button

    /// <summary>
    /// locationcheck runs before the panel appears, so lock icons, unlock notices and the coin
    /// label already match the stored state.
    /// </summary>
    public void playPressed()
    {
        menu_panel.SetActive(false);
        locationcheck();
        location_panel.SetActive(true);
        newscreen = location_panel;
        timecheck();
    }

    public void morePressed()
    {
        Application.OpenURL(more_url);
    }

    public void rateusPressed()
    {
        Application.OpenURL(rateUs_url);
    }

    /// <summary>
    /// The scores bar is hidden with the menu, and exitno_pressed shows both again.
    /// </summary>
    public void ExitPressed()
    {
        exit_panel.SetActive(true);
        menu_panel.SetActive(false);
        scores_panel.SetActive(false);
    }
    public void exityes_pressed()
    {
        Application.Quit();
    }
    public void exitno_pressed()
    {
        menu_panel.SetActive(true);
        exit_panel.SetActive(false);
        scores_panel.SetActive(true);
    }
    #endregion

    #region location button
	
	/// <summary>
	/// A location value of 1 means open, 0 means it can be bought, and -1 means not yet available,
	/// as location2_pressed reads them. Area 1 starts open and area 2 starts unavailable.
	/// </summary>
	private void setlocation_prefs()
    {
        if (!PlayerPrefs.HasKey("location1"))
        {
            PlayerPrefs.SetInt("location1", 1);
        }
        if (!PlayerPrefs.HasKey("location2"))
        {
            PlayerPrefs.SetInt("location2", -1);
        }
        if (!PlayerPrefs.HasKey("selected_level"))
        {
            PlayerPrefs.SetInt("selected_level", -1);
        }
    }

    #region loaction buttons

    /// <summary>
    /// The purchase branch runs only when location1 is exactly 0 and the balance covers 1500. Every
    /// other case, including the default value 1, enters area 1: it stores selected_level 0 and
    /// moves to the guns screen.
    /// </summary>
    public void location1_pressed()
    {
        if (PlayerPrefs.GetInt("coin") >= 1500 && PlayerPrefs.GetInt("location1") == 0)
        {
            PlayerPrefs.SetInt("location1", 1);
            PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 1500));
            coin_text.text = PlayerPrefs.GetInt("coin").ToString();
            location1lock.SetActive(false);
            print("location1 if");
        }
        else
        {
			PlayerPrefs.SetInt ("selected_level",0);
            gunscheck();
            location_panel.SetActive(false);
            guns_panel.SetActive(true);
            timecheck();
			newscreen = guns_panel;
            print("location1 else");
        }
    }

    /// <summary>
    /// Handles three states. At -1 a notice shows for two seconds. At 0 the area costs 2500; with
    /// 3000 coins the balance drops to 500 and the lock hides, and a second press is needed to
    /// enter. At 1 the press selects level 1 and resets wave_no to 0.
    /// </summary>
    public void location2_pressed()
    {
        if (PlayerPrefs.GetInt("location2") == -1)
        {
            location2_popup1.SetActive(true);
            Invoke("locationPopup_off", 2.0f);
            print("location2 if");
        }
        else if (PlayerPrefs.GetInt("location2") == 0)
        {
            print("location2 else if");
            if (PlayerPrefs.GetInt("coin") >= 2500)
            {
                PlayerPrefs.SetInt("location2", 1);
                PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 2500));
                coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                location2lock1.SetActive(false);
                print("location2 coin if");
            }
            else
            {
                lowcoin_panel.SetActive (true);
				// Clearing returnscreen lets the low-coin buttons capture the current newscreen as the
				// screen to return to.
				returnscreen = null;
                print("location2 coin else");
            }
        }
        else
        {
			PlayerPrefs.SetInt ("selected_level",1);
            newscreen = guns_panel;
            gunscheck();
            location_panel.SetActive(false);
            timecheck();
            guns_panel.SetActive(true);
            PlayerPrefs.SetInt("wave_no", 0);
        }
    }
    #endregion

    public void locationback_pressed()
    {
        menu_panel.SetActive(true);
        location_panel.SetActive(false);
        newscreen = menu_panel;
    }

    /// <summary>
    /// Reaching map_state 4 in area 1 turns location2 from -1 to 0 and shows the unlock notice
    /// once, because the value is no longer -1 afterwards. With location2 still at -1, neither
    /// area-2 lock is changed here.
    /// </summary>
    private void locationcheck()
    {
        if (PlayerPrefs.GetInt("map_state") >= 4 && PlayerPrefs.GetInt("location2") == -1)
        {
            print("location2 is -1");
            PlayerPrefs.SetInt("location2", 0);
            location2Unlock_popup.SetActive(true);
            Invoke("locationPopup_off", 3.0f);
        }
        if (PlayerPrefs.GetInt("location1") == 1)
        {
            location1lock.SetActive(false);
        }
        else { location1lock.SetActive(true); }

        if (PlayerPrefs.GetInt("location2") == 0)
        {
            location2lock1.SetActive(true);
            location2lock2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("location2") == 1)
        {
            location2lock1.SetActive(false);
            location2lock2.SetActive(false);
        }
        coin_text.text = PlayerPrefs.GetInt("coin").ToString();
    }
    /// <summary>
    /// Shared Invoke target for both location notices, so it hides both whichever one was shown.
    /// </summary>
    private void locationPopup_off()
    {
        print("location2 popup off");
        location2Unlock_popup.SetActive(false);
        location2_popup1.SetActive(false);
    }
    #endregion

    #region guns button

    public GameObject location1lock;
    public GameObject location2lock1;
    public GameObject location2lock2;

    public GameObject location2Unlock_popup;
    public GameObject location2_popup1;
    public GameObject locationnext_button;

    public GameObject gun1lock;
    public GameObject gun1unlock;
    public GameObject gun2lock;
    public GameObject gun2unlock;
    public GameObject gun2Unvailable;

	public GameObject updationAvailable_popup;
	public GameObject updationUnavailable_popup;
	public GameObject fullUpgrades_popup;
    public GameObject gun2available_popup; 

	public GameObject gunnext_button;
	public GameObject gunprevious_button;
	public GameObject gunnextscreen_button;

    /// <summary>
    /// Fill bars that mirror the stored grip and range values, which run from 0 to 1.
    /// </summary>
    public Image gripbar1;
    public Image rangebar1;
    public Image gripbar2;
    public Image rangebar2;

    public GameObject grip1Images;
    public GameObject range1Images;
    public GameObject grip2Images;
    public GameObject range2Images;
    /// <summary>
    /// grip and range floats are upgrade levels from 0 to 1 for each gun. gun1 starts owned and
    /// gun2 starts at -1, meaning unavailable. selected_gun holds the index of the slot shown, and
    /// gun_update stays 0 until the upgrade notice has appeared.
    /// </summary>
    private void setgun_prefs()
    {
        if (!PlayerPrefs.HasKey("grip1"))
        {
            PlayerPrefs.SetFloat("grip1", 0.0f);
        }
        if (!PlayerPrefs.HasKey("range1"))
        {
            PlayerPrefs.SetFloat("range1", 0.0f);
        }
        if (!PlayerPrefs.HasKey("grip2"))
        {
            PlayerPrefs.SetFloat("grip2", 0.0f);
        }
        if (!PlayerPrefs.HasKey("range2"))
        {
            PlayerPrefs.SetFloat("range2", 0.0f);
        }

        if (!PlayerPrefs.HasKey("gun1"))
        {
            PlayerPrefs.SetInt("gun1", 1);
        }
        if (!PlayerPrefs.HasKey("gun2"))
        {
            PlayerPrefs.SetInt("gun2", -1);
        }
        if (!PlayerPrefs.HasKey("selected_gun"))
        {
            PlayerPrefs.SetInt("selected_gun", 0);
        }
        if (!PlayerPrefs.HasKey("gun_update"))
        {
            PlayerPrefs.SetInt("gun_update", 0);
        }
    }

    #region gun buttons
    /// <summary>
    /// 1 buys gun 1 for 1500 coins, and any other number buys gun 2 for 2200. Only the gun 2 branch
    /// opens the low-coin popup when coins fall short; the gun 1 branch then does nothing.
    /// </summary>
    public void gun_pressed(int gun_num)
    {
        if (gun_num == 1)
        {
            if (PlayerPrefs.GetInt("coin") >= 1500)
            {
                PlayerPrefs.SetInt("gun1", 1);
                PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 1500));
                coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                gun1lock.SetActive(false);
                gun1unlock.SetActive(true);
                gunnextscreen_button.SetActive(true);
            }
        }
        else
        {
			if (PlayerPrefs.GetInt ("coin") >= 2200) {
				PlayerPrefs.SetInt ("gun2", 1);
				PlayerPrefs.SetInt ("coin", (PlayerPrefs.GetInt ("coin") - 2200));
				coin_text.text = PlayerPrefs.GetInt ("coin").ToString ();
				gun2lock.SetActive (false);
				gun2unlock.SetActive (true);
				gunnextscreen_button.SetActive (true);
			} else
			{
				lowcoin_panel.SetActive (true);
				returnscreen = null;
			}
        }
    }

	/// <summary>
	/// Unlocked at map_state 2. Each purchase costs 500 and adds 0.3, but a level already above 0.5
	/// jumps straight to 1.0. From 0 that gives 0.3, then 0.6, then 1.0, which is three purchases
	/// and 1500 coins. gun_num 1 selects gun 1, and any other number selects gun 2.
	/// </summary>
	public void gripUpdation_Pressed(int gun_num)
	{
		if (gun_num == 1)
        {
            if (PlayerPrefs.GetInt("map_state") < 2)
            {
                updationUnavailable_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
            else if (PlayerPrefs.GetFloat("grip1") < 1.0f)
            {
                if (PlayerPrefs.GetInt("coin") >= 500)
                {
                    if (PlayerPrefs.GetFloat("grip1") > 0.5f)
                    {
                        PlayerPrefs.SetFloat("grip1", 1.0f);
                    }
                    else
                    {
                        PlayerPrefs.SetFloat("grip1", (PlayerPrefs.GetFloat("grip1") + 0.3f));
                    }
                    gripbar1.fillAmount = (PlayerPrefs.GetFloat("grip1"));
                    PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 500));
                    coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                }
                else
                {
                    lowcoin_panel.SetActive(true);
                    returnscreen = null;
                }
            }
            else
            {
                fullUpgrades_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("map_state") < 2)
            {
                updationUnavailable_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
            else if (PlayerPrefs.GetFloat("grip2") < 1.0f)
            {
                if (PlayerPrefs.GetInt("coin") >= 500)
                {
                    if (PlayerPrefs.GetFloat("grip2") > 0.5f)
                    {
                        PlayerPrefs.SetFloat("grip2", 1.0f);
                    }
                    else
                    {
                        PlayerPrefs.SetFloat("grip2", (PlayerPrefs.GetFloat("grip2") + 0.3f));
                    }
                    gripbar2.fillAmount = (PlayerPrefs.GetFloat("grip2"));
                    PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 500));
                    coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                }
                else
                {
                    lowcoin_panel.SetActive(true);
                    returnscreen = null;
                }
            }
            else
            {
                fullUpgrades_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
        }
        // Hides the upgrade buttons of any stat that reached 1.0 in this call.
        gunUpgradecheck();
    }

	/// <summary>
	/// Same rules and prices as gripUpdation_Pressed, applied to the range keys and bars. range_num
	/// 1 selects gun 1, and any other number selects gun 2.
	/// </summary>
	public void rangeUpdation_Pressed(int range_num)
	{
		if (range_num == 1)
        {
            if (PlayerPrefs.GetInt("map_state") < 2)
            {
                updationUnavailable_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
            else if (PlayerPrefs.GetFloat("range1") < 1.0f)
            {
                if (PlayerPrefs.GetInt("coin") >= 500)
                {
                    if (PlayerPrefs.GetFloat("range1") > 0.5f)
                    {
                        PlayerPrefs.SetFloat("range1", 1.0f);
                    }
                    else
                    {
                        PlayerPrefs.SetFloat("range1", (PlayerPrefs.GetFloat("range1") + 0.3f));
                    }
                    rangebar1.fillAmount = (PlayerPrefs.GetFloat("range1"));
                    PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 500));
                    coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                }
                else
                {
                    lowcoin_panel.SetActive(true);
                    returnscreen = null;
                }
            }
            else
            {
                fullUpgrades_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("map_state") < 2)
            {
                updationUnavailable_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
            else if (PlayerPrefs.GetFloat("range2") < 1.0f)
            {
                if (PlayerPrefs.GetInt("coin") >= 500)
                {
                    if (PlayerPrefs.GetFloat("range2") > 0.5f)
                    {
                        PlayerPrefs.SetFloat("range2", 1.0f);
                    }
                    else
                    {
                        PlayerPrefs.SetFloat("range2", (PlayerPrefs.GetFloat("range2") + 0.3f));
                    }
                    rangebar2.fillAmount = (PlayerPrefs.GetFloat("range2"));
                    PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - 500));
                    coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                }
                else
                {
                    lowcoin_panel.SetActive(true);
                    returnscreen = null;
                }
            }
            else
            {
                fullUpgrades_popup.SetActive(true);
                Invoke("gunPopup_off", 2.0f);
            }
        }
        gunUpgradecheck();
    }
    #endregion

    /// <summary>
    /// Shows the gun 2 slot in one of three looks from its stored state: unavailable at -1, locked
    /// at 0, owned otherwise. The next-screen button appears only when it is owned. The stored
    /// selection follows the slot on display.
    /// </summary>
    public void gunnext_pressed()
    {
        gun1lock.SetActive(false);
        gun1unlock.SetActive(false);
        if (PlayerPrefs.GetInt("gun2") == -1)
        {
            gun2Unvailable.SetActive(true);
            gun2lock.SetActive(false);
            gun2unlock.SetActive(false);
            gunnextscreen_button.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("gun2") == 0)
        {
            gun2Unvailable.SetActive(false);
            gun2lock.SetActive(true);
            gun2unlock.SetActive(false);
            gunnextscreen_button.SetActive(false);
        }
        else
        {
            gun2Unvailable.SetActive(false);
            gun2lock.SetActive(false);
            gun2unlock.SetActive(true);
            gunnextscreen_button.SetActive(true);
        }
        gunnext_button.SetActive(false);
        gunprevious_button.SetActive(true);

        PlayerPrefs.SetInt("selected_gun",1);
        
    }
    /// <summary>
    /// Resets the view to gun 1, showing the next-screen button only if gun1 is 1. gunscheck also
    /// calls it, so the guns screen always opens on the first slot.
    /// </summary>
    public void gunprevious_pressed()
    {
        gun2Unvailable.SetActive(false);
        gun2lock.SetActive(false);
        gun2unlock.SetActive(false);
        if (PlayerPrefs.GetInt("gun1") == 1)
        {
            gun1unlock.SetActive(true);
            gun1lock.SetActive(false);
            gunnextscreen_button.SetActive(true);
        }
        else
        {
            gun1unlock.SetActive(false);
            gun1lock.SetActive(true);
            gunnextscreen_button.SetActive(false);
        }
        gunnext_button.SetActive(true);
        gunprevious_button.SetActive(false);

        PlayerPrefs.SetInt("selected_gun", 0);
    }

    public void gunback_pressed()
    {
        location_panel.SetActive(true);
        guns_panel.SetActive(false);
        newscreen = location_panel;
    }

    /// <summary>
    /// openlocks reads selected_level, which the location buttons stored, to decide which area's
    /// maps to prepare.
    /// </summary>
    public void gunnextsc_pressed()
    {
        openlocks();
        timecheck();

        newscreen = map_panel;

        guns_panel.SetActive(false);
        map_panel.SetActive(true);
    }

    /// <summary>
    /// The two notices fire once each, because their flags change as they show: gun_update becomes
    /// 1 and gun2 becomes 0. After that the view resets to gun 1 and the bars and coin label are
    /// resynced from PlayerPrefs.
    /// </summary>
    private void gunscheck()
    {
        if (PlayerPrefs.GetInt("map_state") >= 2 && PlayerPrefs.GetInt("gun_update") == 0)
        {
            updationAvailable_popup.SetActive(true);
            PlayerPrefs.SetInt("gun_update", 1);
            Invoke("gunPopup_off", 3.0f);
        }
        if (PlayerPrefs.GetInt("map_state") >= 4 && PlayerPrefs.GetInt("gun2") == -1)
        {
            PlayerPrefs.SetInt("gun2", 0);
            gun2available_popup.SetActive(true);
            Invoke("gunPopup_off", 3.0f);
        }

        gunprevious_pressed();
        gripbar1.fillAmount = PlayerPrefs.GetFloat("grip1");
        rangebar1.fillAmount = PlayerPrefs.GetFloat("range1");
        gripbar2.fillAmount = PlayerPrefs.GetFloat("grip2");
        rangebar2.fillAmount = PlayerPrefs.GetFloat("range2");
        coin_text.text = PlayerPrefs.GetInt("coin").ToString();
        gunUpgradecheck();
    }

    /// <summary>
    /// It only hides upgrade buttons and never shows them again, so a stat at 1.0 stays without
    /// buttons for the life of the scene.
    /// </summary>
    private void gunUpgradecheck()
    {
        if (PlayerPrefs.GetFloat("grip1") >= 1.0f) { grip1Images.SetActive(false); }
        if (PlayerPrefs.GetFloat("range1") >= 1.0f) { range1Images.SetActive(false); }
        if (PlayerPrefs.GetFloat("grip2") >= 1.0f) { grip2Images.SetActive(false); }
        if (PlayerPrefs.GetFloat("range2") >= 1.0f) { range2Images.SetActive(false); }
    }
    /// <summary>
    /// One Invoke target for all four gun notices; every notice is hidden whichever one was shown.
    /// </summary>
    private void gunPopup_off()
    {
        updationUnavailable_popup.SetActive(false);
        updationAvailable_popup.SetActive(false);
        fullUpgrades_popup.SetActive(false);
        gun2available_popup.SetActive(false);
    }
    #endregion

    #region bullets
    public Image bulletCapacity;
    public Text bulletcart_text;
    public Text bulletscoin_text;

	public GameObject buybullets_popup;
	public GameObject bulletsbag_popup;

    public GameObject bulletnext_button;

    public GameObject bulletupgradepanel;

    public Text buybulletcart_text;
    public Text buybulletcoin_text;

	public GameObject buybulletSuccees;
	public GameObject buyBulletlimit;

    /// <summary>
    /// Pending bullet-shop cart: how many bullets and what they cost at 5 coins each. Nothing is
    /// charged until confirm, and buybulletcheck clears both.
    /// </summary>
    private int bullets = 0;
    private int coin = 0;

    /// <summary>
    /// total_bullets is the stock, and bullets is the amount loaded for the next hunt, capped by
    /// bullet_limit. bullet_capacity rises in steps of 0.25 up to 1, and bullet_coin is the price
    /// of the next capacity step.
    /// </summary>
    private void setbullet_prefs()
	{
		if(!PlayerPrefs.HasKey("total_bullets"))
		{
			PlayerPrefs.SetInt ("total_bullets",0);		
		}
		if(!PlayerPrefs.HasKey("bullets"))
		{
			PlayerPrefs.SetInt ("bullets",0);		
		}
		if(!PlayerPrefs.HasKey("bullet_capacity"))
		{
			PlayerPrefs.SetFloat ("bullet_capacity",0.0f);		
		}
		if(!PlayerPrefs.HasKey("bullet_limit"))
		{
			PlayerPrefs.SetInt ("bullet_limit",0);		
		}
        if (!PlayerPrefs.HasKey("bullet_coin"))
        {
            PlayerPrefs.SetInt("bullet_coin", 600);
        }
    }

    #region bullet buttons
    /// <summary>
    /// Each step adds 0.25 for the current price, then bulletscheck sets the new limit and price.
    /// From 0: pay 600 for limit 15, 900 for limit 50, 1200 for limit 75 and 1500 for limit 100,
    /// which is 4200 in all. Once capacity reaches 1.0 the press does nothing.
    /// </summary>
    public void bulletupgrade_pressed()
    {
        if (PlayerPrefs.GetFloat("bullet_capacity") < 1.0f)
        {
            if (PlayerPrefs.GetInt("coin") >= PlayerPrefs.GetInt("bullet_coin"))
            {
                PlayerPrefs.SetFloat("bullet_capacity", (PlayerPrefs.GetFloat("bullet_capacity") + 0.25f));
                PlayerPrefs.SetInt("coin", (PlayerPrefs.GetInt("coin") - PlayerPrefs.GetInt("bullet_coin")));
                coin_text.text = PlayerPrefs.GetInt("coin").ToString();
                bulletscheck();
            }
            else
            {
                lowcoin_panel.SetActive(true);
                returnscreen = null;
            }
        }
    }

    /// <summary>
    /// Moves one bullet from the stock into the loaded amount, up to the limit, and then enables
    /// the next button. An empty stock opens the prompt to buy more.
    /// </summary>
    public void bulletplus_pressed()
    {
        if (PlayerPrefs.GetInt("total_bullets") > 0)
        {
            if (PlayerPrefs.GetInt("bullets") < PlayerPrefs.GetInt("bullet_limit"))
            {
                PlayerPrefs.SetInt("bullets", (PlayerPrefs.GetInt("bullets") + 1));
                PlayerPrefs.SetInt("total_bullets", (PlayerPrefs.GetInt("total_bullets") - 1));
                bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
                bullet_text.text = PlayerPrefs.GetInt("total_bullets").ToString();
                bulletnext_button.SetActive(true);
            }
        }
        else
        {
            buybullets_popup.SetActive(true);
        }
    }

	public void bulletyes_pressed()
	{
		bullets_panel.SetActive(false);
		buybullets_popup.SetActive(false);
		buyBullets_panel.SetActive (true);
	}

	public void bulletno_pressed()
	{
		buybullets_popup.SetActive(false);
	}

    public void bulletback_pressed()
    {
        guns_panel.SetActive(true);
        bullets_panel.SetActive(false);
        newscreen = guns_panel;
    }

    /// <summary>
    /// At least one loaded bullet is needed to reach the map. Otherwise the bag popup explains why.
    /// </summary>
    public void bulletnext_pressed()
    {
        if (PlayerPrefs.GetInt("bullets") < 1)
        {
            bulletsbag_popup.SetActive(true);
        }
        else
        {
            openlocks();

            bullets_panel.SetActive(false);
            map_panel.SetActive(true);
            timecheck();

            newscreen = map_panel;
        }
    }

    public void bulletsOk_pressed()
    {
        bulletsbag_popup.SetActive(false);
    }
    #endregion

    /// <summary>
    /// The bands use strict "&gt;", so an exact step lands in the band below its value. Capacity
    /// 0.25 gives limit 15 and 0.5 gives limit 50. Above 0.75 the limit is 100, the upgrade panel
    /// hides and the price no longer changes.
    /// </summary>
    private void bulletscheck()
    {
        if (PlayerPrefs.GetFloat("bullet_capacity") > 0.75f)
        {
            bulletupgradepanel.SetActive(false);
            PlayerPrefs.SetInt("bullet_limit", 100);
            bulletCapacity.fillAmount = (PlayerPrefs.GetFloat("bullet_capacity"));
            bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
            bulletscoin_text.text = PlayerPrefs.GetInt("bullet_coin").ToString();
        }
        else if (PlayerPrefs.GetFloat("bullet_capacity") > 0.5f)
        {
            PlayerPrefs.SetInt("bullet_limit", 75);
            PlayerPrefs.SetInt("bullet_coin", 1500);
            bulletCapacity.fillAmount = (PlayerPrefs.GetFloat("bullet_capacity"));
            bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
            bulletscoin_text.text = PlayerPrefs.GetInt("bullet_coin") + " coin";
        }
        else if (PlayerPrefs.GetFloat("bullet_capacity") > 0.25f)
        {
            PlayerPrefs.SetInt("bullet_limit", 50);
            PlayerPrefs.SetInt("bullet_coin", 1200);
            bulletCapacity.fillAmount = (PlayerPrefs.GetFloat("bullet_capacity"));
            bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
            bulletscoin_text.text = PlayerPrefs.GetInt("bullet_coin") + " coin";
        }
        else if (PlayerPrefs.GetFloat("bullet_capacity") > 0.0f)
        {
            PlayerPrefs.SetInt("bullet_limit", 15);
            PlayerPrefs.SetInt("bullet_coin", 900);
            bulletCapacity.fillAmount = (PlayerPrefs.GetFloat("bullet_capacity"));
            bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
            bulletscoin_text.text = PlayerPrefs.GetInt("bullet_coin") + " coin";
        }
        else
        {
            PlayerPrefs.SetInt("bullet_limit", 7);
            PlayerPrefs.SetInt("bullet_coin", 600);
            bulletCapacity.fillAmount = (PlayerPrefs.GetFloat("bullet_capacity"));
            bulletcart_text.text = PlayerPrefs.GetInt("bullets") + "/" + PlayerPrefs.GetInt("bullet_limit");
            bulletscoin_text.text = PlayerPrefs.GetInt("bullet_coin") + " coin";
        }
    }

	#region bullet buy

	/// <summary>
	/// The check compares the cart total with the balance without charging it. With 12 coins, two
	/// presses make a cart of 10, and a third would need 15, so the low-coin popup opens.
	/// </summary>
	public void buybulletplus_pressed()
	{
		if (coin +5 <= PlayerPrefs.GetInt("coin")) {
			bullets++;
			coin += 5;
			buybulletcart_text.text = bullets.ToString ();
			buybulletcoin_text.text = coin.ToString ();
		}
		else
		{
			lowcoin_panel.SetActive (true);
			returnscreen = null;
		}
	}
	public void buybulletminus_pressed()
	{
		if (bullets > 0) {
			bullets--;
			coin -= 5;
			buybulletcart_text.text = bullets.ToString ();
			buybulletcoin_text.text = coin.ToString ();
		}
	}



	/// <summary>
	/// Charges the cart total, fills the loaded amount up to the limit and sends the rest to the
	/// stock.
	/// </summary>
	public void Buybulletsconfirm_pressed()
	{
		if (bullets > 0) {
			buybulletSuccees.SetActive (true);
			PlayerPrefs.SetInt("coin",(PlayerPrefs.GetInt("coin") - coin));

			// With limit 15 and 10 loaded, remain is 5. Buying 3 loads all 3. Buying 8 loads 5 and
			// adds 3 to the stock. Buying exactly 5 takes the else branch and adds nothing to the
			// stock.
			int remain = PlayerPrefs.GetInt ("bullet_limit") - PlayerPrefs.GetInt ("bullets");
			if (bullets < remain) {
				PlayerPrefs.SetInt ("bullets", (PlayerPrefs.GetInt ("bullets") + bullets));
			} else {
				PlayerPrefs.SetInt ("bullets", (PlayerPrefs.GetInt ("bullets") + remain));
				PlayerPrefs.SetInt ("total_bullets", (PlayerPrefs.GetInt ("total_bullets") + bullets - remain));
			}

			coin_text.text = PlayerPrefs.GetInt("coin").ToString();
            bullet_text.text = PlayerPrefs.GetInt("total_bullets").ToString();
            // Labels are refreshed and then the cart is cleared, so another purchase starts from
            // zero while the success object stays up until back is pressed.
            bulletscheck();
			buybulletcheck ();
		}
	}

	public void buybulletOk_pressed()
	{
		buyBulletlimit.SetActive (false);
	}

	/// <summary>
	/// Clears the cart so that reopening the shop never carries over an uncharged selection.
	/// </summary>
	public void buybulletBack_pressed()
	{
		newscreen.SetActive (true);
		buybulletSuccees.SetActive (false);
		buyBullets_panel.SetActive (false);
		buybulletcheck ();
	}

	private void buybulletcheck()
	{
		bullets = 0;
		coin = 0;
		buybulletcart_text.text = bullets.ToString ();
		buybulletcoin_text.text = coin.ToString ();
	}
	#endregion
	#endregion

	#region map button

    /// <summary>
    /// map_state and map_state2 are the highest reached map index in areas 1 and 2, which openlocks
    /// and selectmap treat as array indices. Energy starts at its maximum of 7.
    /// </summary>
    private void setmap_prefs()
    {
        if (!PlayerPrefs.HasKey("map_state"))
        {
            PlayerPrefs.SetInt("map_state", 0);
        }
        if (!PlayerPrefs.HasKey("map_state2"))
        {
            PlayerPrefs.SetInt("map_state2", 0);
        }
        if (!PlayerPrefs.HasKey("energy"))
        {
            PlayerPrefs.SetInt("energy", 7);
        }
    }

	/// <summary>
	/// Each open entry is paired by index with the lock entry of the same area. The show and lock
	/// loops index both arrays with the same counter, so each lock array must be at least as long
	/// as its open array.
	/// </summary>
	public GameObject[] map_open;
	public GameObject[] map_locks;

	public GameObject[] map2_open;
	public GameObject[] map2_locks;

	
	public GameObject maplock_popup;
	public GameObject energy_popup;
	public GameObject energy_anim;

	public GameObject mapgunavailable;
	public GameObject mapupdateavailable;

	public Button mapback_button;
	public Button maphunt_button;
    public Button maphome_button;

    #region map buttons

    /// <summary>
    /// Index of the highlighted map in the current area's array. The selection is marked by
    /// enabling that map's Animator.
    /// </summary>
    private int selected_map;
	/// <summary>
	/// A map can be picked only up to the stored progress for the current area. selected_level 0
	/// uses area 1 and map_state; any other value uses area 2 and map_state2. The old highlight's
	/// Animator is turned off before the index changes, so only one map animates.
	/// </summary>
	public void selectmap(int num)
	{
		if (PlayerPrefs.GetInt ("selected_level") == 0) {
			print("loc 1");
			if (num <= PlayerPrefs.GetInt ("map_state")) {

				map_open [selected_map].GetComponent<Animator> ().enabled = false;
				selected_map = num;
				map_open [selected_map].GetComponent<Animator> ().enabled = true;

			}
			else {
				maplock_popup.SetActive (true);
				Invoke ("offpopup", 2.0f);
			}
		}
		else {
			print("loc 2");
			if (num <= PlayerPrefs.GetInt ("map_state2")) {
			
				map2_open [selected_map].GetComponent<Animator> ().enabled = false;
				selected_map = num;
				map2_open [selected_map].GetComponent<Animator> ().enabled = true;

			} else {
				maplock_popup.SetActive (true);
				Invoke ("offpopup", 2.0f);
			}
		}


	}

    /// <summary>
    /// Shows one area's maps with every lock visible and hides the other area. openlocks then
    /// clears the locks that have been reached.
    /// </summary>
    private void showareamaps()
    {
        if (PlayerPrefs.GetInt("selected_level") == 0)
        {
            for (int i = 0; i < map2_open.Length; i++)
            {
                map2_open[i].SetActive(false);
                map2_locks[i].SetActive(false);
            }
            for (int i = 0; i < map_open.Length; i++)
            {
                map_open[i].SetActive(true);
                map_locks[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < map_open.Length; i++)
            {
                map_open[i].SetActive(false);
                map_locks[i].SetActive(false);
            }
            for (int i = 0; i < map2_open.Length; i++)
            {
                map2_open[i].SetActive(true);
                map2_locks[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unlocks every map up to the stored progress and selects the highest one. The loop bound uses
    /// "&lt;=", so the stored progress has to be a valid index in the map arrays; in area 1, where
    /// finishing the last map stores one more, it is clamped to the last map.
    /// </summary>
    private void openlocks()
    {
        showareamaps();
        // After a restart the map offers home, and after normal navigation it offers back to the
        // guns screen.
        if (is_restart)
        {
            maphome_button.gameObject.SetActive(true);
            mapback_button.gameObject.SetActive(false);
        }
        else
        {
            maphome_button.gameObject.SetActive(false);
            mapback_button.gameObject.SetActive(true);
        }
        //for location 1
        if (PlayerPrefs.GetInt("selected_level") == 0)
        {
            print("loc 1");
            selected_map = PlayerPrefs.GetInt("map_state");
            if (selected_map >= map_open.Length)
            {
                selected_map = map_open.Length - 1;
            }
            print("map :" + PlayerPrefs.GetInt("map_state"));
            for (int i = 0; i <= selected_map; i++)
            {
                map_locks[i].SetActive(false);
            }

            // Only this map's Animator is enabled, and lockmaps disables it again when the map
            // screen is left.
            map_open[selected_map].GetComponent<Animator>().enabled = true;
        }
        //for location 2
        else
        {
            print("loc 2");
            selected_map = PlayerPrefs.GetInt("map_state2");
            print("map :" + PlayerPrefs.GetInt("map_state2"));
            for (int i = 0; i <= PlayerPrefs.GetInt("map_state2"); i++)
            {
                map2_locks[i].SetActive(false);
            }
            map2_open[selected_map].GetComponent<Animator>().enabled = true;
        }
    }
	/// <summary>
	/// Puts back every lock in both areas and stops the highlighted map's animation. The next
	/// openlocks then starts from a fully locked state. selected_level decides which area's array
	/// selected_map indexes.
	/// </summary>
	void lockmaps()
	{
		//for location 1
		for (int i = 0; i < map_locks.Length; i++) {
			map_locks [i].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("selected_level") == 0) {
			map_open [selected_map].GetComponent<Animator> ().enabled = false;
		}

		//for location 2
		for (int i = 0; i < map2_locks.Length; i++) {
			map2_locks [i].SetActive (true);
		}
		if (PlayerPrefs.GetInt ("selected_level") == 1) {
			map2_open [selected_map].GetComponent<Animator> ().enabled = false;
		}

	}

	void offpopup()
	{
		maplock_popup.SetActive (false);
	}

	/// <summary>
	/// An interstitial is shown only when one is already loaded; otherwise the hunt goes ahead
	/// without it.
	/// </summary>
	public void hunt_pressed()
	{
        if (AdsManager.instance.interstitials[0].IsLoaded())
        {
            AdsManager.instance.showInterstitial(0);
            FirebaseAnalytics.LogEvent("Hunt_ad", "ad", 1);
        }

		// The chosen map index is stored as both position and wave_no for the game scene to read.
		PlayerPrefs.SetInt ("position",selected_map);
		PlayerPrefs.SetInt ("wave_no",selected_map);

		// Both buttons are disabled so they cannot be pressed again while the scene loads.
		mapback_button.interactable = false;
		maphunt_button.interactable = false;

		// The format must parse back with Convert.ToDateTime in timecheck; both use the invariant
		// culture, whatever the device's. If the format changes, the refill calculation breaks.
		PlayerPrefs.SetString ("time", System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
		loadnextscene ();
	}

	/// <summary>
	/// newscreen still points at map_panel, set when the map opened, so energyBack_pressed brings
	/// the map back.
	/// </summary>
	public void mapgetenergy_pressed()
	{
		map_panel.SetActive (false);
		energy_popup.SetActive (false);
		getenergy_panel.SetActive (true);
	}

    /// <summary>
    /// lockmaps resets the map state so the next openlocks rebuilds it from the stored progress.
    /// </summary>
    public void mapback_pressed()
    {
        guns_panel.SetActive(true);
        map_panel.SetActive(false);
        newscreen = guns_panel;

        lockmaps();
    }
    public void maphome_pressed()
    {
        if (AdsManager.instance.interstitials[0].IsLoaded())
        {
            AdsManager.instance.showInterstitial(0);
            FirebaseAnalytics.LogEvent("MapHome_ad", "ad", 1);
        }

        lockmaps();

        menu_panel.SetActive(true);
        map_panel.SetActive(false);
        // Cleared so the next openlocks shows the back button again.
        is_restart = false;
    }

    #endregion

    #endregion

    #region timecheck

    /// <summary>
    /// Runs only below the maximum of 7. Each whole five minutes since "time" earns one energy.
    /// From 10:00 to 10:23 is 23 minutes and 4 energy, so 2 becomes 6.
    /// </summary>
    private void timecheck()
    {
        if (PlayerPrefs.GetInt("energy") < 7)
        {
            final_time = System.DateTime.Now;
            initail_time = System.Convert.ToDateTime(PlayerPrefs.GetString("time"), System.Globalization.CultureInfo.InvariantCulture);
			print ("initial time " + initail_time);
			print ("final time " + final_time);
            System.TimeSpan time_diff = final_time.Subtract(initail_time);
            int minutes_diff = (int)time_diff.TotalMinutes;
            // A negative difference, such as a clock set back, gives zero or less, and nothing
            // changes.
            int energy_earned = minutes_diff / 5;

            // Seven or more earned points fill energy without moving "time". While energy stays
            // full, timecheck skips the parse.
            if (energy_earned >= 7)
            {
                PlayerPrefs.SetInt("energy", 7);
            }
            else if (energy_earned > 0)
            {

                PlayerPrefs.SetInt("energy", PlayerPrefs.GetInt("energy") + energy_earned);

                if (PlayerPrefs.GetInt("energy") > 7)
                {
                    PlayerPrefs.SetInt("energy", 7);
                }

                // The stored time advances only by the minutes that were paid out. In the example
                // it moves to 10:20, so the 3 leftover minutes count toward the next point.
                PlayerPrefs.SetString("time", initail_time.AddMinutes(5 * energy_earned).ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            }
            setallscores();
        }
    }

    /// <summary>
    /// The map-screen form of the unlock notices. It shares flags with locationcheck and gunscheck,
    /// so once one screen has set location2 or gun_update, the matching notice here no longer
    /// fires. Reaching map_state 4 makes both location 2 and gun 2 purchasable, with value 0.
    /// </summary>
    private void updatesCheck()
    {
        if (PlayerPrefs.GetInt("map_state") >= 4 && PlayerPrefs.GetInt("location2") == -1)
        {
            print("location2 is -1");
            PlayerPrefs.SetInt("location2", 0);
            PlayerPrefs.SetInt("gun2", 0);
            mapupdateavailable.SetActive(true);
            Invoke("offupdatcheck", 3.0f);
        }
        if (PlayerPrefs.GetInt("map_state") >= 2 && PlayerPrefs.GetInt("gun_update") == 0)
        {
            mapgunavailable.SetActive(true);

            PlayerPrefs.SetInt("gun_update", 1);
            Invoke("offupdatcheck", 3.0f);
        }
    }
    private void offupdatcheck()
    {
        mapupdateavailable.SetActive(false);
        mapgunavailable.SetActive(false);
    }
    #endregion

    #region getenergy button
	public GameObject energylimit;
	public Text energylevel_text;
	public Text energycoin_text;

	public GameObject energySuccees;

	/// <summary>
	/// Pending energy cart at 100 coins per point, charged only by energyconfirm_pressed and
	/// cleared by energycheck.
	/// </summary>
	private int energylevels = 0;
	private int energycoin = 0;

	#region button functions

	/// <summary>
	/// The cart plus the current energy may not reach past 7. With energy 5 the cart can hold 2,
	/// and the third press opens the limit popup. The coin check works like the bullet cart's and
	/// does not charge.
	/// </summary>
	public void energyplus_pressed()
	{
		if (energylevels + PlayerPrefs.GetInt("energy") >= 7) {
			energylimit.SetActive (true);
		} else if (energycoin +100 <= PlayerPrefs.GetInt("coin")) {
			energylevels++;
			energycoin += 100;
			energylevel_text.text = energylevels.ToString ();
			energycoin_text.text = energycoin.ToString ();
		}
		else
		{
			lowcoin_panel.SetActive (true);
			returnscreen = null;
		}
	}
	public void energyminus_pressed()
	{
		if (energylevels > 0) {
			energylevels--;
			energycoin -= 100;
			energylevel_text.text = energylevels.ToString ();
			energycoin_text.text = energycoin.ToString ();
		}
	}
	/// <summary>
	/// Charges the cart, adds its points and clears the cart. The success object stays up until
	/// back is pressed.
	/// </summary>
	public void energyconfirm_pressed()
	{
		if (energylevels > 0) {
			energySuccees.SetActive (true);
			PlayerPrefs.SetInt("coin",(PlayerPrefs.GetInt("coin") - energycoin));
			PlayerPrefs.SetInt("energy",(PlayerPrefs.GetInt("energy") + energylevels));

			coin_text.text = PlayerPrefs.GetInt("coin").ToString();
			energy_text.text = PlayerPrefs.GetInt("energy").ToString();

			energycheck();
		}
	}
	public void energyOk_pressed()
	{
		energylimit.SetActive (false);
	}
	public void energyBack_pressed()
	{
		energySuccees.SetActive (false);
		newscreen.SetActive (true);
        getenergy_panel.SetActive (false);
        setallscores();
	}
	private void energycheck()
	{
		energylevels = 0;
		energycoin = 0;
		energylevel_text.text = energylevels.ToString ();
		energycoin_text.text = energycoin.ToString ();
	}
	#endregion
	#endregion

	#region getcoin button

	/// <summary>
	/// The caller passes the panel to hide, so one handler serves every screen with an earn-coin
	/// button.
	/// </summary>
	public void earncoin_pressed(GameObject obj)
	{
        obj.SetActive(false);
		getcoin_panel.SetActive (true);
	}
	/// <summary>
	/// Any exception from the share call is caught and dropped, and no coins are granted here.
	/// </summary>
	public void getcoinfacebook_pressed()
	{
        try
        {
            Social.instance.shareOnfacebook();
        }
        catch(System.Exception)
        {
        }
	}
	public void getcointwitter_pressed()
	{
		Social.instance.shareOntwitter ();
	}
	/// <summary>
	/// Rating gives 15 coins on every press, with no limit on how many times. Installing gives 15
	/// coins once; "Install" records them.
	/// </summary>
	public void getcoinrateus_pressed()
	{
		Application.OpenURL (rateUs_url);
		PlayerPrefs.SetInt("coin",(PlayerPrefs.GetInt("coin") + 15));
		coin_text.text = PlayerPrefs.GetInt("coin").ToString ();
	}
	public void getcoininstall_pressed()
	{
		Application.OpenURL (more_url);
		if (PlayerPrefs.GetInt("Install") == 0)
		{
			PlayerPrefs.SetInt("coin",(PlayerPrefs.GetInt("coin") + 15));
			coin_text.text = PlayerPrefs.GetInt("coin").ToString ();
			PlayerPrefs.SetInt("Install", 1);
		}
	}
	/// <summary>
	/// After a trip through the low-coin popup, newscreen points at lowcoin_panel, so this reopens
	/// that popup rather than the screen under it.
	/// </summary>
	public void getcoinback_pressed()
	{
		newscreen.SetActive (true);
        getcoin_panel.SetActive (false);
        setallscores();
	}
   /// <summary>
   /// Closes the given object and leaves newscreen as it is.
   /// </summary>
   public void getcoinclose_pressed(GameObject obj)
    {
        setallscores();
        obj.SetActive(false);
    }
    #endregion

    #region inapp purchase

    /// <summary>
    /// The index goes unchanged to the purchase component, which decides the product.
    /// </summary>
    public void inappPurchaseproduct_pressed(int index)
	{
		InappPurchase.instance.purchaseProduct (index);
	}

	public void inappPurchaseback_pressed()
	{
		newscreen.SetActive (true);
		inappPurchase_panel.SetActive (false);
	}
	#endregion

	#region scores button

	public Text score_text;
	public Text coin_text;
	public Text bullet_text;
	public Text energy_text;
	public Text err;

	/// <summary>
	/// Rewrites the four top-bar labels from PlayerPrefs. Overlays call it after balances change,
	/// and timecheck calls it after a refill.
	/// </summary>
	private void setallscores()
	{
		score_text.text = PlayerPrefs.GetInt ("score").ToString();
		coin_text.text = PlayerPrefs.GetInt("coin").ToString();
		bullet_text.text = PlayerPrefs.GetInt("total_bullets").ToString();
		energy_text.text = PlayerPrefs.GetInt("energy").ToString();
	}
	/// <summary>
	/// These buttons open overlays on top of the current panel and leave newscreen unchanged.
	/// </summary>
	public void scoremarket_pressed()
	{
		inappPurchase_panel.SetActive (true);
	}
	public void scoreleaderboard_pressed()
	{
		Leaderboard.instance.openLeaderboard ();
	}
	public void scoreEnergy_pressed()
	{
		getenergy_panel.SetActive (true);
	}
	public void scorecoin_pressed()
	{
		getcoin_panel.SetActive (true);
	}
	public void scorebullet_pressed()
	{
		buyBullets_panel.SetActive (true);
	}
	#endregion

	#region sound button
	public GameObject sound_on;
	public GameObject sound_off;

	public GameObject plusbuttons;

	/// <summary>
	/// Sound defaults to on, stored as 1, with 0 meaning off. This object's own AudioSource is
	/// played or stopped to match the setting, and only here is its volume reset to full.
	/// </summary>
	public void setsound()
	{
		if (!PlayerPrefs.HasKey ("sound")) {
			PlayerPrefs.SetInt ("sound", 1);
		}

		if (PlayerPrefs.GetInt ("sound") == 0) {
			sound_off.SetActive (true);
			sound_on.SetActive (false);
			gameObject.GetComponent<AudioSource> ().Stop ();
		} else {
			sound_off.SetActive (false);
			sound_on.SetActive (true);
			gameObject.GetComponent<AudioSource> ().Play ();
			gameObject.GetComponent<AudioSource> ().volume = 1.0f;
		}

	}
	/// <summary>
	/// Flips the stored value between 1 and 0 and plays or stops the AudioSource to match.
	/// </summary>
	public void sound_pressed()
	{
		if (PlayerPrefs.GetInt ("sound") == 1) {
			sound_off.SetActive (true);
			sound_on.SetActive (false);
			gameObject.GetComponent<AudioSource> ().Stop ();
			PlayerPrefs.SetInt ("sound", 0);
		} else {
			sound_off.SetActive (false);
			sound_on.SetActive (true);
			gameObject.GetComponent<AudioSource> ().Play ();
			PlayerPrefs.SetInt ("sound", 1);
		}
	}
	#endregion

	#region lowcoin popup

    /// <summary>
    /// Screen to restore after a low-coin detour. Every purchase that opens the popup sets it to
    /// null. The first earn or purchase button then saves newscreen here and points newscreen at
    /// the popup, so the overlay's back button returns to the popup. The popup's own back button
    /// restores the saved screen.
    /// </summary>
    private GameObject returnscreen;

	public void lowcoinEarncoin_pressed()
	{
		// The save happens only while nothing is saved, so a second trip through the popup keeps
		// the first screen.
		if (returnscreen == null) {
			returnscreen = newscreen;
			newscreen = lowcoin_panel;
		}
		lowcoin_panel.SetActive (false);
		getcoin_panel.SetActive (true);
	}

	public void lowcoinPurchase_pressed()
	{
		if (returnscreen == null) {
			returnscreen = newscreen;
			newscreen = lowcoin_panel;
		}
		lowcoin_panel.SetActive (false);
		inappPurchase_panel.SetActive (true);
	}


	public void lowcoinBack_pressed()
	{

		if (returnscreen != null) {
			newscreen = returnscreen;
			returnscreen = null;
		}
		lowcoin_panel.SetActive (false);
	}

	#endregion

	#region loading fun
	public Image loading_image;

	/// <summary>
	/// Load started by loadnextscene. startloading releases it once the bar is full.
	/// </summary>
	AsyncOperation result;
	/// <summary>
	/// Area 1 loads build index 2 and any other selection loads 3. Scene activation is held back so
	/// the loading bar controls when the switch happens.
	/// </summary>
	private void loadnextscene ()
	{
		loading_panel.SetActive (true);
		if (PlayerPrefs.GetInt ("selected_level") == 0) {
			result = SceneManager.LoadSceneAsync (2);
		} 
		else {
			result = SceneManager.LoadSceneAsync (3);
		}
		result.allowSceneActivation = false;
		AdsManager.instance.bannerView.Hide ();
		InvokeRepeating("startloading",0.05f,0.05f);
	}

	/// <summary>
	/// Called every 0.05 seconds. It adds 0.01 to the bar, so filling from empty takes about 100
	/// calls, roughly five seconds. Activation is allowed only when the bar is full, and the repeat
	/// is then cancelled.
	/// </summary>
	private void startloading()
	{
		if (loading_image.fillAmount >= 1)
        {
			CancelInvoke ("startloading");
			result.allowSceneActivation = true;
		} else
        {
			loading_image.fillAmount += 0.01f;
		}
	}
	#endregion
}
