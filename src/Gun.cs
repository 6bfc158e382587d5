/*
 * Turns a shot into duck and bird hits. Space, one shot per press, or GameGUI's fire button
 * reaches shootPressed. fire enforces ammo and a one-second cooldown, and shoot sphere-casts along
 * the pointer's screen ray and sorts what it hit. Kills update the DuckHandle counters and report
 * score, coins and the target count to GameGUI.instance, while wave ends and game overs go through
 * resetWave, gameover and GameGUI. The static ammo and bullet_count are shared with GameGUI, which
 * reads them for its panels and refills ammo after a purchase.
 */
using UnityEngine;

public class Gun : MonoBehaviour {

	public GameObject pointer;
	public Transform tempduck;
	/// <summary>
	/// Static, so it is shared by every Gun and survives scene loads; fire lowers it only on level
	/// 0.
	/// </summary>
	public static int ammo = 5;
	public DuckHandle handle;
	public Bullet[] bullet;

	float nextfiretime;
	public float radius_far;
	public float radius_near;
	/// <summary>
	/// Number of Reload clips that reload queues per call.
	/// </summary>
	public int reload_ratio;
	int reload_count;
	/// <summary>
	/// Bird hits over this Gun's lifetime; nothing here lowers it, so the scene's second bird hit
	/// triggers the game-over rules in shoot.
	/// </summary>
	int birdcount;

	public static int bullet_count;
	/// <summary>
	/// Duck.speed saved by the multi-hit path and restored by duckdie.
	/// </summary>
	float duckspeed;

	public Transform hitpoint;
	/// <summary>
	/// Results of the latest shoot; duckdie reads them later, so they come from the shot that froze
	/// the ducks.
	/// </summary>
	RaycastHit[] hits;

	public GameObject[] dogs;
	public GameObject dog_image;
	public AudioClip fire_sound;

	/// <summary>
	/// Set on key down and cleared on key up, so holding Space fires only once.
	/// </summary>
	bool waitfornextfire=false;

	void Start ()
	{
		waitfornextfire = false;
		setradius();
	}


	void Update ()
	{
			if(Input.GetKeyDown(KeyCode.Space))
			{
				if(!waitfornextfire)
				{	
					waitfornextfire = true;
					shootPressed();
					
				}
				
			}
			if(Input.GetKeyUp(KeyCode.Space))
			{	
				if(waitfornextfire)
				{
					waitfornextfire = false;
				}
			}
		
	}

	void dogsOff()
	{
		dog_image.SetActive(true);
		Invoke("dogsOnn", 2f);
	}

	/// <summary>
	/// Hides the dog image shown 2 s earlier by dogsOff, then one dog chosen by wave_no: above 6
	/// hides dogs[2], 4 to 6 hides dogs[1], 1 to 3 hides dogs[0], and 0 or less hides none. Wave 5
	/// hides dogs[1].
	/// </summary>
	void dogsOnn()
	{
		dog_image.SetActive(false);

		if (PlayerPrefs.GetInt("wave_no") > 6)
		{
			dogs[2].SetActive(false);
		}
		else if (PlayerPrefs.GetInt("wave_no") > 3)
		{
			dogs[1].SetActive(false);
		}
		else if (PlayerPrefs.GetInt("wave_no") > 0)
		{
			dogs[0].SetActive(false);
		}
	}

	/// <summary>
	/// Maps the selected gun's stored range to the far sphere radius: above 0.6 gives 2.0, above
	/// 0.3 gives 1.5, above 0 gives 1.0, otherwise 0.5. A stored 0.5 gives 1.5. A selected_gun
	/// other than 0 or 1 keeps the Inspector value, and radius_near is not changed here.
	/// </summary>
	void setradius()
	{
		if (PlayerPrefs.GetInt("selected_gun") == 0)
		{
			if (PlayerPrefs.GetFloat("range1") > 0.6f)
			{
				print("0.9999");
				radius_far = 2.0f;

			}
			else if (PlayerPrefs.GetFloat("range1") > 0.3f)
			{
				print("0.666");
				radius_far = 1.5f;
			}
			else if (PlayerPrefs.GetFloat("range1") > 0)
			{
				print("0.666");
				radius_far = 1.0f;
			}
			else
			{
				print("zero");
				radius_far = 0.5f;
			}
		}
		else if (PlayerPrefs.GetInt("selected_gun") == 1)
		{
			if (PlayerPrefs.GetFloat("range2") > 0.6f)
			{
				print("0.9999");
				radius_far = 2.0f;
			}
			else if (PlayerPrefs.GetFloat("range2") > 0.3f)
			{
				print("0.666");
				radius_far = 1.5f;
			}
			else if (PlayerPrefs.GetFloat("range2") > 0)
			{
				print("0.666");
				radius_far = 1.0f;
			}
			else
			{
				print("zero");
				radius_far = 0.5f;
			}
		}
	}

