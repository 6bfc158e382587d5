/*
 * Drives the main menu from launch and checks the prefs it saves and the panels it opens. It
 * covers first-launch defaults, the rating prompt, energy refill over time, panel navigation,
 * buying area 2, upgrades and guns, ammunition, map choice, energy purchases, free coins and
 * sound. Each test seeds PlayerPrefs, calls launch, and presses named menu actions through run,
 * some with a numeric or panel-name argument. It then reads back prefs, texts, open panels and bar
 * fills. The prices traced here are 500 per upgrade step, 5 per round, 100 per energy point, 2500
 * for area 2 and 2200 for gun 2.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
    /// <summary>
    /// fillAmount of the Image at a path, used to read the upgrade bars.
    /// </summary>
    static float fill(string path) => find(path).GetComponent<Image>().fillAmount;

    [Fact]
    public void the_first_launch_seeds_the_prefs_and_plays_music()
    {
        // A launch with no saved prefs seeds the defaults below, counts the play in Played and
        // starts the menu music because sound is on.
        launch();
        Assert.Equal(-1, pref("selected_level"));
        Assert.Equal(7, pref("energy"));
        Assert.Equal(600, pref("bullet_coin"));
        Assert.Equal(-1, pref("location2"));
        Assert.Equal(1, pref("Played"));
        Assert.True(open("MainMenu/menu_panel"));
        Assert.True(open("MainMenu/sound_on"));
        Assert.True(find("MainMenu").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("7", text("MainMenu/energy_text"));
        Assert.False(open("MainMenu/rateus_panel"));
        clean();
    }

    [Fact]
    public void the_fifth_launch_asks_for_a_rating_energy_refills_and_a_hunt_returns_to_the_map()
    {
        // Played 4 makes this the fifth launch, which opens the rate-us panel. Energy 3 with a
        // save time 12 minutes old gains two 5-minute points, reaching 5. selected_level 0 with
        // map_state 2 reopens the map as after a hunt: map 2 is unlocked and highlighted, map 3 is
        // still locked and area 2's first map is not shown.
        PlayerPrefs.SetInt("Played", 4);
        PlayerPrefs.SetInt("energy", 3);
        PlayerPrefs.SetString("time", System.DateTime.Now.AddMinutes(-12).ToString("MM/dd/yyyy HH:mm:ss"));
        PlayerPrefs.SetInt("selected_level", 0);
        PlayerPrefs.SetInt("map_state", 2);
        launch();
        Assert.True(open("MainMenu/rateus_panel"));
        Assert.Equal(5, pref("energy"));
        Assert.Equal("5", text("MainMenu/energy_text"));
        Assert.True(open("MainMenu/map_panel"));
        Assert.True(open("MainMenu/maphome_button"));
        Assert.False(open("MainMenu/map_panel/map_lock2"));
        Assert.True(open("MainMenu/map_panel/map_lock3"));
        Assert.True(find("MainMenu/map_panel/map_open2").GetComponent<Animator>().enabled);
        Assert.False(open("MainMenu/map_panel/map2_open0"));
        clean();

        // After the last map of area 1, the map opens on that map.
        Engine.Reset();
        PlayerPrefs.SetInt("selected_level", 0);
        PlayerPrefs.SetInt("map_state", 8);
        launch();
        Assert.True(find("MainMenu/map_panel/map_open7").GetComponent<Animator>().enabled);
        clean();
    }

    [Fact]
    public void energy_refills_a_point_each_5_minutes_up_to_7()
    {
        const string format = "MM/dd/yyyy HH:mm:ss";
        var invariant = CultureInfo.InvariantCulture;
        // Twelve minutes give two points, and the saved time moves forward by exactly 10 minutes,
        // so the 2 leftover minutes count toward the next point.
        var saved = System.DateTime.Now.AddMinutes(-12);
        PlayerPrefs.SetInt("energy", 2);
        PlayerPrefs.SetString("time", saved.ToString(format, invariant));
        // A device that writes dates day first with dots reads and writes the saved time the same.
        var dayFirst = (CultureInfo)invariant.Clone();
        dayFirst.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
        dayFirst.DateTimeFormat.DateSeparator = ".";
        CultureInfo.CurrentCulture = dayFirst;
        try
        {
            launch();
            Assert.Equal(4, pref("energy"));
            Assert.Equal(saved.AddMinutes(10).ToString(format, invariant), PlayerPrefs.GetString("time"));
        }
        finally
        {
            // Restored in finally so later steps, including the next SetString, which formats with
            // the current culture, see the invariant culture.
            CultureInfo.CurrentCulture = invariant;
        }
        // An hour would be worth 12 points, but energy stops at 7 when playPressed next reads it.
        PlayerPrefs.SetString("time", System.DateTime.Now.AddMinutes(-60).ToString(format));
        run("MainMenu.playPressed");
        Assert.Equal(7, pref("energy"));
        clean();
    }

    [Fact]
    public void the_panels_lead_forward_and_back()
    {
        launch();
        // Play leads to locations, location 1 to guns and next to the map. Each back button
        // returns one step, and home returns to the menu.
        run("MainMenu.playPressed");
        Assert.True(open("MainMenu/location_panel"));
        Assert.False(open("MainMenu/menu_panel"));
        run("MainMenu.locationback_pressed", "MainMenu.playPressed", "MainMenu.location1_pressed");
        Assert.True(open("MainMenu/guns_panel"));
        run("MainMenu.gunback_pressed");
        Assert.True(open("MainMenu/location_panel"));
        run("MainMenu.location1_pressed", "MainMenu.gunnextsc_pressed");
        Assert.True(open("MainMenu/map_panel"));
        Assert.True(open("MainMenu/mapback_button"));
        run("MainMenu.mapback_pressed");
        Assert.True(open("MainMenu/guns_panel"));
        Assert.False(open("MainMenu/map_panel"));
        run("MainMenu.gunnextsc_pressed", "MainMenu.maphome_pressed");
        Assert.True(open("MainMenu/menu_panel"));
        // Exit opens its prompt, no and claim go back to the menu and open the scores panel, and
        // yes sets Engine.quit.
        run("MainMenu.ExitPressed");
        Assert.True(open("MainMenu/exit_panel"));
        Assert.False(open("MainMenu/scores_panel"));
        run("MainMenu.exitno_pressed", "MainMenu.claim_pressed");
        Assert.True(open("MainMenu/menu_panel"));
        Assert.True(open("MainMenu/scores_panel"));
        Assert.False(open("MainMenu/exit_panel"));
        run("MainMenu.exityes_pressed");
        Assert.True(Engine.quit);
        clean();
    }

    [Fact]
    public void area_2_is_noticed_then_offered_then_bought_then_entered()
    {
        PlayerPrefs.SetInt("coin", 2000);
        launch();
        // Before map_state 4, area 2 only shows a notice that closes after about 2 s.
        run("MainMenu.playPressed", "MainMenu.location2_pressed");
        Assert.True(open("MainMenu/location2_popup1"));
        run("wait 2.1");
        Assert.False(open("MainMenu/location2_popup1"));
        PlayerPrefs.SetInt("map_state", 4);
        // At map_state 4, playPressed sets location2 to 0 and shows the unlock popup.
        run("MainMenu.locationback_pressed", "MainMenu.playPressed");
        Assert.Equal(0, pref("location2"));
        Assert.True(open("MainMenu/location2Unlock_popup"));
        run("MainMenu.location2_pressed");
        Assert.True(open("MainMenu/lowcoin_panel"));
        PlayerPrefs.SetInt("coin", 2600);
        // 2000 coins fall short, while 2600 buys the area and leaves 100, so it costs 2500.
        run("MainMenu.location2_pressed");
        Assert.Equal(1, pref("location2"));
        Assert.Equal("100", text("MainMenu/coin_text"));
        // Once bought, pressing area 2 enters it with selected_level 1 and wave_no 0 and moves on
        // to the guns panel.
        run("MainMenu.location2_pressed");
        Assert.Equal(1, pref("selected_level"));
        Assert.Equal(0, pref("wave_no"));
        Assert.True(open("MainMenu/guns_panel"));
        clean();
    }

    [Fact]
    public void upgrades_fill_the_bars_in_three_steps_of_500_coins()
    {
        PlayerPrefs.SetInt("coin", 5200);
        PlayerPrefs.SetInt("map_state", 2);
        launch();
        // Each grip press on gun 1 costs 500 and fills the bar in steps of 0.3, 0.6, then 1. So
        // 5200 − 3 × 500 = 3700, and a fourth press only shows the full-upgrades popup without
        // charging.
        run("MainMenu.playPressed", "MainMenu.location1_pressed", "MainMenu.gripUpdation_Pressed 1", "MainMenu.gripUpdation_Pressed 1");
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("grip1"), 3);
        run("MainMenu.gripUpdation_Pressed 1");
        Assert.Equal(1, fill("MainMenu/gripbar1"));
        Assert.False(open("MainMenu/grip1Images"));
        Assert.Equal(3700, pref("coin"));
        run("MainMenu.gripUpdation_Pressed 1");
        Assert.True(open("MainMenu/fullUpgrades_popup"));
        Assert.Equal(3700, pref("coin"));
        // Gun 2's range can be upgraded before the gun is owned: its first step fills 0.3 and
        // leaves 3700 − 500 = 3200.
        run("MainMenu.rangeUpdation_Pressed 2");
        Assert.Equal(0.3f, fill("MainMenu/rangebar2"), 3);
        Assert.Equal("3200", text("MainMenu/coin_text"));
        // Moving to an unowned gun shows its unavailable notice, hides the next-screen button and
        // sets selected_gun to 1. Buying gun 2 leaves 1000, and going back selects 0 again.
        run("MainMenu.gunnext_pressed");
        Assert.True(open("MainMenu/gun2Unvailable"));
        Assert.False(open("MainMenu/gunnextscreen_button"));
        Assert.Equal(1, pref("selected_gun"));
        run("MainMenu.gun_pressed 2");
        Assert.Equal(1, pref("gun2"));
        Assert.Equal(1000, pref("coin"));
        run("MainMenu.gunprevious_pressed");
        Assert.True(open("MainMenu/gun1unlock"));
        Assert.Equal(0, pref("selected_gun"));
        clean();
    }

    [Fact]
    public void upgrades_wait_for_map_state_2_and_need_500_coins()
    {
        PlayerPrefs.SetInt("coin", 400);
        launch();
        // Upgrades are refused before map_state 2, with a notice that closes after about 2 s.
        // After that, 400 coins fall short of 500 and range1 stays 0.
        run("MainMenu.playPressed", "MainMenu.location1_pressed", "MainMenu.rangeUpdation_Pressed 1");
        Assert.True(open("MainMenu/updationUnavailable_popup"));
        run("wait 2.1");
        Assert.False(open("MainMenu/updationUnavailable_popup"));
        PlayerPrefs.SetInt("map_state", 2);
        run("MainMenu.rangeUpdation_Pressed 1");
        Assert.True(open("MainMenu/lowcoin_panel"));
        Assert.Equal(0, PlayerPrefs.GetFloat("range1"));
        clean();
    }

    [Fact]
    public void ammunition_is_upgraded_bought_in_a_cart_and_loaded_before_the_map()
    {
        PlayerPrefs.SetInt("coin", 1000);
        launch();
        // The ammunition upgrade raises bullet_limit to 15 for the 600 that bullet_coin held at
        // launch, leaving 400, and raises the next price to 900.
        run("MainMenu.bulletupgrade_pressed");
        Assert.Equal(15, pref("bullet_limit"));
        Assert.Equal(900, pref("bullet_coin"));
        Assert.Equal("0/15", text("MainMenu/bulletcart_text"));
        Assert.Equal(400, pref("coin"));
        // Next with an empty cart opens the bag popup. Plus with nothing in reserve asks to buy
        // rounds, and yes opens the buy panel.
        run("MainMenu.bulletnext_pressed");
        Assert.True(open("MainMenu/bulletsbag_popup"));
        run("MainMenu.bulletsOk_pressed", "MainMenu.bulletplus_pressed");
        Assert.True(open("MainMenu/buybullets_popup"));
        run("MainMenu.bulletno_pressed", "MainMenu.bulletplus_pressed", "MainMenu.bulletyes_pressed");
        Assert.True(open("MainMenu/buyBullets_panel"));
        Assert.False(open("MainMenu/buybullets_popup"));
        // Three plus presses and one minus leave 2 rounds at 5 coins each. Confirm takes the 10
        // coins, and pressing confirm again changes neither coins nor bullets.
        run("MainMenu.buybulletplus_pressed", "MainMenu.buybulletplus_pressed", "MainMenu.buybulletplus_pressed", "MainMenu.buybulletminus_pressed");
        Assert.Equal("2", text("MainMenu/buybulletcart_text"));
        Assert.Equal("10", text("MainMenu/buybulletcoin_text"));
        run("MainMenu.Buybulletsconfirm_pressed");
        Assert.True(open("MainMenu/buybulletSuccees"));
        Assert.Equal(390, pref("coin"));
        Assert.Equal(2, pref("bullets"));
        run("MainMenu.Buybulletsconfirm_pressed");
        Assert.Equal(390, pref("coin"));
        Assert.Equal(2, pref("bullets"));
        run("MainMenu.buybulletBack_pressed");
        Assert.False(open("MainMenu/buyBullets_panel"));
        Assert.Equal("0", text("MainMenu/buybulletcart_text"));
        // With rounds loaded, next goes on to the map.
        run("MainMenu.bulletnext_pressed");
        Assert.True(open("MainMenu/map_panel"));
        clean();
    }

    [Fact]
    public void bought_rounds_go_to_the_reserve_and_load_one_by_one_up_to_the_limit()
    {
        PlayerPrefs.SetInt("coin", 100);
        launch();
        // Ten rounds at 5 coins use 50 of the 100 and go to total_bullets, while the cart shows
        // the default limit of 7.
        for (int i = 0; i < 10; i++)
            run("MainMenu.buybulletplus_pressed");
        run("MainMenu.Buybulletsconfirm_pressed");
        Assert.Equal(10, pref("total_bullets"));
        Assert.Equal("10", text("MainMenu/bullet_text"));
        Assert.Equal("0/7", text("MainMenu/bulletcart_text"));
        PlayerPrefs.SetInt("bullets", 6);
        // With 6 loaded, the first plus moves one round from the reserve (10 to 9); the second is
        // refused at the limit of 7.
        run("MainMenu.bulletplus_pressed", "MainMenu.bulletplus_pressed");
        Assert.Equal(7, pref("bullets"));
        Assert.Equal(9, pref("total_bullets"));
        Assert.Equal("7/7", text("MainMenu/bulletcart_text"));
        // The 50 coins left buy exactly ten more rounds at 5; the eleventh press opens the
        // low-coin panel.
        for (int i = 0; i < 10; i++)
            run("MainMenu.buybulletplus_pressed");
        Assert.False(open("MainMenu/lowcoin_panel"));
        run("MainMenu.buybulletplus_pressed");
        Assert.True(open("MainMenu/lowcoin_panel"));
        clean();
    }

    [Fact]
    public void a_map_is_chosen_up_to_the_unlocked_one_and_hunt_opens_the_scene()
    {
        PlayerPrefs.SetInt("map_state", 2);
        PlayerPrefs.SetInt("gun_update", 1);
        launch();
        // With map_state 2, maps up to 2 can be selected. Map 3 shows the lock popup and leaves
        // map 1 chosen, as the position saved below shows.
        run("MainMenu.playPressed", "MainMenu.location1_pressed", "MainMenu.gunnextsc_pressed", "MainMenu.selectmap 1");
        Assert.True(find("MainMenu/map_panel/map_open1").GetComponent<Animator>().enabled);
        Assert.False(find("MainMenu/map_panel/map_open2").GetComponent<Animator>().enabled);
        run("MainMenu.selectmap 3");
        Assert.True(open("MainMenu/maplock_popup"));
        // Hunt saves wave_no 1 and position 1, disables the hunt button and shows loading until
        // scene 2 opens about 5.2 s later. That scene's wave has 8 ducks and 9 bullets.
        run("MainMenu.hunt_pressed");
        Assert.Equal(1, pref("wave_no"));
        Assert.Equal(1, pref("position"));
        Assert.False(find("MainMenu/maphunt_button").GetComponent<Button>().interactable);
        Assert.True(open("MainMenu/loading_panel"));
        run("wait 5.2", "wait 0.1");
        Assert.Equal(2, scene);
        Assert.Equal("0/8", text("Canvas/target_text"));
        Assert.Equal("Hunt 8 Ducks With 9 Bullets", text("Canvas/skippanel/skiptext"));
        clean();
    }

    [Fact]
    public void the_energy_cart_stops_at_7_and_confirms_for_100_coins_a_point()
    {
        PlayerPrefs.SetInt("energy", 5);
        PlayerPrefs.SetString("time", System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
        PlayerPrefs.SetInt("coin", 300);
        launch();
        // Each energy plus adds a point to the cart at 100 coins. From 5, a third plus would pass
        // 7, so it shows the limit notice instead.
        run("MainMenu.scoreEnergy_pressed", "MainMenu.energyplus_pressed", "MainMenu.energyplus_pressed");
        Assert.True(open("MainMenu/getenergy_panel"));
        Assert.Equal("200", text("MainMenu/energycoin_text"));
        run("MainMenu.energyplus_pressed");
        Assert.True(open("MainMenu/energylimit"));
        // Minus then confirm buys one point for 100 coins, and the cart count goes back to 0.
        run("MainMenu.energyOk_pressed", "MainMenu.energyminus_pressed", "MainMenu.energyconfirm_pressed");
        Assert.False(open("MainMenu/energylimit"));
        Assert.Equal(6, pref("energy"));
        Assert.Equal(200, pref("coin"));
        Assert.Equal("6", text("MainMenu/energy_text"));
        Assert.Equal("0", text("MainMenu/energylevel_text"));
        run("MainMenu.energyBack_pressed");
        Assert.False(open("MainMenu/getenergy_panel"));
        Assert.True(open("MainMenu/menu_panel"));
        PlayerPrefs.SetInt("coin", 50);
        // At 50 coins even one point is unaffordable, so plus opens the low-coin panel.
        run("MainMenu.energyplus_pressed");
        Assert.True(open("MainMenu/lowcoin_panel"));
        clean();
    }

    [Fact]
    public void free_coins_purchases_the_score_bar_and_the_low_coin_flow()
    {
        launch();
        // earncoin takes the panel to hide as its argument. The five free-coin presses bring the
        // coins to 30, and the Facebook press logs its OpenURL.
        run("MainMenu.earncoin_pressed menu_panel", "MainMenu.getcoinfacebook_pressed", "MainMenu.getcointwitter_pressed",
            "MainMenu.getcoinrateus_pressed", "MainMenu.getcoininstall_pressed", "MainMenu.getcoininstall_pressed");
        Assert.False(open("MainMenu/menu_panel"));
        Assert.True(open("MainMenu/getcoin_panel"));
        Assert.Equal(30, pref("coin"));
        Assert.Equal("30", text("MainMenu/coin_text"));
        Assert.Contains("OpenURL https://www.facebook.com/sharer", console.ToString());
        run("MainMenu.getcoinback_pressed");
        Assert.True(open("MainMenu/menu_panel"));
        Assert.False(open("MainMenu/getcoin_panel"));
        // The in-app product press leaves the coins at 30. Like earncoin, getcoinclose takes a
        // panel name.
        run("MainMenu.scoremarket_pressed", "MainMenu.inappPurchaseproduct_pressed 2");
        Assert.Equal(30, pref("coin"));
        run("MainMenu.inappPurchaseback_pressed", "MainMenu.scorecoin_pressed", "MainMenu.getcoinclose_pressed getcoin_panel", "MainMenu.scorebullet_pressed");
        Assert.False(open("MainMenu/inappPurchase_panel"));
        Assert.False(open("MainMenu/getcoin_panel"));
        Assert.True(open("MainMenu/buyBullets_panel"));
        // Pressing gun 2 with 30 coins opens the low-coin panel. Earning from that panel and
        // pressing back returns to it, and its back and purchase paths end on the guns panel.
        run("MainMenu.playPressed", "MainMenu.location1_pressed", "MainMenu.gun_pressed 2", "MainMenu.lowcoinEarncoin_pressed");
        Assert.True(open("MainMenu/getcoin_panel"));
        Assert.False(open("MainMenu/lowcoin_panel"));
        run("MainMenu.getcoinback_pressed");
        Assert.True(open("MainMenu/lowcoin_panel"));
        run("MainMenu.lowcoinBack_pressed", "MainMenu.lowcoinPurchase_pressed", "MainMenu.inappPurchaseback_pressed");
        Assert.True(open("MainMenu/guns_panel"));
        // Turning sound off saves 0, shows sound_off and stops the menu music.
        run("MainMenu.sound_pressed");
        Assert.Equal(0, pref("sound"));
        Assert.True(open("MainMenu/sound_off"));
        Assert.False(find("MainMenu").GetComponent<AudioSource>().isPlaying);
        clean();
    }
}
