/*
 * Runs one location's shop page with the same PlayerPrefs states as the guns: -1 means the
 * requirement is not met, 0 means buyable, and anything else means owned. OnEnable switches the
 * lock and unlock panels. Buying either shows the requirement popup, takes coins and marks the
 * location owned, or reports too few coins. Selecting a location stores it as the chosen level and
 * moves on through the screen tracer.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class LocationShop : MonoBehaviour
{
    [Header("Lock/Unlock")]
    public GameObject lockpanel, unlockpanel;
    public string locationlockpref;
    public int locationprice;
    public GameObject lowcoinpanel,requirementpopup;
    public ScreenTracer screentracer;

    [Header("Location Selection")]
    public int locationindex;
    public GameObject nextscreen;
    void Awake()
    {
        // Each default is seeded separately: location1 starts owned and location2 starts
        // requirement-locked. Nothing in this class changes -1 to 0.
        if (!PlayerPrefs.HasKey("location1")) { 
            PlayerPrefs.SetInt("location1", 1);
        }
        if (!PlayerPrefs.HasKey("location2"))
        {
            PlayerPrefs.SetInt("location2", -1);
        }
    }
    void OnEnable()
    {
        checklocationlock();

    }

    void checklocationlock()
    {


        if (PlayerPrefs.GetInt(locationlockpref) == 0 || PlayerPrefs.GetInt(locationlockpref) == -1)
        {
            lockpanel.SetActive(true);
            unlockpanel.SetActive(false);
        }
        else
        {
            lockpanel.SetActive(false);
            unlockpanel.SetActive(true);
        }
    }
    public void buylocationpressed()
    {
        if (PlayerPrefs.GetInt(locationlockpref) == -1)
        {
            requirementpopup.SetActive(true);
            screentracer.savelastscreen(requirementpopup);
        }
        else if (PlayerPrefs.GetInt("coin") >= locationprice)
        {
            PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - locationprice);
            // The balance text is refreshed through the Menu object, which is found by name.
            GameObject.Find("Menu").GetComponent<Menu>().updatecointext();

            PlayerPrefs.SetInt(locationlockpref, 1);
            checklocationlock();
            FirebaseAnalytics.LogEvent(locationlockpref + "_Unlock", "location", 1);
        }
        else
        {
            lowcoinpanel.SetActive(true);
            screentracer.savelastscreen(lowcoinpanel);
        }
    }

    public void locationselectpressed()
    {
        PlayerPrefs.SetInt("selected_level",locationindex);
        // The current screen is read before savelastscreen records nextscreen, so the old screen
        // is the one that gets hidden.
        screentracer.currentscreen().SetActive(false);
        nextscreen.SetActive(true);
        screentracer.savelastscreen(nextscreen);
    }

}
