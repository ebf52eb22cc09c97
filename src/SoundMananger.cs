/*
 * Plays one sound effect per game event. Each play method puts its clip on the AudioSource of
 * soundEffectPlayer and plays it, which cuts off whatever that source was playing. InputControl
 * reaches these methods by name through SendMessage when this component shares its GameObject.
 */
using UnityEngine;

public class SoundMananger : MonoBehaviour {

	public GameObject soundEffectPlayer = null;
	public AudioClip BookSelect;
	public AudioClip SodaSelect;
	public AudioClip UmbrellaSelect;
	public AudioClip TeddySelect;
	public AudioClip WrongSelect;
	public AudioClip LaunchSelect;
	public AudioClip FailSelect;
	
	void Start () {
	}

	/// <summary>
	/// No caller in this class uses these methods; they are found by their string names, so
	/// renaming one breaks the matching message in InputControl.
	/// </summary>
	void playBook() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = BookSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}

	void playSoda() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = SodaSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}

	void playTeddy() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = TeddySelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}

	void playUmbrella() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = UmbrellaSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}

	/// <summary>
	/// Sent on every miss, so rapid wrong guesses restart this clip each time.
	/// </summary>
	void playWrong() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = WrongSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}

	void playLaunch() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = LaunchSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}
	
	void playFail() {
		soundEffectPlayer.GetComponent<AudioSource> ().clip = FailSelect;
		soundEffectPlayer.GetComponent<AudioSource> ().Play ();
	}
	
	// Update is called once per frame
	void Update () {
	}

}
