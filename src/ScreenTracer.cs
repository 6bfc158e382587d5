/*
 * Keeps a stack of screen GameObjects as the navigation history shared with the menu and map
 * scripts. Escape and back buttons hide the top screen, pop it and show the screen below it. With
 * one screen left, it finds the GameObject named Menu and calls its exitpressed.
 */
using UnityEngine;
using System.Collections;

public class ScreenTracer : MonoBehaviour {

	public System.Collections.Generic.Stack<GameObject> screenholder;
	
	void Awake()
	{
		screenholder = new System.Collections.Generic.Stack<GameObject>();
	}

	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			backpressed ();
		}
	}

	public GameObject currentscreen()
	{
		// Stack.Peek throws when the stack is empty, so a screen must be pushed before this is
		// called.
		return screenholder.Peek ();
	}

	public void savelastscreen(GameObject screen)
	{
		print (screen);
		screenholder.Push (screen);
	}

	public void backpressed()
	{
		if (screenholder.Count > 1) {
			print (screenholder.Peek());
			screenholder.Peek().SetActive (false);
			screenholder.Pop ();
			screenholder.Peek().SetActive (true);
		} else {
			GameObject Menu = GameObject.Find ("Menu");
			if (Menu) {
				Menu.GetComponent<Menu> ().exitpressed ();
			}
		}
	}
}
