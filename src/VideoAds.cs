using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The rewarded video. Its reward goes to the screen that is open: GameGUI in a hunt scene, else
/// the Menu. A closed video is loaded again.
/// </summary>
public class VideoAds : MonoBehaviour {

	public static VideoAds instance;

	public string videoid;

	public RewardBasedVideoAd rewardBasedVideo;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded += videorewarded;
		rewardBasedVideo.OnAdClosed += videoclosed;
	}

	public void loadad () {
		if (!rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.LoadAd (new AdRequest.Builder ().Build (), videoid);
		}
	}

	public void showad () {
		if (rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		}
	}

	void videorewarded (object sender, Reward reward) {
		if (GameGUI.instance) {
			GameGUI.instance.showvideorewardpopup ();
		} else {
			GameObject.Find ("Menu").GetComponent<Menu> ().showvideorewardpopup ();
		}
	}

	void videoclosed (object sender, System.EventArgs args) {
		loadad ();
	}
}
