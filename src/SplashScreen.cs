/*
 * Shows the logos 5 seconds after start. A parallel coroutine activates the load screen and loads
 * the StartScreen scene after 15 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash Screen.
/// </summary>
public class SplashScreen : MonoBehaviour {

	public Transform logos;
	public Transform loadScreen;

	void Start(){
		StartCoroutine(ShowLogos(5));
		StartCoroutine(LoadScene());
	}

	IEnumerator ShowLogos(float timeToShow){
		yield return new WaitForSeconds(timeToShow);
		logos.gameObject.SetActive(true);
	}

	IEnumerator LoadScene(){
		yield return new WaitForSeconds(15);
		loadScreen.gameObject.SetActive(true);
		SceneManager.LoadScene("StartScreen");
	}
}
