/*
 * Shows the gun chosen in the shop: resetGun reads selected_gun, logs it and activates only the
 * matching entry in guns, and getGun returns that entry's Gun component.
 */
using UnityEngine;
using Firebase.Analytics;
public class Gunsetting : MonoBehaviour
{

    public GameObject[] guns;
    private int gun_no;

    void Awake()
    {
        resetGun();
    }
    public void resetGun()
    {
        gun_no = PlayerPrefs.GetInt("selected_gun");
        // The event name counts from one, so index 0 logs Gun1.
        FirebaseAnalytics.LogEvent("Gun" + (gun_no + 1), "gun", 1);
        for (int i=0;i<guns.Length;i++)
        {
            if(i==gun_no)
                guns[i].SetActive(true);
            else
                guns[i].SetActive(false);
        }
           
        
    }

    public Gun getGun()
    {

        return guns[gun_no].GetComponent<Gun>();
    }

    public bool checkGun()
    {
        if (PlayerPrefs.GetInt("gun2") == 0)
            return true;
        return false;
    }

}
