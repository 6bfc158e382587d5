/*
 * Drives the hunt scene through scripted input and checks what the player sees and what gets
 * saved. It covers wave targets and ammo, the flock's path and cameras, boat aiming, shots,
 * scoring, game over, pausing, scene changes and the shop. Each test seeds PlayerPrefs and enters
 * a hunt through hunt or launch. It then advances the hunt with run steps such as drag, key, wait
 * and named button presses, and polls with until where timing varies. Every test ends with clean,
 * and a test that plays a second round calls Engine.Reset before seeding prefs again. Some checks
 * read static state between steps, such as Duck.speed, Duck.direction, Gun.ammo and
 * GameGUI.is_gameover.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class HuntTests : Play
{
    /// <summary>
    /// World position of the object at a scene path; tests take it before and after a wait and
    /// compare the two Vector3 values to see whether something moved.
    /// </summary>
    static Vector3 at(string path) => find(path).transform.position;

    [Fact]
    public void waves_set_target_ammo_and_skip_text_by_area_and_map()
    {
        PlayerPrefs.SetInt("map_state", 2);
        hunt(0, 2);
        // With map_state 2 the hunt runs as wave 3. In every asserted case the ammo is one above
        // the target: 10 ducks and 11 bullets here, 35 and 36 below.
        Assert.Equal(3, pref("wave_no"));
        Assert.Equal("0/10", text("Canvas/target_text"));
        Assert.Equal("11", text("Canvas/ammo_text"));
        Assert.Equal("Hunt 10 Ducks With 11 Bullets", text("Canvas/skippanel/skiptext"));
        clean();

        // The last map of area 1 in the main menu is wave 8.
        Engine.Reset();
        PlayerPrefs.SetInt("map_state", 7);
        launch();
        // Enters through the menu instead of hunt, so the 5.5 s wait covers the loading step
        // before the scene's texts are read.
        run("MainMenu.playPressed", "MainMenu.location1_pressed", "MainMenu.gunnextsc_pressed", "MainMenu.hunt_pressed", "wait 5.5");
        Assert.Equal("36", text("Canvas/ammo_text"));
        Assert.Equal("Hunt 35 Ducks With 36 Bullets", text("Canvas/skippanel/skiptext"));
        clean();
    }

    [Fact]
    public void area_2_has_a_fixed_target_and_its_own_skip_text()
    {
        PlayerPrefs.SetInt("location2", 1);
        // Area 2 is entered as scene 3, and its target of 9 ducks does not grow with the map as
        // area 1's does.
        hunt(1);
        Assert.Equal(3, scene);
        Assert.Equal("0/9", text("Canvas/target_text"));
        Assert.Equal("Hunt Maximum Ducks to Earn Coins & Scores", text("Canvas/skippanel/skiptext"));
        clean();
    }

    [Fact]
    public void the_flock_flies_its_path_resets_with_the_duck_camera_and_the_whistle_turns_it()
    {
        hunt(0);
        // The drag turns the boat first, so the duck camera phase can be seen putting its yaw back
        // to 0.
        run("drag 30 0");
        Assert.NotEqual(0, find("Boat").transform.eulerAngles.y);
        // While the duck camera shows the flock, the canvas and gun camera are closed and
        // Duck.direction starts at 0; 6.1 s later control is back on the gun camera.
        until(() => open("DuckCamera"));
        Assert.False(open("Canvas"));
        Assert.False(open("Boat/GunCamera"));
        Assert.Equal(0, find("Boat").transform.eulerAngles.y);
        Assert.Equal(0, Duck.direction);
        run("wait 6.1");
        Assert.True(open("Boat/GunCamera"));
        Assert.False(open("DuckCamera"));
        // Direction 2 is the leg where the whistle popup is offered; pressing it closes the popup
        // and sends the flock to direction 4, passing over 3.
        until(() => open("Canvas/whistle_popup"));
        Assert.Equal(2, Duck.direction);
        run("Canvas.whristlePressed");
        Assert.False(open("Canvas/whistle_popup"));
        until(() => Duck.direction != 2);
        Assert.Equal(4, Duck.direction);
        clean();
    }

    [Fact]
    public void without_the_whistle_the_flock_leaves_fast_by_waypoint_3()
    {
        hunt(0);
        until(() => open("DuckCamera"));
        run("wait 6");
        // Left alone after the whistle leg, the flock takes direction 3 at speed 12, twice the 6
        // seen after a skip, and no whistle popup stays open.
        until(() => Duck.direction == 3);
        Assert.Equal(12, Duck.speed);
        Assert.False(open("Canvas/whistle_popup"));
        clean();
    }

    [Fact]
    public void skip_restarts_the_flock()
    {
        hunt(0);
        var start = at("Ducks/duck3");
        // Duck3 must have moved within a second, so the skip has a running flight to restart. The
        // skip then closes the skip panel, reopens the duck camera at speed 6, and the canvas
        // returns 6.1 s later.
        run("wait 1");
        Assert.NotEqual(start, at("Ducks/duck3"));
        run("Ducks.skipbutton");
        Assert.False(open("Canvas/skippanel"));
        Assert.True(open("DuckCamera"));
        Assert.Equal(6, Duck.speed);
        run("wait 6.1");
        Assert.True(open("Canvas"));
        clean();
    }

    [Fact]
    public void dragging_turns_the_boat_within_its_clamps()
    {
        hunt(0);
        // The asserted angles imply that a horizontal drag turns yaw by minus a third of its delta
        // and a vertical drag turns pitch by half of it. So (-30, -4) gives y 10 and x -2, which
        // reads back as 358 because eulerAngles wraps into 0..360.
        run("drag -30 -4");
        var turn = find("Boat").transform.eulerAngles;
        Assert.Equal(10, turn.y, 1);
        Assert.Equal(358, turn.x, 1);
        // Huge drags expose the clamps: yaw stops at 300, that is -60, and pitch stops at 10. The
        // extra upward drag of 1, worth 0.5, cannot push pitch past 10.
        run("drag 1000 0", "drag 0 1000");
        turn = find("Boat").transform.eulerAngles;
        Assert.Equal(300, turn.y, 1);
        Assert.Equal(10, turn.x, 1);
        run("drag 0 1");
        Assert.Equal(10, find("Boat").transform.eulerAngles.x, 1);
        clean();
    }

    [Theory]
    [InlineData(0f, 0.5f)]
    [InlineData(0.3f, 1.0f)]
    [InlineData(0.6f, 1.5f)]
    [InlineData(1f, 2.0f)]
    public void range_upgrades_widen_the_far_shot(float range, float radius)
    {
        // Each row raises range1 and expects radius_far 0.5 higher: 0, 0.3, 0.6 and 1 give 0.5,
        // 1.0, 1.5 and 2.0 on Gun1 once the hunt is built.
        PlayerPrefs.SetFloat("range1", range);
        hunt(0);
        Assert.Equal(radius, find("Boat/GunCamera/Gunsetting/Gun1").GetComponent<Gun>().radius_far);
        clean();
    }

    [Fact]
    public void a_shot_at_a_duck_kills_it_and_scores()
    {
        hunt(0);
        // shoot returns the duck it hit. After 0.1 s its collider is off, Duckdive runs and the
        // death clip plays. One kill is worth 5 score and 15 coins, and the hit still uses a
        // bullet, leaving 5.
        var duck = shoot();
        run("wait 0.1");
        Assert.False(duck.GetComponent<BoxCollider>().enabled);
        Assert.True(duck.GetComponent<Duckdive>().enabled);
        Assert.Equal("inAirDeath", duck.GetComponent<Animation>().clip);
        Assert.Equal("1/5", text("Canvas/target_text"));
        Assert.Equal("5", text("Canvas/ammo_text"));
        Assert.Equal("5", text("Canvas/scores_text"));
        Assert.Equal("15", text("Canvas/coin_text"));
        clean();
    }

    [Fact]
    public void space_fires_once_a_second_and_a_miss_costs_a_bullet()
    {
        hunt(0);
        // drag 150 20 aims away from the flock, so every shot misses. The three presses in the
        // first half second leave 5 bullets and the press at 1.1 s leaves 4, so presses less than
        // a second apart do not fire.
        run("drag 150 20", "key Space", "key Space", "wait 0.5", "key Space");
        Assert.Equal("5", text("Canvas/ammo_text"));
        run("wait 0.6", "key Space");
        Assert.Equal("4", text("Canvas/ammo_text"));
        Assert.Equal("0/5", text("Canvas/target_text"));
        clean();
    }

    [Fact]
    public void two_ducks_in_one_line_take_the_slow_motion_bullet()
    {
        hunt(0);
        // aim points the gun at duck0, where a second duck lies in the same line. Shooting through
        // both switches to Bullet0 and its camera, hides the canvas and freezes the ducks at speed
        // 0, with both kills already counted in kill_in_wave.
        aim(find("Ducks/duck0").transform);
        run("Canvas.shootPressed");
        Assert.True(open("Bullet0"));
        Assert.True(open("Bullet0/BulletCamera"));
        Assert.False(open("Canvas"));
        Assert.Equal(0, Duck.speed);
        Assert.Equal(2, flock.kill_in_wave);
        // The bullet is still flying after 2 s and is gone within 3 more. The canvas then returns
        // and the flock resumes at speed 8, scoring 2 × 5 points and 2 × 15 coins.
        run("wait 2");
        Assert.True(open("Bullet0"));
        until(() => !open("Bullet0"), 3);
        Assert.True(open("Canvas"));
        Assert.Equal(8, Duck.speed);
        Assert.Equal("2/5", text("Canvas/target_text"));
        Assert.False(find("Ducks/duck0").GetComponent<BoxCollider>().enabled);
        Assert.False(find("Ducks/duck1").GetComponent<BoxCollider>().enabled);
        Assert.Equal("10", text("Canvas/scores_text"));
        Assert.Equal("30", text("Canvas/coin_text"));
        clean();
    }

    [Fact]
    public void the_ninth_kill_takes_the_slow_bullet_and_the_flock_restarts()
    {
        PlayerPrefs.SetInt("location2", 1);
        PlayerPrefs.SetInt("map_state2", 1);
        hunt(1, 0);
        // Eight ordinary kills one second apart come first; the ninth reaches the target of 9 and
        // takes the slow Bullet1 even though it hits a single duck.
        for (int i = 0; i < 8; i++)
        {
            shoot();
            run("wait 1");
        }
        Assert.Equal(8, flock.killed);
        shoot();
        Assert.True(open("Bullet1"));
        Assert.Equal(0, Duck.speed);
        Assert.Equal("9/9", text("Canvas/target_text"));
        // Here the wave restarts instead of ending: killed and the target text go back to 0,
        // colliders are enabled again, and map_state2 stays at 1.
        until(() => open("DuckCamera"), 10);
        Assert.Equal(0, flock.killed);
        Assert.Equal("0/9", text("Canvas/target_text"));
        Assert.True(find("Ducks/duck0").GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, pref("map_state2"));
        clean();
    }

    [Fact]
    public void a_shot_bird_warns_and_a_second_ends_the_game()
    {
        hunt(0);
        // The first bird hit only shows the warning and stops that bird's Flying. After 5 s the
        // warning is gone and the bird is no longer in Engine.objects. A second bird hit ends the
        // game and sets Time.timeScale to 0.
        var bird = shoot("bird");
        Assert.True(open("Canvas/dontshoot"));
        Assert.False(bird.GetComponent<Flying>().enabled);
        run("wait 5");
        Assert.False(open("Canvas/dontshoot"));
        Assert.Null(Engine.objects.FirstOrDefault(go => go == bird.gameObject));
        shoot("bird");
        Assert.True(GameGUI.is_gameover);
        Assert.True(open("Canvas/gameover_panel"));
        Assert.Equal(0, Time.timeScale);
        clean();
    }

    [Fact]
    public void meeting_the_area_1_target_completes_the_season()
    {
        hunt(0);
        for (int i = 0; i < 5; i++)
        {
            shoot();
            run("wait 1");
        }
        // Five kills meet wave 1's target, and the extra 1.1 s lets the season panels open. The
        // banked totals are score 25 = 5 × 5 and coins 75 from kills plus the 5 bonus, and
        // map_state moves to 1.
        run("wait 1.1");
        Assert.True(open("Canvas/seasoncomplete_panel"));
        Assert.True(open("Canvas/states_panel"));
        Assert.False(open("Canvas/play_panel"));
        Assert.Equal("5", text("Canvas/stateduck_text"));
        Assert.Equal("5", text("Canvas/stateBonuscoin_text"));
        Assert.Equal(1, pref("map_state"));
        Assert.Equal(25, pref("score"));
        Assert.Equal(75 + 5, pref("coin"));
        clean();
    }

    [Fact]
    public void area_2_scores_unlock_the_next_map()
    {
        PlayerPrefs.SetInt("location2", 1);
        hunt(1);
        // In area 2, three kills complete the season, set map_state2 to 1 and bank 45 = 3 × 15
        // coins.
        for (int i = 0; i < 3; i++)
        {
            shoot();
            run("wait 1");
        }
        Assert.Equal(1, pref("map_state2"));
        Assert.True(open("Canvas/seasoncomplete_panel"));
        Assert.Equal(45, pref("coin"));
        clean();
    }

    void missAll()
    {
        // Aims away, then fires once per second (the fire rate shown above) until Gun.ammo reaches
        // 0. The loop ends only if every press uses a bullet.
        run("drag 150 20");
        while (Gun.ammo > 0)
            run("Canvas.shootPressed", "wait 1");
    }

    [Fact]
    public void out_of_ammo_offers_bullets_for_200_coins_and_a_gun_update()
    {
        // With 300 coins and map_state 3, running dry opens both the low-bullets offer and the gun
        // update panel and sets timeScale to 0. Buying costs 200 coins, refills 5 bullets and sets
        // timeScale back to 1. Running dry again leads to game over, with the coins still at 100.
        PlayerPrefs.SetInt("coin", 300);
        PlayerPrefs.SetInt("map_state", 3);
        hunt(0);
        missAll();
        Assert.True(open("Canvas/gameover_lowbullets_panel"));
        Assert.True(open("Canvas/gunupdate_panel"));
        Assert.Equal(0, Time.timeScale);
        run("Canvas.buybulletspressed");
        Assert.Equal(100, pref("coin"));
        Assert.Equal("5", text("Canvas/ammo_text"));
        Assert.False(open("Canvas/gameover_lowbullets_panel"));
        Assert.Equal(1, Time.timeScale);
        missAll();
        Assert.True(open("Canvas/gameover_panel"));
        Assert.Equal(100, pref("coin"));
        clean();

        // 14 kills keep 210 coins in the session: 10 of them stay after the 200 and are banked once.
        Engine.Reset();
        PlayerPrefs.SetInt("coin", 1000);
        PlayerPrefs.SetInt("map_state", 3);
        hunt(0, 3);
        // Looping on kill_in_wave counts only hits toward the 14.
        while (flock.kill_in_wave < 14)
        {
            shoot();
            run("wait 1");
        }
        missAll();
        // The first game over banks the kills: 1000 + 14 × 15 = 1210. The purchase then shows 210
        // − 200 = 10, and the final game over leaves 1210 − 200 = 1010.
        Assert.Equal(1210, pref("coin"));
        run("Canvas.buybulletspressed");
        Assert.Equal("10", text("Canvas/coin_text"));
        missAll();
        Assert.Equal(1010, pref("coin"));
        clean();
    }

    [Fact]
    public void game_over_without_coins_shows_the_low_coins_panel_and_no_gives_up()
    {
        // With no coins, running dry shows no gun update panel. Buying opens the low-coins panel
        // with a 0 balance, and pressing no leads to the plain game over and closes the
        // low-bullets offer.
        hunt(0);
        missAll();
        Assert.False(open("Canvas/gunupdate_panel"));
        run("Canvas.buybulletspressed");
        Assert.True(open("Canvas/lowcoins_panel"));
        Assert.Equal("0", text("Canvas/gunupdatecointext"));
        run("Canvas.nopressed");
        Assert.True(open("Canvas/gameover_panel"));
        Assert.False(open("Canvas/gameover_lowbullets_panel"));
        clean();
    }

    [Fact]
    public void pause_stops_the_flock_and_restart_home_and_map_bank_the_totals()
    {
        hunt(0);
        shoot();
        // Pausing holds duck5 still for a whole second and opens the pause panel; half a second
        // after resuming it has moved again.
        run("Canvas.pausePressed");
        var still = at("Ducks/duck5");
        run("wait 1");
        Assert.Equal(still, at("Ducks/duck5"));
        Assert.True(open("Canvas/pause_panel"));
        run("Canvas.resumePressed", "wait 0.5");
        Assert.NotEqual(still, at("Ducks/duck5"));
        // Restart reloads scene 2 with wave_no 1 and banks the single kill's 5 score.
        run("Canvas.restartPressed", "wait 0.1");
        Assert.Equal(2, scene);
        Assert.Equal(1, pref("wave_no"));
        Assert.Equal(5, pref("score"));
        // Choosing map from the pause menu opens map1 in scene 1 with Time.timeScale at 1. Home
        // from the next hunt returns to the menu panel and clears show_map.
        run("Canvas.pausePressed", "Canvas.mappressed", "wait 0.1");
        Assert.Equal(1, scene);
        Assert.True(open("Menu/map1"));
        Assert.Equal(1, Time.timeScale);
        run("Menu.huntpressed", "wait 5.5", "Canvas.homePressed", "wait 0.1");
        Assert.Equal(1, scene);
        Assert.True(open("Menu/menupanel"));
        Assert.Equal(0, pref("show_map"));
        clean();
    }

    [Fact]
    public void continue_opens_the_map_and_map2_opens_area_2()
    {
        hunt(0);
        // seasonload opens map1 in scene 1. Once location2 is set, map2 from a hunt opens map2
        // with selected_level 1 and OpenMap2 at 0.
        run("Canvas.seasonload", "wait 0.1");
        Assert.True(open("Menu/map1"));
        PlayerPrefs.SetInt("location2", 1);
        run("Menu.huntpressed", "wait 5.5", "Canvas.map2", "wait 0.1");
        Assert.True(open("Menu/map2"));
        Assert.Equal(1, pref("selected_level"));
        Assert.Equal(0, pref("OpenMap2"));
        clean();
    }

    [Fact]
    public void the_hunt_shop_sells_coins_gives_free_coins_and_opens_the_gun_update()
    {
        hunt(0);
        // With GoogleIAB.testPays unset, the coin purchase adds nothing; once it is set, product 0
        // shows 1000 coins. The seven free-coin presses then bring the balance to 1030, and the
        // Facebook and Twitter presses are checked through the OpenURL lines in console.
        run("Canvas.IAPpressed", "Canvas.purchasecoinpressed 0");
        Assert.Equal(0, pref("coin"));
        GoogleIAB.testPays = true;
        run("Canvas.purchasecoinpressed 0");
        Assert.Equal("1000", text("Canvas/inappPurchase_panel/ctext"));
        run("Canvas.freecoinpressed", "Canvas.rateus_pressed", "Canvas.install_pressed", "Canvas.openfacebook", "Canvas.opentwitter",
            "Canvas.rateus_pressed", "Canvas.install_pressed");
        Assert.True(open("Canvas/freecoins_panel"));
        Assert.Equal(1030, pref("coin"));
        Assert.Equal("1030", text("Canvas/gunupdatecointext"));
        Assert.Contains("OpenURL https://www.facebook.com/sharer", console.ToString());
        Assert.Contains("OpenURL https://twitter.com/intent/tweet", console.ToString());
        // The gun update opens Gun 1 at range step 0, and the video reward adds 20 coins (1030 to
        // 1050). The start and dontshoot popups both close on their own within 10 s.
        run("Canvas.gunupdatepressed");
        Assert.True(open("Canvas/Gun Panel/Gun 1"));
        Assert.True(open("Canvas/Gun Panel/Gun 1/range0"));
        run("Canvas.showvideoad");
        Assert.True(open("Canvas/videorewardpopup"));
        Assert.Equal(1050, pref("coin"));
        run("Canvas.enable_startpopup", "Canvas.show_dontshoot");
        Assert.True(open("Canvas/start_popup"));
        Assert.True(open("Canvas/dontshoot"));
        run("wait 10");
        Assert.False(open("Canvas/start_popup"));
        Assert.False(open("Canvas/dontshoot"));
        clean();
    }

    [Fact]
    public void the_scene_shows_the_selected_gun_birds_fly_and_the_billboard_faces_the_camera()
    {
        // Owning gun2 and pressing next on Gun 1 before hunting makes the scene show Gun2 only,
        // and the video button is shown.
        PlayerPrefs.SetInt("gun2", 1);
        launch();
        run("Menu.playpressed", "location1.locationselectpressed", "Gun 1.nextbtnpressed", "Menu.gunnextscreenpressed", "Menu.huntpressed", "wait 5.5");
        Assert.True(open("Boat/GunCamera/Gunsetting/Gun2"));
        Assert.False(open("Boat/GunCamera/Gunsetting/Gun1"));
        Assert.True(open("Canvas/Video/videobtn"));
        var bird = at("bird0");
        var turn = find("Rotator").transform.eulerAngles.y;
        // Over the drag and a one-second wait, bird0 moves and the Rotator's yaw grows by one
        // degree.
        run("drag 20 0", "wait 1");
        Assert.NotEqual(bird, at("bird0"));
        Assert.Equal(turn + 1, find("Rotator").transform.eulerAngles.y, 1);
        // The billboard's forward vector must match the gun camera's to within 0.001, so it faces
        // the way the camera does.
        var facing = find("Billboard").transform.rotation * Vector3.forward - find("Boat/GunCamera").transform.rotation * Vector3.forward;
        Assert.True(facing.magnitude < 0.001f);
        clean();
    }
}