	public void shootPressed(){
		
		
		if(ammo>0){
			print("ammo available "+ammo);
			fire();
		}
		
	}

	void shoot(){

		print("shoot");
		// The pointer's position is used as screen coordinates for the ray.
		Ray ray = Camera.main.ScreenPointToRay(pointer.transform.position);
		// Distance to tempduck picks the sphere radius: within 20 units the near one, otherwise
		// the far one.
		if (Vector3.Distance(tempduck.position, transform.position) < 20)
		{
			print("less then 20");
			hits = Physics.SphereCastAll(ray, radius_near);
		}
		else
		{
			print("greater then 20");
			hits = Physics.SphereCastAll(ray, radius_far);
		}

		int duckhits = 0;
		Transform target = null;

		// target ends as the "hit" child of the last duck in hit order.
		for(int i=0; i< hits.Length;i++){
				if (hits[i].collider.tag == "duck")
					{  duckhits=duckhits+1;
						target = hits[i].collider.transform.Find("hit");	
						print("hit target");
					}
		}
		

		
		// A multi-kill needs two or more ducks and a total still below the wave target. With
		// target 5 and 2 already killed, a 2-duck shot (total 4) takes this path. A 3-duck shot
		// (total 5) falls to the per-hit loop, so the wave-end handling runs.
		if (duckhits >= 2 && ((handle.kill_in_wave + duckhits) < handle.target))
		{	print("bullet 0");
			duckspeed = Duck.speed;
			// All ducks stop until duckdie restores the saved speed.
			Duck.speed = 0;

			bullet[0].target = target;
			bullet[0].transform.position = hitpoint.position;
			bullet[0].transform.LookAt(bullet[0].target);

			Bullet.bullet_speed = 20;
			stopflyinganim();
			if(handle.killed+duckhits==9){
				print("9 killed");
				bullet[0].is_reset = true;
			}
			bullet[0].is_invoked = true;
			bullet[0].gameObject.SetActive(true);
			bullet[0].oNN();

			// Every duck in the shot counts, scoring 5 points and 15 coins each.
			handle.kill_in_wave = handle.kill_in_wave + duckhits;
			handle.killed = handle.killed + duckhits;

			GameGUI.instance.increseScore(5*duckhits);
			GameGUI.instance.increseCoin(15*duckhits);
		}
 		else
		 {
			 
 			for(int i=0; i< hits.Length;i++){
				 print("bullet 1");
 				// Ducks stop counting once kill_in_wave equals the target, so extra ducks in a
 				// finishing shot add nothing.
 				if (hits[i].collider.tag == "duck" && handle.kill_in_wave != handle.target)
 				{
 					handle.killed = handle.killed + 1;
 					handle.kill_in_wave = handle.kill_in_wave + 1;
 					GameGUI.instance.showtarget(handle.target, handle.kill_in_wave);
 					
					GameGUI.instance.increseScore(5);
					GameGUI.instance.increseCoin(15);
 					// Reaching the target on level 0 sets is_newwave, which keeps gameover from
 					// ending the game if this was the last round, and schedules resetWave after 2
 					// s.
 					if (handle.kill_in_wave == handle.target && PlayerPrefs.GetInt("selected_level") == 0)
 					{	
						 handle.is_newwave = true;
 						hits[i].collider.GetComponent<Duck>().enabled = false;
 						hits[i].collider.enabled = false;
 						hits[i].collider.GetComponent<Duckdive>().enabled = true;
 						hits[i].collider.GetComponent<Animation>().Play("inAirDeath", PlayMode.StopAll);
						Invoke("resetWave", 2f);
						print("reset wave called");
						
 					}
 					else if(handle.killed==9)
 					{	
						print("All killed");
 						Duck.speed = 0;
						print("All killed "+hits[i].transform.name);
 						bullet[1].target = hits[i].collider.transform.Find("hit");
						print("All killed "+bullet[1].target.name);
 						bullet[1].transform.position = hitpoint.position;
 						bullet[1].transform.LookAt(bullet[1].target);

 						// The slow bullet moves at speed 1 and returns to 15 after 0.5 s. The hit
 						// duck's fly speed is saved into anim_speed before it is slowed to 0.02.
 						Bullet.bullet_speed = 1;
 						Invoke("resetBulletspeed", 0.5f);
 						bullet[1].Invoke("startmovement", 6f);
						 
						 print("effect");

 						bullet[1].gameObject.SetActive(true);
 						bullet[1].oNN();
 						bullet[1].anim_speed = hits[i].collider.GetComponent<Animation>()["fly"].speed;
 						hits[i].collider.GetComponent<Animation>()["fly"].speed = 0.02f;
 						hits[i].collider.enabled = false;
						
 					}
 					else
 					{
 						hits[i].collider.GetComponent<Duck>().enabled = false;
 						hits[i].collider.enabled = false;
 						hits[i].collider.GetComponent<Duckdive>().enabled = true;
 						hits[i].collider.GetComponent<Animation>().Play("inAirDeath", PlayMode.StopAll);
 					}
 				}
 				else if(hits[i].collider.tag=="bird")
 				{

					 birdcount++;
 					hits[i].collider.GetComponent<Flying>().enabled = false;
 					hits[i].collider.GetComponent<Duckdive>().enabled = true;
 					hits[i].collider.GetComponent<Animation>().Play("deathGoToFallNormal", PlayMode.StopAll);
					 
					 // On level 0, a second bird hit ends the game unless the wave target is
					 // already reached; other levels end on the second bird through gameover. A
					 // first hit only shows the don't-shoot hint.
					 if(PlayerPrefs.GetInt("selected_level") == 0){
						 if(birdcount>=2 && handle.kill_in_wave!=handle.target)
						 {
							 GameGUI.instance.GameOver();
						 }else
						 {
							 GameGUI.instance.show_dontshoot();
						 }
					 }else
					 {
						 if(birdcount>=2)
						 {
							 gameover();
						 }else
						 {
							 GameGUI.instance.show_dontshoot();
						 }
					 }
					 // The bird is destroyed 5 s later, leaving time for its fall animation.
					 Destroy(hits[i].collider.gameObject, 5f);
 				}
				
				
 			}
 		}

		
	}

