/*
 * Builds each scene's objects in code when the engine asks for a build index, and wires the
 * scripts' fields by hand. build picks a builder and notes how many objects the engine holds
 * beforehand. After the builder returns, it hands only the newly made objects to fill. The helpers
 * obj, at, row and text make named children under a parent and are shared by every builder. The
 * hunt builder depends on the order of its steps, because guns and bullets refer to each other,
 * and on placement numbers that put the flock and the birds ahead of the gun camera.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The four scenes by build index, as the engine's scene files would hold them: 0 splash, 1 menu,
/// 2 and 3 the hunt. Every public field the scripts use and a scene leaves unset gets a plain
/// object of its type: an inactive GameObject, or a Text, Image or Button on an object of its own.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The store page link, handed to Social and, as the rate link, to Menu, MainMenu and GameGUI.
    /// </summary>
    const string link = "https://play.google.com/store/apps/details?id=com.example.duckhunting";
    /// <summary>
    /// Handed to Menu, MainMenu and GameGUI through their more fields.
    /// </summary>
    const string more = "https://play.google.com/store/apps/developer?id=example";

    /// <summary>
    /// Any index other than 0 and 1 builds the hunt, so indexes 2 and 3 give the same scene.
    /// </summary>
    public static void build(int index)
    {
        // Objects the engine already holds sit before this count, so fill leaves their fields as
        // they are.
        int first = Engine.objects.Count;
        if (index == 0)
            splash();
        else if (index == 1)
            menu();
        else
            hunt();
        // ToArray copies the range before fill runs, so the placeholder objects that fill creates
        // are not filled in turn.
        fill(Engine.objects.GetRange(first, Engine.objects.Count - first).ToArray());
    }

    /// <summary>
    /// The parent is set before the local position is zeroed, so a child lands on its parent's
    /// origin, or on the world origin when parent is null. Activity is set last.
    /// </summary>
    static GameObject obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static GameObject at(string name, Transform parent, float x, float y, float z)
    {
        var go = obj(name, parent);
        // x, y and z are relative to the parent, or world coordinates when parent is null.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text text(string name, Transform parent) => obj(name, parent).AddComponent<Text>();

    /// <summary>
    /// Names run name0, name1 and so on, so row("lock", t, 7, true) makes lock0 to lock6. When
    /// animated is set, each object gets an Animator that starts disabled.
    /// </summary>
    static GameObject[] row(string name, Transform parent, int count, bool active, bool animated = false)
    {
        var row = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            row[i] = obj(name + i, parent, active);
            if (animated)
                row[i].AddComponent<Animator>().enabled = false;
        }
        return row;
    }

    /// <summary>
    /// Each placeholder is a child of the script's own object and takes the field's name. For
    /// example, the hunt's Gun 1 shop has no cointext, so it gets Canvas/Gun Panel/Gun 1/cointext.
    /// A Transform field gets an active child's transform, and an AudioClip field gets a bare clip
    /// named after the field.
    /// </summary>
    static void fill(GameObject[] made)
    {
        foreach (var go in made)
            foreach (var b in go.GetComponents<MonoBehaviour>())
                foreach (var f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Fields a builder set are kept. Value-type fields are never null, so they are
                    // skipped, and null fields of unlisted types, such as arrays or ScreenTracer,
                    // stay null.
                    if (f.GetValue(b) != null)
                        continue;
                    var t = f.FieldType;
                    if (t == typeof(GameObject))
                        f.SetValue(b, obj(f.Name, b.transform, false));
                    else if (t == typeof(Transform))
                        f.SetValue(b, obj(f.Name, b.transform).transform);
                    else if (t == typeof(AudioClip))
                        f.SetValue(b, new AudioClip { name = f.Name });
                    else if (t == typeof(Text) || t == typeof(Image) || t == typeof(Button))
                        f.SetValue(b, obj(f.Name, b.transform).AddComponent(t));
                }
    }

    /// <summary>
    /// Only index 0 makes these five service objects; AdsManager, VideoAds and Social mark
    /// themselves in Awake to outlive scene loads.
    /// </summary>
    static void splash()
    {
        obj("Leaderboard", null).AddComponent<Leaderboard>().leaderboard_id = "hunt_scores";
        var purchase = obj("InappPurchase", null).AddComponent<InappPurchase>();
        purchase.key = "";
        // Product ids and coin amounts are listed in the same order: 1000, 3000 and 7000.
        purchase.product_ids = new[] { "coins_1000", "coins_3000", "coins_7000" };
        purchase.coin_quantity = new[] { 1000, 3000, 7000 };
        var ads = obj("AdsManager", null).AddComponent<AdsManager>();
        ads.bannerid = "banner";
        // With one id, AdsManager makes a single interstitial, interstitials[0].
        ads.interstitialids = new[] { "interstitial" };
        obj("VideoAds", null).AddComponent<VideoAds>().videoid = "rewarded";
        obj("Social", null).AddComponent<Social>().link = link;
    }

    /// <summary>
    /// Pref keys count from 1, so gun index 0 gives gun1, range1 and grip1. range and grip each get
    /// four inactive objects. rangeprice and gripprice share one three-price array, so a change
    /// through either field shows in both.
    /// </summary>
    static GunShop gunshop(string name, Transform parent, bool active, int index, int price, Text coins, ScreenTracer tracer)
    {
        var shop = obj(name, parent, active).AddComponent<GunShop>();
        shop.gunindex = index;
        shop.gunprice = price;
        shop.gunlockpref = "gun" + (index + 1);
        shop.rangepref = "range" + (index + 1);
        shop.grippref = "grip" + (index + 1);
        shop.range = row("range", shop.transform, 4, false);
        shop.grip = row("grip", shop.transform, 4, false);
        shop.rangeprice = shop.gripprice = new[] { 500, 1000, 1500 };
        shop.cointext = coins;
        shop.screentracer = tracer;
        return shop;
    }

    /// <summary>
    /// Each location is a child of the location panel named location1, location2 and so on, and its
    /// next screen is the gun panel.
    /// </summary>
    static void location(Menu menu, int index, int price)
    {
        var shop = obj("location" + (index + 1), menu.locationpanel.transform).AddComponent<LocationShop>();
        shop.locationindex = index;
        shop.locationprice = price;
        shop.locationlockpref = "location" + (index + 1);
        shop.nextscreen = menu.gunpanel;
        shop.screentracer = menu.screentracer;
    }

    /// <summary>
    /// The map starts inactive, while its seven lock objects and seven map objects start active,
    /// the map objects with disabled Animators.
    /// </summary>
    static GameObject map(Menu menu, string name, string pref)
    {
        var map = obj(name, menu.transform, false).AddComponent<Map>();
        map.mappref = pref;
        map.screentracer = menu.screentracer;
        map.lockmap = row("lock", map.transform, 7, true);
        map.unlockmap = row("map", map.transform, 7, true, true);
        return map.gameObject;
    }

    static void menu()
    {
        var root = obj("Menu", null);
        var menu = root.AddComponent<Menu>();
        root.AddComponent<AudioSource>();
        menu.screentracer = root.AddComponent<ScreenTracer>();
        menu.rateuslink = link;
        menu.morelink = more;
        menu.cointext = text("ctext", root.transform);
        // Only menupanel starts active; locationpanel and gunpanel start hidden under the same
        // root.
        menu.menupanel = obj("menupanel", root.transform);
        menu.locationpanel = obj("locationpanel", root.transform, false);
        menu.gunpanel = obj("gunpanel", root.transform, false);
        location(menu, 0, 0);
        location(menu, 1, 2500);
        var gun1 = gunshop("Gun 1", menu.gunpanel.transform, true, 0, 1500, menu.cointext, menu.screentracer);
        var gun2 = gunshop("Gun 2", menu.gunpanel.transform, false, 1, 2200, menu.cointext, menu.screentracer);
        // Both gun pages share one inactive next-screen object. gun1 points forward to gun2 and
        // gun2 back to gun1, making a two-page chain in which only Gun 1 starts active.
        gun1.nextscreenbtn = gun2.nextscreenbtn = obj("nextscreenbtn", menu.gunpanel.transform, false);
        gun1.isnext = gun2.isprevious = true;
        gun1.nextpanel = gun2.gameObject;
        gun2.previouspanel = gun1.gameObject;
        menu.map1 = map(menu, "map1", "map_state");
        menu.map2 = map(menu, "map2", "map_state2");

        // MainMenu is a second root beside Menu. Under one inactive map panel it gets four rows of
        // eight objects: open and lock objects for each of two maps.
        var main = obj("MainMenu", null).AddComponent<MainMenu>();
        main.gameObject.AddComponent<AudioSource>();
        main.rateUs_url = link;
        main.more_url = more;
        main.map_panel = obj("map_panel", main.transform, false);
        main.map_open = row("map_open", main.map_panel.transform, 8, true, true);
        main.map_locks = row("map_lock", main.map_panel.transform, 8, true);
        main.map2_open = row("map2_open", main.map_panel.transform, 8, true, true);
        main.map2_locks = row("map2_lock", main.map_panel.transform, 8, true);
    }

    /// <summary>
    /// Every path has the same six points, raised by 2 and moved 4 farther in z per path number, so
    /// path 1's first point is (25, 7, 49). The root sits at the world origin, so these local
    /// positions are world positions.
    /// </summary>
    static Transform[] path(int p)
    {
        float dy = p * 2, dz = p * 4;
        var root = obj("path" + p, null).transform;
        var points = new[] { (25f, 5f, 45f), (-10f, 4f, 42f), (-45f, 6f, 48f), (-100f, 15f, 70f), (-5f, 5f, 35f), (80f, 15f, 60f) };
        var path = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
            path[i] = at("point" + i, root, points[i].Item1, points[i].Item2 + dy, points[i].Item3 + dz).transform;
        return path;
    }

    /// <summary>
    /// The boat's gun camera looks along +z from (0, 2, 0); the flock enters from the right at about
    /// 45 units and crosses the view. duck1 stands right behind duck0 as the camera sees them.
    /// </summary>
    static void hunt()
    {
        var paths = new[] { path(0), path(1), path(2) };
        var ducks = obj("Ducks", null).AddComponent<DuckHandle>();
        var offsets = new[] { (0f, 0f, 0f), (4.4f, 0.24f, 3.6f), (8f, 2f, -3f), (11f, -1f, 2f), (14f, 3f, 5f), (17f, 1f, -2f), (20f, 4f, 4f), (23f, -1f, 3f), (26f, 2f, -1f), (13f, 1f, 1f) };
        ducks.ducks = new Transform[offsets.Length];
        for (int i = 0; i < offsets.Length; i++)
        {
            bool temp = i == offsets.Length - 1;
            // Duck i sits at (55, 5, 45) plus its offset, so tempduck is at (68, 6, 46). Seen from
            // the gun camera at (0, 2, 0), duck0 lies along (55, 3, 45) and duck1 at (59.4, 5.24,
            // 48.6) along 1.08 times that, so both share one line of sight.
            var duck = at(temp ? "tempduck" : "duck" + i, ducks.transform, 55 + offsets[i].Item1, 5 + offsets[i].Item2, 45 + offsets[i].Item3);
            // A yaw of 270 turns each duck to face -x, which is leftward in the gun camera's +z
            // view.
            duck.transform.eulerAngles = new Vector3(0, 270, 0);
            var fly = duck.AddComponent<Duck>();
            fly.tempduck = temp;
            fly.points = paths[0];
            fly.points1 = paths[1];
            fly.points2 = paths[2];
            duck.AddComponent<Duckdive>().enabled = false;
            duck.AddComponent<Animation>();
            // Only the real ducks get the tag, a box collider and a hit child. tempduck has no
            // collider, so sphere casts never find it.
            if (!temp)
            {
                duck.tag = "duck";
                duck.AddComponent<BoxCollider>();
                obj("hit", duck.transform);
            }
            ducks.ducks[i] = duck.transform;
        }

        var boat = obj("Boat", null).AddComponent<BoatHandle>();
        boat.movement = ducks;
        var gunCam = at("GunCamera", boat.transform, 0, 2, 0);
        // The MainCamera tag is what lets Camera.main return this camera while it is active.
        gunCam.tag = "MainCamera";
        gunCam.AddComponent<Camera>();
        // Gunsetting and hitpoint are children of the gun camera, so they move and turn with it.
        var setting = at("Gunsetting", gunCam.transform, 0.3f, -0.3f, 0.5f).AddComponent<Gunsetting>();
        var hitpoint = at("hitpoint", gunCam.transform, 0, -0.2f, 1).transform;
        // Stands at (70, 8, 40) facing -x, and starts inactive.
        var duckCam = at("DuckCamera", null, 70, 8, 40);
        duckCam.transform.eulerAngles = new Vector3(0, 270, 0);
        duckCam.AddComponent<Camera>();
        duckCam.SetActive(false);

        var canvas = obj("Canvas", null);
        var gui = canvas.AddComponent<GameGUI>();
        canvas.AddComponent<AudioSource>();
        gui.gunsetting = setting;
        gui.rateUs_url = link;
        gui.more_url = more;
        gui.map2_scores = new[] { 15, 30, 45, 60, 75, 90 };
        gui.play_panel = obj("play_panel", canvas.transform);
        gui.dog_image = obj("dog_image", canvas.transform, false);
        gui.dog_image.AddComponent<AudioSource>();
        gui.whistle = obj("whistle", canvas.transform);
        gui.whistle.AddComponent<Animator>();
        gui.inappPurchase_panel = obj("inappPurchase_panel", canvas.transform, false);
        // Nothing in this builder keeps a reference to this ctext Text.
        text("ctext", gui.inappPurchase_panel.transform);
        gui.gun_panel = obj("Gun Panel", canvas.transform, false);
        // The hunt's shops get null coin text and tracer. fill then gives each shop a cointext
        // child, while screentracer stays null.
        gunshop("Gun 1", gui.gun_panel.transform, false, 0, 1500, null, null);
        gunshop("Gun 2", gui.gun_panel.transform, false, 1, 2200, null, null);
        // The canvas sits at the origin, so this local position puts the pointer at the screen
        // centre in pixels.
        var pointer = at("pointer", canvas.transform, Screen.width / 2f, Screen.height / 2f, 0);
        var drag = obj("DragArea", canvas.transform).AddComponent<GunMovement>();
        // fps is the boat, the gun camera's parent; the limits run from -60 to 60 in x and from
        // -20 to 10 in y.
        drag.fps = boat.gameObject;
        drag.minx = -60;
        drag.maxx = 60;
        drag.miny = -20;
        drag.maxy = 10;
        obj("Video", canvas.transform).AddComponent<HideVideobtn>();

        ducks.gun_cam = gunCam;
        ducks.duck_cam = duckCam;
        ducks.canvas = canvas;
        ducks.handle = boat;
        ducks.gunsetting = setting;
        ducks.skippanel = obj("skippanel", canvas.transform);
        ducks.skiptext = text("skiptext", ducks.skippanel.transform);

        // One inactive particle object is shared by both bullets.
        var particle = obj("particle", null, false);
        var bullets = new Bullet[2];
        // Only bullet 0 is is_cam1 and carries the bullet camera, 1.5 behind it and 0.3 above it.
        for (int i = 0; i < 2; i++)
        {
            bullets[i] = obj("Bullet" + i, null).AddComponent<Bullet>();
            bullets[i].is_cam1 = i == 0;
            bullets[i].gun_cam = gunCam;
            bullets[i].handle = ducks;
            bullets[i].canvas = canvas;
            bullets[i].particle = particle;
        }
        var bulletCam = at("BulletCamera", bullets[0].transform, 0, 0.3f, -1.5f);
        bulletCam.AddComponent<Camera>();
        bulletCam.SetActive(false);

        var guns = new Gun[2];
        setting.guns = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            setting.guns[i] = obj("Gun" + (i + 1), setting.transform);
            setting.guns[i].AddComponent<Animation>();
            guns[i] = setting.guns[i].AddComponent<Gun>();
            guns[i].pointer = pointer;
            // Every gun's tempduck is the last, untagged duck.
            guns[i].tempduck = ducks.ducks[ducks.ducks.Length - 1];
            guns[i].handle = ducks;
            guns[i].bullet = bullets;
            guns[i].hitpoint = hitpoint;
            guns[i].radius_near = 0.3f;
            guns[i].radius_far = 0.5f;
            guns[i].reload_ratio = 2;
            guns[i].dogs = row("dog", setting.guns[i].transform, 3, true);
        }
        // Bullets and guns refer to each other, so the guns array is handed to the bullets only
        // once both exist, and the bullets are deactivated after that.
        foreach (var b in bullets)
        {
            b.gun = guns;
            b.cam1 = bulletCam;
            b.gameObject.SetActive(false);
        }

        var birdpoints = new Transform[4];
        var spots = new[] { (-30f, 15f, 60f), (-50f, 20f, 80f), (-15f, 22f, 75f), (-40f, 12f, 50f) };
        for (int i = 0; i < spots.Length; i++)
            birdpoints[i] = at("birdpoint" + i, null, spots[i].Item1, spots[i].Item2, spots[i].Item3).transform;
        for (int i = 0; i < 2; i++)
        {
            // The birds start at (-32, 16, 65) and (-42, 18, 70), among their four path points.
            // They are tagged bird and have enabled box colliders, so sphere casts can hit them as
            // they hit ducks.
            var bird = at("bird" + i, null, -32 - 10 * i, 16 + 2 * i, 65 + 5 * i);
            bird.tag = "bird";
            bird.AddComponent<Flying>().points = birdpoints;
            bird.AddComponent<Duckdive>().enabled = false;
            bird.AddComponent<Animation>();
            bird.AddComponent<BoxCollider>();
        }
        at("Billboard", null, 0, 3, 30).AddComponent<CameraFacingBillboard>();
        at("Rotator", null, 10, 0, 50).AddComponent<rotator>();
    }
}
