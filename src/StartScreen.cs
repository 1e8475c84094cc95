/*
 * Runs the start menu: each click is raycast onto the "Buttons" layer and matched by name to the
 * start, credits or back button. Start hides the buttons, shows the load screen and loads
 * "Stage1". Credits and back swap the music and toggle the credits screen against the menu
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start Screen.
/// </summary>
public class StartScreen : MonoBehaviour {

	public Transform startButton, creditsButton, backButton, creditsScreen;
	public Transform loadScreen;
	public AudioClip clickSound, mainMusic, creditsMusic;

	public Transform musicManager, sfxManager;

	AudioSource musicSource, sfxSource;

	// Use this for initialization
	void Start () {
		musicSource = musicManager.GetComponent<AudioSource>();
		sfxSource = sfxManager.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		Click();
	}

	void Click(){
		// GetButtonDown fires once per press, and the zero-direction 2D raycast only reports the
		// collider under the pointer.
		if(Input.GetButtonDown ("Fire1")){
			RaycastHit2D hit;
			hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.MaxValue, 1<<LayerMask.NameToLayer("Buttons"));
			if(hit.transform != null){
				if(hit.transform.name == startButton.transform.name){
					sfxSource.PlayOneShot(clickSound);
					startButton.gameObject.SetActive(false);
					creditsButton.gameObject.SetActive(false);
					loadScreen.gameObject.SetActive(true);
					SceneManager.LoadScene("Stage1");
				}
				else if(hit.transform.name == creditsButton.name){
					sfxSource.PlayOneShot(clickSound);
					// Stopping first keeps the credits clip from overlapping the menu music; back
					// does the reverse with mainMusic.
					musicSource.Stop();
					musicSource.PlayOneShot(creditsMusic);
					creditsButton.gameObject.SetActive(false);
					startButton.gameObject.SetActive(false);
					creditsScreen.gameObject.SetActive(true);
					backButton.gameObject.SetActive(true);
				}
				else if(hit.transform.name == backButton.name){
					sfxSource.PlayOneShot(clickSound);
					musicSource.Stop();
					musicSource.PlayOneShot(mainMusic);
					creditsButton.gameObject.SetActive(true);
					startButton.gameObject.SetActive(true);
					creditsScreen.gameObject.SetActive(false);
					backButton.gameObject.SetActive(false);
				}
			}
		}
	}

}
