/*
 * Drives the game's first scenes the way a player would, through the Play harness. Each test seeds
 * PlayerPrefs and boots with launch or Host.boot, then sends typed commands: button handlers, key
 * presses and waits. It then checks which objects are active, what texts and prefs read, and what
 * service calls wrote to the captured console. Together the tests pin down the menu's rules:
 * splash timing, leaderboard submission, one-time popups, back navigation, prices, coin rewards
 * and the music setting. Tests that relaunch call Engine.Reset between launches, and each test
 * ends with clean, which fails if the engine counted any exception.
 */
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void the_splash_signs_in_and_opens_the_menu_after_4_seconds()
    {
        // Boots by hand instead of calling launch, because launch waits 4.2 seconds in one step
        // and this test must look at the state just before that point.
        Host.boot(null);
        run("wait 3.9");
        // At 3.9 seconds the splash scene (build index 0) is still active. Adding 0.3 more reaches
        // 4.2, the same wait launch uses, and by then scene 1 must be active.
        Assert.Equal(0, scene);
        Assert.True(PlayGameServices.isSignedIn());
        // Sign-in during the splash submits nothing: no score pref is set, so GetInt reads 0 and
        // last_leader_score stays 0.
        Assert.Equal(0, pref("last_leader_score"));
        run("wait 0.3");
        Assert.Equal(1, scene);
        Assert.True(open("Leaderboard"));
        Assert.True(open("Menu"));
        clean();
    }

    [Fact]
    public void the_leaderboard_takes_a_higher_score_else_shows_the_board()
    {
        PlayerPrefs.SetInt("score", 120);
        launch();
        run("Menu.leaderboardpressed");
        Assert.Equal(120, pref("last_leader_score"));
        // The submission is written to the captured console as the board name followed by the
        // score, so the test can read it there.
        Assert.Contains("leaderboards hunt_scores 120", console.ToString());
        PlayerPrefs.SetInt("score", 90);
        // A lower score of 90 leaves the stored 120 in place, and this second handler name is
        // expected to take the same path as Menu.leaderboardpressed.
        run("MainMenu.scoreleaderboard_pressed");
        Assert.Equal(120, pref("last_leader_score"));
        // After a sign-out, pressing the leaderboard must sign in again and still submit the new
        // higher score of 150.
        PlayGameServices.signOut();
        PlayerPrefs.SetInt("score", 150);
        run("Menu.leaderboardpressed");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal(150, pref("last_leader_score"));
        clean();
    }

    [Fact]
    public void the_menu_starts_with_coins_score_music_and_ads()
    {
        PlayerPrefs.SetInt("coin", 40);
        PlayerPrefs.SetInt("score", 75);
        launch();
        Assert.True(open("Menu/menupanel"));
        Assert.Equal("40", text("Menu/ctext"));
        Assert.Equal("75", text("Menu/scoretext"));
        Assert.True(open("Menu/musicOnbtn"));
        // With no sound pref seeded, the menu is expected to start with sound 1 and the menu
        // AudioSource at full volume.
        Assert.Equal(1, pref("sound"));
        Assert.Equal(1, find("Menu").GetComponent<AudioSource>().volume);
        Assert.True(AdsManager.instance.bannerView.shown);
        Assert.True(AdsManager.instance.interstitials[0].IsLoaded());
        Assert.True(VideoAds.instance.rewardBasedVideo.IsLoaded());
        // Played is left unset here, so neither the rate nor the share popup may appear.
        Assert.False(open("Menu/rateuspopup"));
        Assert.False(open("Menu/sharepopup"));
        clean();
    }

    [Fact]
    public void the_menu_opens_on_the_map_after_a_hunt_or_on_area_2_when_asked()
    {
        // show_map 1 makes the menu open on the map of selected_level 1, which is map2, instead of
        // the main panel.
        PlayerPrefs.SetInt("show_map", 1);
        PlayerPrefs.SetInt("selected_level", 1);
        launch();
        Assert.True(open("Menu/map2"));
        Assert.False(open("Menu/menupanel"));
        Engine.Reset();
        // The second launch checks that OpenMap2 opens the area panel once and is cleared to 0.
        // Escape then returns to the main panel.
        PlayerPrefs.SetInt("OpenMap2", 1);
        PlayerPrefs.SetInt("location2", 0);
        launch();
        Assert.True(open("Menu/locationpanel"));
        Assert.Equal(0, pref("OpenMap2"));
        run("key Escape");
        Assert.True(open("Menu/menupanel"));
        clean();
    }

    [Fact]
    public void one_time_popups_show_once()
    {
        // map_state 4 with gun2 at -1 triggers the gun-and-area popup, and Played 34 triggers the
        // share popup. Escape on the share popup reveals the rate popup underneath. Showing these
        // popups writes gun2 0, location2 0, gun_update 1 and Social 1.
        PlayerPrefs.SetInt("map_state", 4);
        PlayerPrefs.SetInt("gun2", -1);
        PlayerPrefs.SetInt("Played", 34);
        launch();
        Assert.True(open("Menu/gunandloctionavailablepopup"));
        Assert.True(open("Menu/sharepopup"));
        run("key Escape");
        Assert.True(open("Menu/rateuspopup"));
        Assert.Equal(0, pref("gun2"));
        Assert.Equal(0, pref("location2"));
        Assert.Equal(1, pref("gun_update"));
        Assert.Equal(1, pref("Social"));
        Engine.Reset();
        // Relaunches with those flags already set, plus Rate 1, to prove that none of the one-time
        // popups appears a second time.
        PlayerPrefs.SetInt("map_state", 4);
        PlayerPrefs.SetInt("gun_update", 1);
        PlayerPrefs.SetInt("gun2", 0);
        PlayerPrefs.SetInt("Social", 1);
        PlayerPrefs.SetInt("Rate", 1);
        PlayerPrefs.SetInt("Played", 34);
        launch();
        Assert.True(open("Menu/menupanel"));
        Assert.False(open("Menu/gunupdatesavailablepopup"));
        Assert.False(open("Menu/gunandloctionavailablepopup"));
        Assert.False(open("Menu/rateuspopup"));
        clean();
    }

    [Fact]
    public void escape_goes_back_and_from_the_last_screen_asks_to_exit()
    {
        launch();
        // Escape steps back one screen, from the area panel to the main panel. From the main panel
        // it opens the exit panel instead of leaving at once.
        run("Menu.playpressed", "key Escape");
        Assert.True(open("Menu/menupanel"));
        Assert.False(open("Menu/locationpanel"));
        run("key Escape");
        Assert.True(open("Menu/exitpanel"));
        Assert.False(open("Menu/menupanel"));
        run("Menu.nopressed");
        Assert.True(open("Menu/menupanel"));
        // Quitting needs both the exit button and a yes. The harness reports the quit through
        // Engine.quit rather than ending the process.
        run("Menu.exitpressed", "Menu.yespressed");
        Assert.True(Engine.quit);
        clean();
    }

    [Fact]
    public void an_area_is_offered_then_bought_with_coins_then_selected()
    {
        PlayerPrefs.SetInt("coin", 3000);
        launch();
        run("Menu.playpressed");
        Assert.True(open("Menu/locationpanel/location2/lockpanel"));
        Assert.True(open("Menu/locationpanel/location1/unlockpanel"));
        // With the value the launch leaves in location2, buying shows the requirement popup.
        // Setting location2 to 0 marks the area as buyable.
        run("location2.buylocationpressed");
        Assert.True(open("Menu/locationpanel/location2/requirementpopup"));
        run("key Escape");
        PlayerPrefs.SetInt("location2", 0);
        run("location2.buylocationpressed");
        Assert.Equal(1, pref("location2"));
        // Area 2 costs 2500 coins: 3000 minus 2500 leaves the 500 shown in the coin text.
        Assert.Equal("500", text("Menu/ctext"));
        Assert.True(open("Menu/locationpanel/location2/unlockpanel"));
        run("location2.locationselectpressed");
        Assert.Equal(1, pref("selected_level"));
        Assert.True(open("Menu/gunpanel"));
        Assert.False(open("Menu/locationpanel"));
        clean();
    }

    [Fact]
    public void an_area_costs_more_than_the_coins_opens_low_coins()
    {
        // 2499 is one coin short of the 2500 price, so the low-coins panel opens and neither the
        // area flag nor the coins change.
        PlayerPrefs.SetInt("coin", 2499);
        PlayerPrefs.SetInt("location2", 0);
        launch();
        run("Menu.playpressed", "location2.buylocationpressed");
        Assert.True(open("Menu/locationpanel/location2/lowcoinpanel"));
        Assert.Equal(0, pref("location2"));
        Assert.Equal(2499, pref("coin"));
        clean();
    }

    [Fact]
    public void the_gun_shop_sells_guns_and_upgrades()
    {
        PlayerPrefs.SetInt("coin", 3000);
        // map_state 4 unlocks upgrades and gun 2. The flags gun_update, Social and gun2 0 keep the
        // launch popups away so the gun panel can be reached.
        PlayerPrefs.SetInt("map_state", 4);
        PlayerPrefs.SetInt("gun_update", 1);
        PlayerPrefs.SetInt("Social", 1);
        PlayerPrefs.SetInt("gun2", 0);
        launch();
        run("Menu.playpressed", "location1.locationselectpressed");
        Assert.True(open("Menu/gunpanel/Gun 1/unlockpanel"));
        Assert.True(open("Menu/gunpanel/Gun 1/range0"));
        Assert.True(open("Menu/gunpanel/nextscreenbtn"));
        run("Gun 1.rangeupdatepressed", "Gun 1.gripupdatepressed");
        Assert.Equal(1, pref("range1"));
        Assert.Equal(1, pref("grip1"));
        Assert.True(open("Menu/gunpanel/Gun 1/range1"));
        Assert.False(open("Menu/gunpanel/Gun 1/range0"));
        // A range and a grip upgrade together cost 1000 coins: 3000 becomes 2000. Each upgrade
        // raises its own pref and swaps the range image.
        Assert.Equal("2000", text("Menu/ctext"));
        run("Gun 1.nextbtnpressed");
        Assert.Equal(1, pref("selected_gun"));
        Assert.True(open("Menu/gunpanel/Gun 2/lockpanel"));
        // The next-screen button hides while the shown gun is still locked and comes back once it
        // is bought.
        Assert.False(open("Menu/gunpanel/nextscreenbtn"));
        run("Gun 2.buygunpressed");
        Assert.True(open("Menu/gunpanel/Gun 2/lowcoinpanel"));
        // Gun 2 costs 2200. With 2000 coins the low-coins panel opens, and with exactly 2200 the
        // purchase leaves 0 coins.
        PlayerPrefs.SetInt("coin", 2200);
        run("Gun 2.buygunpressed");
        Assert.Equal(1, pref("gun2"));
        Assert.Equal(0, pref("coin"));
        Assert.True(open("Menu/gunpanel/nextscreenbtn"));
        // With 0 coins left, an upgrade on gun 2 falls back to the low-coins panel.
        run("Gun 2.rangeupdatepressed");
        Assert.True(open("Menu/gunpanel/Gun 2/lowcoinpanel"));
        run("Gun 2.previousbtnpressed");
        Assert.Equal(0, pref("selected_gun"));
        Assert.True(open("Menu/gunpanel/Gun 1"));
        clean();
    }

    [Fact]
    public void gun_upgrades_wait_for_map_state_2_and_gun_2_for_map_state_4()
    {
        PlayerPrefs.SetInt("coin", 3000);
        launch();
        // Without map_state seeded, an upgrade shows its requirement popup and range1 stays 0.
        run("Menu.playpressed", "location1.locationselectpressed", "Gun 1.rangeupdatepressed");
        Assert.True(open("Menu/gunpanel/Gun 1/updaterequirementpopup"));
        Assert.Equal(0, pref("range1"));
        run("Gun 1.nextbtnpressed", "Gun 2.buygunpressed");
        Assert.True(open("Menu/gunpanel/Gun 2/unlockrequirementpopup"));
        // After a plain launch gun2 is expected to read -1. Buying it is refused with a popup, and
        // the coins stay at 3000.
        Assert.Equal(-1, pref("gun2"));
        Assert.Equal(3000, pref("coin"));
        clean();
    }

    [Fact]
    public void maps_open_by_area_with_their_locks_and_home_or_back()
    {
        // With map_state 2, lock2 is hidden and lock3 shown. Map 2's animator runs as the current
        // choice, and wave_no is 2.
        PlayerPrefs.SetInt("map_state", 2);
        PlayerPrefs.SetInt("gun_update", 1);
        launch();
        run("Menu.playpressed", "location1.locationselectpressed", "Menu.gunnextscreenpressed");
        Assert.True(open("Menu/map1"));
        Assert.False(open("Menu/map1/lock2"));
        Assert.True(open("Menu/map1/lock3"));
        Assert.True(find("Menu/map1/map2").GetComponent<Animator>().enabled);
        Assert.Equal(2, pref("wave_no"));
        Assert.True(open("Menu/map1/backbtn"));
        // Choosing map 1 stores position 1 and moves the animation to map 1. Choosing a locked
        // map, 5, only opens the lock popup, so wave_no keeps the 1 just set.
        run("map1.mapselectpressed 1");
        Assert.Equal(1, pref("position"));
        Assert.True(find("Menu/map1/map1").GetComponent<Animator>().enabled);
        Assert.False(find("Menu/map1/map2").GetComponent<Animator>().enabled);
        run("map1.mapselectpressed 5");
        Assert.True(open("Menu/map1/lockpopup"));
        Assert.Equal(1, pref("wave_no"));
        // The first escape closes the lock popup and the second leaves the map for the gun panel.
        run("key Escape", "key Escape");
        Assert.True(open("Menu/gunpanel"));
        clean();
    }

    [Fact]
    public void hunt_fills_the_loading_bar_then_opens_the_area_scene()
    {
        launch();
        run("Menu.playpressed", "location1.locationselectpressed", "Menu.gunnextscreenpressed", "Menu.huntpressed");
        Assert.True(open("Menu/loadingpanel"));
        // The banner hides during loading, and show_map is set so that the menu returns to the map
        // after the hunt.
        Assert.False(AdsManager.instance.bannerView.shown);
        Assert.Equal(1, pref("show_map"));
        // At 4.5 seconds the loading bar is past 0.8 but scene 1 is still active. Waiting 0.6 more
        // reaches 5.1 seconds and the area scene 2; the hunt helper waits 5.5.
        run("wait 4.5");
        Assert.Equal(1, scene);
        Assert.True(find("Menu/loadingbar").GetComponent<UnityEngine.UI.Image>().fillAmount > 0.8f);
        run("wait 0.6");
        Assert.Equal(2, scene);
        // Home in the hunt returns to the menu, and the short wait lets the scene load.
        run("Canvas.homePressed", "wait 0.1");
        Assert.True(open("Menu/menupanel"));
        // Home from the map goes to the main panel, yet escape afterwards still leads back to the
        // gun panel.
        run("Menu.playpressed", "location1.locationselectpressed", "Menu.gunnextscreenpressed", "Menu.homebuttonpressed");
        Assert.True(open("Menu/menupanel"));
        Assert.False(open("Menu/map1"));
        run("key Escape");
        Assert.True(open("Menu/gunpanel"));
        Assert.False(open("Menu/map1"));
        clean();
    }

    [Fact]
    public void free_coins_for_rating_installing_and_testing()
    {
        launch();
        run("Menu.freecoinpressed");
        Assert.True(open("Menu/freecoinpanel"));
        Assert.True(open("Menu/rateusbtns"));
        // Over this sequence, including the repeated rate and install presses, the coins must
        // total exactly 1030. The rate and more buttons log their store URLs to the console.
        run("Menu.rateuscoinpressed", "Menu.installcoinpressed", "Menu.testcoin", "Menu.rateuspressed", "Menu.morepressed",
            "Menu.rateuscoinpressed", "Menu.installcoinpressed");
        Assert.Equal(1030, pref("coin"));
        Assert.Equal("1030", text("Menu/ctext"));
        Assert.Equal(1, pref("Rate"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer", console.ToString());
        run("key Escape", "Menu.freecoinpressed");
        // Once Rate is 1, the free-coin panel swaps to the button set without rating.
        Assert.True(open("Menu/norateusbtns"));
        Assert.False(open("Menu/rateusbtns"));
        clean();
    }

    [Fact]
    public void coin_purchases_pay_only_when_the_store_is_paid()
    {
        launch();
        // While GoogleIAB.testPays is false the purchase logs unpaid and adds nothing.
        run("Menu.inAppPurchasepressed", "Menu.purchasecoinpressed 1");
        Assert.True(open("Menu/inAppPurchasepanel"));
        Assert.Equal(0, pref("coin"));
        Assert.Contains("unpaid", console.ToString());
        GoogleIAB.testPays = true;
        run("Menu.purchasecoinpressed 1");
        Assert.Equal(3000, pref("coin"));
        Assert.Equal("3000", text("Menu/ctext"));
        // Product 1 pays 3000 and product 0 pays 1000, taking the coins from 3000 to 4000. The
        // second handler name reaches the same purchase path.
        run("MainMenu.inappPurchaseproduct_pressed 0");
        Assert.Equal(4000, pref("coin"));
        clean();
    }

    [Fact]
    public void music_off_in_the_menu_keeps_the_hunt_quiet()
    {
        launch();
        run("Menu.musicpressed");
        Assert.Equal(0, pref("sound"));
        Assert.True(open("Menu/musicoffbtn"));
        Assert.Equal(0, find("Menu").GetComponent<AudioSource>().volume);
        // The muted setting must carry into the hunt: the Canvas music neither plays nor has
        // volume, and the dog's AudioSource is disabled.
        run("Menu.playpressed", "location1.locationselectpressed", "Menu.gunnextscreenpressed", "Menu.huntpressed", "wait 5.5");
        var music = find("Canvas").GetComponent<AudioSource>();
        Assert.False(music.isPlaying);
        Assert.Equal(0, music.volume);
        Assert.False(find("Canvas/dog_image").GetComponent<AudioSource>().enabled);
        // Back in the menu, pressing music again restores sound 1 and full volume.
        run("Canvas.homePressed", "wait 0.1", "Menu.musicpressed");
        Assert.Equal(1, pref("sound"));
        Assert.Equal(1, find("Menu").GetComponent<AudioSource>().volume);
        clean();
    }

    [Fact]
    public void rate_and_share_popups_open_their_pages()
    {
        PlayerPrefs.SetInt("Played", 34);
        launch();
        // Played 34 opens the share popup, whose buttons log the share URLs. Escape then uncovers
        // the rate popup.
        run("Menu.openfacebook", "Menu.opentwitter", "key Escape");
        Assert.Contains("OpenURL https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com", console.ToString());
        Assert.Contains("OpenURL https://twitter.com/intent/tweet", console.ToString());
        Assert.True(open("Menu/rateuspopup"));
        // Rating now sets Rate 1, closes the popup and logs the store page URL.
        run("Menu.ratenowpressed");
        Assert.Equal(1, pref("Rate"));
        Assert.False(open("Menu/rateuspopup"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details", console.ToString());
        clean();
    }

    [Fact]
    public void a_rewarded_video_gives_20_coins_once()
    {
        launch();
        // A watched video adds 20 coins, shows a reward popup and leaves a rewarded video loaded
        // for the next time.
        run("Menu.watchvideo");
        Assert.True(open("Menu/videorewardpopup"));
        Assert.Equal(20, pref("coin"));
        Assert.Equal("20", text("Menu/ctext"));
        Assert.True(VideoAds.instance.rewardBasedVideo.IsLoaded());
        run("key Escape");
        Assert.True(open("Menu/menupanel"));
        clean();
    }

    [Fact]
    public void popup_shortcuts_lead_to_the_gun_and_area_screens()
    {
        // map_state 2 alone shows the gun-updates popup, and its shortcut opens the gun panel in
        // place of the main panel.
        PlayerPrefs.SetInt("map_state", 2);
        launch();
        Assert.True(open("Menu/gunupdatesavailablepopup"));
        run("Menu.gotoupdategunpressed");
        Assert.True(open("Menu/gunpanel"));
        Assert.False(open("Menu/gunupdatesavailablepopup"));
        Assert.False(open("Menu/menupanel"));
        run("key Escape");
        Assert.True(open("Menu/menupanel"));
        Engine.Reset();
        // With map_state 4 and gun2 at -1, the other popup's shortcut opens the area panel with
        // area 2 still locked.
        PlayerPrefs.SetInt("map_state", 4);
        PlayerPrefs.SetInt("gun_update", 1);
        PlayerPrefs.SetInt("gun2", -1);
        launch();
        Assert.True(open("Menu/gunandloctionavailablepopup"));
        run("Menu.gotobuylocationpressed");
        Assert.True(open("Menu/locationpanel"));
        Assert.True(open("Menu/locationpanel/location2/lockpanel"));
        clean();
    }
}
