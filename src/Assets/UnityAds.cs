/*
 * Exposes a method that shows an ad through Unity's Advertisement service.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

	public void playAd(){
		Advertisement.Show ();
	}
}
