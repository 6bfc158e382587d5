/*
 * Runs one gun's shop page by keeping the gun's ownership state, the coin balance and its range
 * and grip levels in PlayerPrefs, and showing a lock or unlock panel to match. OnEnable refreshes
 * the panels and buttons, marks this page's gun as the selected one and shows the balance. Each
 * purchase handler takes coins, saves the new state, logs an analytics event and then re-runs the
 * matching check so the UI catches up. A refused purchase opens a popup and passes it to the
 * screen tracer. The next and previous buttons replace this page with a neighbouring one.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class GunShop : MonoBehaviour
{
    [Header("Lock/Unlock")]
    public GameObject lockpanel,unlockpanel;
    /// <summary>
    /// PlayerPrefs key for this gun's state: -1 means the map requirement is not met, 0 means
    /// locked but buyable, and any other value means owned.
    /// </summary>
    public string gunlockpref;
    public int gunprice;
    public Text cointext;
    public GameObject lowcoinpanel,unlockrequirementpopup,updaterequirementpopup;
    public ScreenTracer screentracer;

    [Header("Gun Selection")]
    public int gunindex;

    [Header("Range")]
    public GameObject[] range;
    public int[] rangeprice;
    /// <summary>
    /// PlayerPrefs key for the current range level, which indexes both range and rangeprice
    /// directly; a missing key reads as 0.
    /// </summary>
    public string rangepref;

    [Header("Grip")]
    public GameObject[] grip;
    public int[] gripprice;
    public string grippref;

    [Header("Next/Previous Button")]
    public bool isnext;
    public GameObject nextbtn, nextpanel;
    public bool isprevious;
    public GameObject previousbtn, previouspanel;

    public GameObject nextscreenbtn;

    void Awake()
    {
      
        // Seeds the first-run states: gun1 starts owned and gun2 starts requirement-locked. Only
        // gun1 is checked, so both keys are written together once.
        if (!PlayerPrefs.HasKey("gun1")) {
            PlayerPrefs.SetInt("gun1", 1);
            PlayerPrefs.SetInt("gun2", -1);
        }
    }

    void OnEnable()
    {
        checkgunlock();
       
        checknextpreviousbtn();
        checknextscreenbtn();
        // Opening a gun page selects that gun; Gunsetting.resetGun reads this key later to choose
        // which model is active.
        PlayerPrefs.SetInt("selected_gun", gunindex);
        cointext.text = PlayerPrefs.GetInt("coin").ToString();
      
    }

    void checkgunlock()
    {

        // When map_state reaches 4, a requirement-locked gun (-1) becomes buyable (0). It still
        // shows the lock panel until the player buys it.
        if (PlayerPrefs.GetInt("map_state") >= 4 && PlayerPrefs.GetInt(gunlockpref) == -1) {
            PlayerPrefs.SetInt(gunlockpref,0);
        }

        if(PlayerPrefs.GetInt(gunlockpref)==0 || PlayerPrefs.GetInt(gunlockpref) == -1)
        {
            lockpanel.SetActive(true);
            unlockpanel.SetActive(false);
        }
        else
        {
            lockpanel.SetActive(false);
            unlockpanel.SetActive(true);
            // Upgrade objects are refreshed only for owned guns.
            checkrange();
            checkgrip();
        }
    }

    public void buygunpressed()
    {
        // The requirement check comes before the coin check, so a gun at -1 never takes coins,
        // even when the player could afford it.
        if(PlayerPrefs.GetInt(gunlockpref) == -1)
        {
            unlockrequirementpopup.SetActive(true);
            if(screentracer)
                screentracer.savelastscreen(unlockrequirementpopup);
        }
       else if (PlayerPrefs.GetInt("coin") >= gunprice)
        {
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - gunprice);
            cointext.text = PlayerPrefs.GetInt("coin").ToString();

            // The gun is marked owned first, so that checkgunlock switches the panels and shows
            // the stored upgrade levels, and checknextscreenbtn then reveals the next-screen
            // button.
            PlayerPrefs.SetInt(gunlockpref, 1);
            checkgunlock();
            checknextscreenbtn();
            FirebaseAnalytics.LogEvent(gunlockpref + "_Unlock", "gun", 1);
        }
        else
        {
            lowcoinpanel.SetActive(true);
            if (screentracer)
                screentracer.savelastscreen(lowcoinpanel);
        }
    }

    /// <summary>
    /// This only activates the object for the stored level. The previous level's object is hidden
    /// by the update handler before the index moves on.
    /// </summary>
    void checkrange()
    {
        int nextrange = PlayerPrefs.GetInt(rangepref);
        range[nextrange].SetActive(true);
    }

    /// <summary>
    /// Buys one range level, allowed only when map_state is at least 2. Example: at level 1 with
    /// rangeprice {100, 250, …}, the player pays 250, range[1] is hidden, the level becomes 2, the
    /// event gets the suffix _R2 and range[2] is shown.
    /// </summary>
    public void rangeupdatepressed()
    {
        int nextrange = PlayerPrefs.GetInt(rangepref);
        if (PlayerPrefs.GetInt("map_state") < 2){
            updaterequirementpopup.SetActive(true);
            if(screentracer)
                screentracer.savelastscreen(updaterequirementpopup);
        }
        else if (PlayerPrefs.GetInt("coin")>= rangeprice[nextrange])
        {
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - rangeprice[nextrange]);
            cointext.text = PlayerPrefs.GetInt("coin").ToString();
            range[nextrange].SetActive(false);
            nextrange = nextrange + 1;
            FirebaseAnalytics.LogEvent(gunlockpref + "_R" + nextrange, "update", 1);
            PlayerPrefs.SetInt(rangepref, nextrange);
            checkrange();

        }
        else
        {
            lowcoinpanel.SetActive(true);
            if (screentracer)
                screentracer.savelastscreen(lowcoinpanel);
        }
    }
    void checkgrip()
    {
        int nextgrip = PlayerPrefs.GetInt(grippref);
        grip[nextgrip].SetActive(true);
    }

    /// <summary>
    /// Follows the same flow as rangeupdatepressed, but uses the grip arrays and grippref and logs
    /// a _G suffix with the new level.
    /// </summary>
    public void gripupdatepressed()
    {
        int nextgrip = PlayerPrefs.GetInt(grippref);
        if (PlayerPrefs.GetInt("map_state") < 2)
        {
            updaterequirementpopup.SetActive(true);
            if (screentracer)
                screentracer.savelastscreen(updaterequirementpopup);
        }
        else if (PlayerPrefs.GetInt("coin") >= gripprice[nextgrip])
        {
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - gripprice[nextgrip]);
            cointext.text = PlayerPrefs.GetInt("coin").ToString();
            grip[nextgrip].SetActive(false);
            nextgrip = nextgrip + 1;
            FirebaseAnalytics.LogEvent(gunlockpref + "_G" + nextgrip, "update", 1);
            PlayerPrefs.SetInt(grippref, nextgrip);
            checkgrip();

        }
        else
        {
            lowcoinpanel.SetActive(true);
            if (screentracer)
                screentracer.savelastscreen(lowcoinpanel);
        }
    }
    void checknextpreviousbtn()
    {
        if (isnext)
        {
            nextbtn.SetActive(true);
        }
        else
        {
            nextbtn.SetActive(false);
        }
        if (isprevious)
        {
            previousbtn.SetActive(true);
        }
        else
        {
            previousbtn.SetActive(false);
        }
    }
    /// <summary>
    /// Switches pages only when isnext is set, which matches the button visibility chosen in
    /// checknextpreviousbtn.
    /// </summary>
    public void nextbtnpressed()
    {
        if(isnext)
        {
            this.gameObject.SetActive(false);
            nextpanel.SetActive(true);
        }
    }
    public void previousbtnpressed()
    {
        if (isprevious)
        {
            this.gameObject.SetActive(false);
            previouspanel.SetActive(true);
        }

    }

    /// <summary>
    /// The next-screen button is optional; when it is assigned, it is shown only for an owned gun,
    /// meaning a state other than 0 or -1.
    /// </summary>
    void checknextscreenbtn()
    {
        if (nextscreenbtn)
        {

            if (PlayerPrefs.GetInt(gunlockpref) == 0 || PlayerPrefs.GetInt(gunlockpref) == -1)
            {
                nextscreenbtn.SetActive(false);
            }
            else
            {
                nextscreenbtn.SetActive(true);
            }
        }
    }
}
