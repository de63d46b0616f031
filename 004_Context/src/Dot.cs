/*
 * Adds each Dot's children to a shared list and hides them, then each second shows the next one;
 * once all are shown it hides them all and starts over, and after 120 ticks the object destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dot : MonoBehaviour
{
	public static List<GameObject> Dots = new List<GameObject>();
	
	void Awake()
	{
		Dots.RemoveAll (delegate(GameObject dot) {
			return dot == null;
		});
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			Dots.Add (gameObject.transform.GetChild (i).gameObject);
			gameObject.transform.GetChild (i).gameObject.SetActive (false);
		}
		InvokeRepeating ("TickUpdate", 1, 1);
	}
	
	/// <summary>
	/// Shared by all Dot instances.
	/// </summary>
	private static int index = 0;

	void TickUpdate()
	{

		if (Dots.Count > index) {
			Dots [index].SetActive (true);	
			index++;
		} else {
			Dots.ForEach (delegate(GameObject dot) {
				dot.SetActive (false);
			});
			index = 0;	
		}

	  if (--countSuiside == 0)
		DestroyObject (gameObject);
	} 
	
	private int countSuiside = 120;
	
}
