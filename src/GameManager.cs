/*
 * Drives a scene with two stages that share one point counter. In the first stage, seasons are
 * shuffled and shown one at a time. Clicking a collider named "correct" scores and, after a delay,
 * shows the season at the new point index, while "error" clicks are only counted. When points
 * reaches the season count, a congrats screen leads into the second stage, where drag pieces
 * report through the public methods. Update reacts to their flags and shows the end screen once
 * points is 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public Transform game1, game2, congratsScreen, endScreen, trophyScreen, exitScreen, trophyButton, backButton, 
		resumeButton, continueButton, closeButton, playAgainButton, selectScreen, boyButton, girlButton, boyEnd, girlEnd;

	public Transform[] snowWear, sunWear, rainWear, boyWear, girlWear;
	int sortBoyWear,  sortGirlWear;

	public Transform nico1, nico2, girl1, girl2;

	public Transform menino, menina;

	public Transform[] seasons;
	public Transform loadScreen;

	public Transform exitButton;
	public TextMesh correctTxt, errorTxt, correctTxt2, errorTxt2;

	public Transform musicManager, sfxManager;
	public AudioClip clickSound, correctSound, winnerSound, congratsSound, snowSound, rainSound, sunSound;

	AudioSource musicSource, sfxSource;

	int points, errors, errors2;

	/// <summary>
	/// Set by ChangeUnderwear; Update swaps the character sprites when the Boy1 or Girl1 flag
	/// appears.
	/// </summary>
	bool isUnderwearBoy1, isUnderwearBoy2, isUnderwearGirl1, isUnderwearGirl2;

	bool isCanPlayGame1 = true;

	/// <summary>
	/// One-shot guards, so each sprite swap happens once even though the flags stay set.
	/// </summary>
	bool canChangeNico = true, canChangeGirl = true;

	bool playWithGirl = true;

	bool canFinish = true;

	// Use this for initialization
	void Start () {

		// The load screen covers the scene; after 0.5 seconds both the object and its sprite
		// renderer are turned off.
		loadScreen.gameObject.SetActive(true);
		StartCoroutine(Toggle(0.5f, loadScreen, false));
		StartCoroutine(ToggleSpriteLoad(0.5f, false));
		musicSource = musicManager.GetComponent<AudioSource>();
		sfxSource = sfxManager.GetComponent<AudioSource>();

		// Puts the four score texts in the "Hud" sorting layer at order 10, so they draw above
		// lower orders in that layer.
		correctTxt.GetComponent<Renderer>().sortingLayerName = "Hud";
		correctTxt.GetComponent<Renderer>().sortingOrder = 10;
		errorTxt.GetComponent<Renderer>().sortingLayerName = "Hud";
		errorTxt.GetComponent<Renderer>().sortingOrder = 10;
		correctTxt2.GetComponent<Renderer>().sortingLayerName = "Hud";
		correctTxt2.GetComponent<Renderer>().sortingOrder = 10;
		errorTxt2.GetComponent<Renderer>().sortingLayerName = "Hud";
		errorTxt2.GetComponent<Renderer>().sortingOrder = 10;

		// Shuffling before ShowSeasons(0) makes the first shown season, the one at index points =
		// 0, random.
		ArrayReorder(seasons);
		StartCoroutine(ShowSeasons(0f));

		// Random.Range with int bounds excludes the maximum, so each weather picks entry 0 or 1.
		rainWear[UnityEngine.Random.Range(0,2)].gameObject.SetActive(true);
		snowWear[UnityEngine.Random.Range(0,2)].gameObject.SetActive(true);
		sunWear[UnityEngine.Random.Range(0,2)].gameObject.SetActive(true);

		sortBoyWear = UnityEngine.Random.Range(0,6);
		sortGirlWear = UnityEngine.Random.Range(0,6);

		// sortBoyWear is 0 to 5 and the cases pair up (0 and 5, 1 and 4, 2 and 3). Entries 0, 1
		// and 2 therefore each have a one in three chance, and the girl switch works the same way.
		switch (sortBoyWear) {
			case 0:
				boyWear[0].gameObject.SetActive(true);
				break;
			case 1:
				boyWear[1].gameObject.SetActive(true);
				break;
			case 2:
				boyWear[2].gameObject.SetActive(true);
				break;
			case 3:
				boyWear[2].gameObject.SetActive(true);
				break;
			case 4:
				boyWear[1].gameObject.SetActive(true);
				break;
			case 5:
				boyWear[0].gameObject.SetActive(true);
				break;
			case 6:
				boyWear[1].gameObject.SetActive(true);
				break;
		}

		switch (sortGirlWear) {
			case 0:
				girlWear[0].gameObject.SetActive(true);
				break;
			case 1:
				girlWear[1].gameObject.SetActive(true);
				break;
			case 2:
				girlWear[2].gameObject.SetActive(true);
				break;
			case 3:
				girlWear[2].gameObject.SetActive(true);
				break;
			case 4:
				girlWear[1].gameObject.SetActive(true);
				break;
			case 5:
				girlWear[0].gameObject.SetActive(true);
				break;
			case 6:
				girlWear[1].gameObject.SetActive(true);
				break;
		}
	}

	void Update(){
		Click();

		if(isUnderwearBoy1 && canChangeNico){
			canChangeNico =false;
			nico1.gameObject.SetActive(false);
			nico2.gameObject.SetActive(true);
		}

		if(isUnderwearGirl1 && canChangeGirl){
			canChangeGirl = false;
			girl1.gameObject.SetActive(false);
			girl2.gameObject.SetActive(true);
		}

		// Reached after the drag pieces add their points. The first text shows a fixed 3 and the
		// second shows points minus 3, so 8 gives 5.
		if(points == 8 && canFinish){
			canFinish = false;
			errorTxt.text = errors.ToString();
			errorTxt2.text = errors2.ToString();
			correctTxt.text = 3.ToString();
			correctTxt2.text = (points - 3).ToString();
			StartCoroutine(Toggle(0.8f, exitButton, false));
			StartCoroutine(PlaySound(1f, congratsSound));
			StartCoroutine(Toggle(1f, endScreen, true));
			StartCoroutine(Toggle(1f, trophyButton, true));
		}
	}

	void Click(){
		if(Input.GetButtonDown ("Fire1")){
			RaycastHit2D hit;
			// A zero-direction 2D raycast just reports the collider under the pointer on the
			// "Buttons" layer.
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.MaxValue, 1<<LayerMask.NameToLayer("Buttons"));
			if(hit.transform != null){
				
				// This flag is cleared on a correct answer and set again by ShowSeasons after its
				// 2 second delay. Clicks during the transition, "error" clicks included, are
				// ignored, and after the last season the flag stays false.
				if(isCanPlayGame1){
				if(hit.transform.name == "correct"){
					isCanPlayGame1 = false;
					points++;
					Transform feedBack = hit.transform.FindChild("feedBack");
					feedBack.gameObject.SetActive(true);
					StartCoroutine(PlaySound(0f,correctSound));
					StartCoroutine(Toggle(2f, feedBack, false));
						// For example, with three seasons, points 1 and 2 load the next one. The
						// load screen shows at 1.8 s and hides at 2.3 s, covering the season swap
						// at 2 s.
						if(points < seasons.Length){
							StartCoroutine(PlaySound(.3f, winnerSound));
							StartCoroutine(ShowSeasons(2f));
							StartCoroutine(Toggle(1.8f,loadScreen, true));
							StartCoroutine(Toggle(2.3f, loadScreen, false));
						}
						else{
							musicSource.Stop();
							StartCoroutine(Toggle(0.8f, exitButton, false));
							StartCoroutine(PlaySound(1f, congratsSound));
							StartCoroutine(Toggle(1f, congratsScreen, true));
						}
					}
					else if(hit.transform.name == "error"){
						errors++;
						Debug.Log(errors);
					}
				}
				if(hit.transform.name == continueButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					selectScreen.gameObject.SetActive(true);
					game1.gameObject.SetActive(false);
					game2.gameObject.SetActive(true);
					exitButton.gameObject.SetActive(true);
					congratsScreen.gameObject.SetActive(false);
				}
				else if(hit.transform.name == exitButton.transform.name){
					exitButton.gameObject.SetActive(false);
					sfxSource.PlayOneShot(clickSound);
					exitScreen.gameObject.SetActive(true);
				}
				else if(hit.transform.name == resumeButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					exitScreen.gameObject.SetActive(false);
					exitButton.gameObject.SetActive(true);
				}
				else if(hit.transform.name == closeButton.transform.name || hit.transform.name == playAgainButton.transform.name){
					StartCoroutine(ToggleSpriteLoad(0f, true));
					sfxSource.PlayOneShot(clickSound);
					loadScreen.gameObject.SetActive(true);
					SceneManager.LoadScene("StartScreen");
				}
				else if(hit.transform.name == boyButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					menino.gameObject.SetActive(true);
					menina.gameObject.SetActive(false);
					
					boyEnd.gameObject.SetActive(true);
					girlEnd.gameObject.SetActive(false);
					
					selectScreen.gameObject.SetActive(false);
				}
				else if(hit.transform.name == girlButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					menina.gameObject.SetActive(true);
					menino.gameObject.SetActive(false);
					
					boyEnd.gameObject.SetActive(false);
					girlEnd.gameObject.SetActive(true);
					
					selectScreen.gameObject.SetActive(false);
				}
				else if(hit.transform.name == trophyButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					trophyScreen.gameObject.SetActive(true);
					trophyButton.gameObject.SetActive(false);
					backButton.gameObject.SetActive(true);
					endScreen.gameObject.SetActive(false);
				}
				else if(hit.transform.name == backButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					trophyScreen.gameObject.SetActive(false);
					trophyButton.gameObject.SetActive(true);
					endScreen.gameObject.SetActive(true);
					backButton.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Fisher-Yates shuffle in place: each slot i swaps with a random index from i to the last,
	/// since the int Range excludes its maximum.
	/// </summary>
	void ArrayReorder(Transform[] arrayToReorder){
			for (int i = 0; i < arrayToReorder.Length; i++) {
				var tmp = arrayToReorder[i];
				int r = UnityEngine.Random.Range(i, arrayToReorder.Length);
				arrayToReorder[i] = arrayToReorder[r];
				arrayToReorder[r] = tmp;
			}
	}

	/// <summary>
	/// Shows only the season whose index equals points and restarts the music with that season's
	/// clip. Names other than the three listed change no audio.
	/// </summary>
	IEnumerator ShowSeasons(float timeToShow){
		yield return new WaitForSeconds(timeToShow);
		isCanPlayGame1 = true;
		for (int i = 0; i < seasons.Length; i++) {
			if(i == points){
				seasons[i].gameObject.SetActive(true);
					switch (seasons[i].transform.name) {
						case "Neve":
							musicSource.Stop();
							musicSource.PlayOneShot(snowSound);
							break;
						case "Calor":
							musicSource.Stop();
							musicSource.PlayOneShot(sunSound);
							break;
						case "Chuva":
							musicSource.Stop();
							musicSource.PlayOneShot(rainSound);
							break;
					}
			}
			else{
				seasons[i].gameObject.SetActive(false);
			}
		}
	}

	IEnumerator PlaySound(float timeToPlay, AudioClip soundToPlay){
		yield return new WaitForSeconds(timeToPlay);
		sfxSource.PlayOneShot(soundToPlay);
	}

	/// <summary>
	/// Delayed SetActive used to sequence screens. Coroutines started together run independently,
	/// so each delay is measured from its own start call.
	/// </summary>
	IEnumerator Toggle(float timeToToggle, Transform objToToggle, bool toggle){
		yield return new WaitForSeconds(timeToToggle);
		objToToggle.gameObject.SetActive(toggle);
	}

	IEnumerator ToggleSpriteLoad(float timeToToggle, bool toggle){
		yield return new WaitForSeconds(timeToToggle);
		loadScreen.GetComponent<SpriteRenderer>().enabled = toggle;
	}

	/// <summary>
	/// Called by drag pieces on an accepted drop; it shares points with stage one's correct
	/// answers.
	/// </summary>
	public void IncrementPoints(){
		points++;
		StartCoroutine(PlaySound(0,correctSound));
		Debug.Log(points);
	}

	/// <summary>
	/// Undoes a drag piece's point when that piece is reset.
	/// </summary>
	public void DecrementPoints(){
		points--;
	}

	/// <summary>
	/// Counts stage-two mistakes in errors2, separate from stage one's errors.
	/// </summary>
	public void IncrementErrors(){
		errors2++;
		Debug.Log(errors2);
	}

	/// <summary>
	/// Values 1 to 4 set one flag each. The flags are never cleared here, and other values do
	/// nothing.
	/// </summary>
	public void ChangeUnderwear(int underwear){
		switch (underwear) {
			case 1:
				isUnderwearBoy1 = true;
				break;
			case 2:
				isUnderwearBoy2 = true;
				break;
			case 3:
				isUnderwearGirl1 = true;
				break;
			case 4:
				isUnderwearGirl2 = true;
				break;
		}
	}

	public bool GetUnderwearBoy1(){
		return isUnderwearBoy1;
	}

	public bool GetUnderwearBoy2(){
		return isUnderwearBoy2;
	}
	public bool GetUnderwearGirl1(){
		return isUnderwearGirl1;
	}

	public bool GetUnderwearGirl2(){
		return isUnderwearGirl2;
	}

	public int GetPoints(){
		return points;
	}
}