	void fire(){
		
		
		// The next shot is allowed only more than 1 s after this one, measured in time since level
		// load.
		if (Time.timeSinceLevelLoad > nextfiretime)
		{
			GameGUI.instance.firesound();
			// shoot runs before ammo drops, so a last round that completes the wave has already
			// set is_newwave when gameover checks it.
			shoot(); 
			// Only level 0 spends ammo; the stored bullets key and bullet_count change on every
			// level.
			if(PlayerPrefs.GetInt("selected_level") == 0)
			ammo--;
			PlayerPrefs.SetInt("bullets",PlayerPrefs.GetInt("bullets")-1);
			bullet_count++;
			
			GameGUI.instance.showAmmo(ammo);
			GetComponent<Animation>().Play("Fire");
			nextfiretime = Time.timeSinceLevelLoad + 1f;
			
			if (ammo == 0)
			{
				print("ammo zero");
				Invoke("gameover", 0f);
			}
		}
	}

	void reload(){

		print("reload fun "+handle.killed);
		// No reload animation plays once 9 ducks are killed.
		if(handle.killed!=9){
			for(int i=0 ;i<reload_ratio;i++){
				GetComponent<Animation>().PlayQueued("Reload");
			}
		}
		
	}

	void idle(){
		GetComponent<Animation>().Play("Idle");
	}

	void resetBulletspeed()
	{
		Bullet.bullet_speed = 15f;
	}

	public void stopflyinganim(){
		for(int j = 0; j< handle.ducks.Length;j++)
	{
		handle.ducks[j].GetComponent<Animation>()["fly"].speed = 0.02f;
	}
	}

	public void duckdie(){

		// Ends the multi-kill. Each duck gets a random fly speed from 0.4 to 1, and the ducks in
		// the latest hits play their death dive. Duck.speed then returns to the saved value and
		// the target text is refreshed.
		for(int j = 0; j< handle.ducks.Length;j++)
	{
		handle.ducks[j].GetComponent<Animation>()["fly"].speed = Random.Range(0.4f,1f);
	}
	
print("hit length "+hits.Length);
     for (int i = 0; i < hits.Length; i++)
 	{print("for in");
       if (hits[i].collider.tag == "duck")
			{
			print("duck in");
			hits[i].collider.GetComponent<Duck>().enabled = false;
			hits[i].collider.enabled = false;
			hits[i].collider.GetComponent<Duckdive>().enabled = true;
			hits[i].collider.GetComponent<Animation>().Play("inAirDeath", PlayMode.StopAll);
			}
		
    }
	 
	Duck.speed = duckspeed;
	GameGUI.instance.showtarget(handle.target, handle.kill_in_wave);
	}

	public void resetDuck(){
		print("reset invoked");
		handle.reset();
	}

	void resetWave()
	{
		// Level 0 ends the season through GameGUI; other levels start the next wave on the handle
		// and reset it.
		if (PlayerPrefs.GetInt("selected_level") == 0)
		{
			GameGUI.instance.seasonscomplete();
		}
		else
		{
			handle.wave();
			handle.reset();
		}
		
	}
	void showad()
	{
		AdsManager.instance.interstitials[0].Show();
	}

	void gameover()
	{
		// Level 0 ends only when ammo is gone and no wave was just cleared; other levels end on
		// any call, such as a second bird hit.
		if (PlayerPrefs.GetInt("selected_level") == 0)
		{
			if (ammo == 0 && handle.is_newwave==false)
			{
				GameGUI.instance.GameOver();
			}
		}
		else
		{
			GameGUI.instance.GameOver();
		}
	}
}
