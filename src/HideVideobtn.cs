/*
 * On every frame, shows the video button only while the shared rewarded video reports that it is
 * loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class HideVideobtn : MonoBehaviour
{

    public GameObject videobtn;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(VideoAds.instance.rewardBasedVideo.IsLoaded())
        {
            videobtn.SetActive(true);
        }
        else
        {
            videobtn.SetActive(false);
        }
    }
}
