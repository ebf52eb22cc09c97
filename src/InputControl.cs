/*
 * Runs a typing game in which the player falls and must type words before reaching the ground. The
 * integer gameState drives each frame: 0 waits at the menu for Space, 1 is falling with typing, 2
 * is the win slowdown and 3 is the failure. Letters collect in a TextMesh, and Return or Backspace
 * checks the text against four word lists; each match marks its item complete, shows its model
 * after a delay and sends a named message such as playTeddy to this GameObject. Completing all
 * four runs winAnim, and dropping below height 5 runs failEvent; both, and Escape, end in
 * resetToMenu.
 */
using UnityEngine;
using System.Collections;
public class InputControl : MonoBehaviour {
	public GameObject InputTextField = null;
	public GameObject MenuTextField = null;
	public GameObject PlayerCharacter = null;
	public GameObject particleController = null;
	public GameObject oculusCam = null;
	public GameObject RightArm = null;
	public GameObject LeftArm = null;
	public Texture2D blackTexture;
	public GameObject TeddyModel = null;
	public GameObject SodaModel = null;
	public GameObject UmbrellaModel = null;
	public GameObject BookModel = null;

	public GameObject SodaStream = null;

	public GameObject SphereText = null;
	public GameObject SphereRed = null;
	public Material SphereFade;

	/// <summary>
	/// Fetched from the arm objects' children in Start, so the arms must each hold an Animator
	/// somewhere below them.
	/// </summary>
	private Animator rightArmAnim;
	private Animator leftArmAnim;
	private TextMesh textField;

	/// <summary>
	/// Accepted spellings per item, compared by exact string equality; typed text only ever holds
	/// uppercase letters, digits and spaces, so entries in other forms can never match.
	/// </summary>
	public string[] TeddyAlt;
	public string[] SodaAlt;
	public string[] BookAlt;
	public string[] UmbrellaAlt;
	
	/// <summary>
	/// Downward speed cap while falling: with 20, any y velocity below -20 is replaced by (0, -20,
	/// 0).
	/// </summary>
	public float maxFallSpeed = 20f;

	private Color startTextColor;
	/// <summary>
	/// Alpha of SphereFade: set to 1 by dropFade, then lowered by 0.01 per frame during the fall.
	/// </summary>
	public float alphaFadeValue;
	
	/// <summary>
	/// 0 menu, 1 falling, 2 won, 3 failed; only states 0 to 2 have per-frame branches in Update.
	/// </summary>
	public int gameState;

	public bool TeddyComplete = false;
	public bool SodaComplete = false;
	public bool BookComplete = false;
	public bool UmbrellaComplete = false;
	/// <summary>
	/// Gates letter entry only; it is off before the first drop and during typingCooldown.
	/// </summary>
	private bool canType = false;
	/// <summary>
	/// Captured once in Start so resetToMenu can return the player there.
	/// </summary>
	private Vector3 startPos;

	// Use this for initialization
	void Start()
	{
		// These lookups must run before resetToMenu, which uses textField and both animators.
		textField = InputTextField.GetComponent<TextMesh> ();
		startPos = PlayerCharacter.transform.position;
		particleController.GetComponentInChildren<ParticleSystem> ().Stop ();
		startTextColor = textField.color;
		rightArmAnim = RightArm.GetComponentInChildren<Animator> ();
		leftArmAnim = LeftArm.GetComponentInChildren<Animator> ();
		resetToMenu ();
	}
	
	void resetToMenu()
	{
		// Stop Sound
		InputTextField.GetComponent<AudioSource> ().Stop ();
		// Remove pickup objects
		TeddyModel.GetComponent<MeshRenderer> ().enabled = false;
		SodaModel.GetComponent<MeshRenderer> ().enabled = false;
		BookModel.GetComponent<MeshRenderer> ().enabled = false;
		UmbrellaModel.GetComponent<MeshRenderer> ().enabled = false;
		// Remove smoke
		particleController.GetComponentInChildren<ParticleSystem> ().Stop ();
		// Clear input field
		textField.text = string.Empty;
		// Present Start text
		MenuTextField.GetComponent<TextMesh> ().text = "Find space to start";
		// Set state flags
		gameState = 0;
		TeddyComplete = false;
		SodaComplete = false;
		BookComplete = false;
		UmbrellaComplete = false;
		// Initialize animations
		rightArmAnim.SetBool ("Win", false);
		leftArmAnim.SetBool ("Win", false);
		// Reset player
		PlayerCharacter.GetComponent<Rigidbody> ().useGravity = false;
		PlayerCharacter.GetComponent<Rigidbody> ().velocity = new Vector3 (0f, 0f, 0f);
		PlayerCharacter.transform.position = startPos;
		// Hide sphere
		SphereFade.color = new Color (0f, 0f, 0f, 0f);
		SphereText.GetComponent<Renderer> ().enabled = true;
		SphereRed.GetComponent<Renderer> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (gameState == 0) // Gamestate == ZeroG
		{
			// Space begins the fall: clears the menu text, moves to state 1, turns on gravity and
			// smoke, allows typing and starts the fade-in.
			if (Input.GetKeyDown (KeyCode.Space)) {
				MenuTextField.GetComponent<TextMesh> ().text = string.Empty;
				gameState++;
				PlayerCharacter.GetComponent<Rigidbody> ().useGravity = true;
				particleController.GetComponentInChildren<ParticleSystem> ().Play ();
				canType = true;
				dropFade ();
			}
		}
		else if (gameState == 1) // Gamestate == Falling
		{
			// Velocity cap
			if (PlayerCharacter.GetComponent<Rigidbody> ().velocity.y < -maxFallSpeed) {
				PlayerCharacter.GetComponent<Rigidbody> ().velocity = new Vector3 (0, -maxFallSpeed, 0);
			}
			
			// Input
			if (canType) getAlphabeticalInput ();
			// Submit and Escape are polled even while canType is false, so a word can be submitted
			// during a cooldown.
			getSubmitInput ();
			getEscapeInput ();
			
			// Camera Shake
			camShake ();
			
			// Alpha fade
			if (alphaFadeValue > 0) {
				InputTextField.GetComponent<AudioSource> ().volume = 1f - alphaFadeValue / 2f;
				alphaFadeValue = alphaFadeValue - 0.01f;
				SphereFade.color = new Color (0, 0, 0, alphaFadeValue);
			}
		}
		else if (gameState == 2) // Gamestate == Won
		{
			// Slow down
			if (PlayerCharacter.GetComponent<Rigidbody> ().velocity.y < 0)
			{
				PlayerCharacter.GetComponent<Rigidbody> ().velocity = new Vector3 (0, PlayerCharacter.GetComponent<Rigidbody> ().velocity.y + 5f, 0);
			}
		}
		
		// Setting state 3 here makes this test fail on later frames, so failEvent starts once per
		// fall.
		if (PlayerCharacter.transform.position.y < 5f && gameState == 1) {
			gameState = 3;
			StartCoroutine (failEvent());
		}
		// Keeps the smoke 60 units below the player on every frame, in every state.
		particleController.transform.position = new Vector3 (PlayerCharacter.transform.position.x, 
		        PlayerCharacter.transform.position.y - 60f, PlayerCharacter.transform.position.z);
	}
	
	// Submit text field and compare with stages.
	void getSubmitInput(){
		// Backspace submits rather than deleting a character.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Backspace))
		{
			string word = textField.text;
			// Stays true only if no list matched; a word found in several lists completes each of
			// them, and a duplicate within one list calls successEvent again for it.
			bool fail = true;


			// Completed items are skipped, so repeating a solved word counts as a miss.
			if(!TeddyComplete)
			{
				for (int i = 0; i < TeddyAlt.Length; i++) 
				{
					if(word == TeddyAlt[i])
					{
						TeddyComplete = true;
						successEvent(1);
						fail = false;
						
						StartCoroutine(enableItem(1));
						this.transform.SendMessage("playTeddy");
					}
				}
			}
			if(!SodaComplete)
			{
				for (int i = 0; i < SodaAlt.Length; i++) 
				{
					if(word == SodaAlt[i])
					{
						SodaComplete = true;
						successEvent(2);
						fail = false;

						StartCoroutine(enableItem(2));
						this.transform.SendMessage("playSoda");
					}
				}
			}
			if(!BookComplete)
			{
				for (int i = 0; i < BookAlt.Length; i++) 
				{
					if(word == BookAlt[i])
					{
						BookComplete = true;
						successEvent(3);
						fail = false;
						
						StartCoroutine(enableItem(3));
						this.transform.SendMessage("playBook");
					}
				}
			}
			if(!UmbrellaComplete)
			{
				for (int i = 0; i < UmbrellaAlt.Length; i++) 
				{
					if(word == UmbrellaAlt[i])
					{
						UmbrellaComplete = true;
						successEvent(4);
						fail = false;
						
						
						StartCoroutine(enableItem(4));
						this.transform.SendMessage("playUmbrella");
					}
				}
			}

			if(fail)missEvent();
		}
	}
	
	// Escape returns to the menu
	void getEscapeInput(){
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			resetToMenu();
		}
	}
	
	// Methodology for 1, 2, 3, and 4 completion
	void successEvent(int partNum){
		StartCoroutine (typingCooldown (true));
		if (partNum == 1) Debug.Log ("You Pressed the right key (Teddy)");
		if (partNum == 2) Debug.Log ("You Pressed the right key (Soda)");
		if (partNum == 3) Debug.Log ("You Pressed the right key (Book)");
		if (partNum == 4) Debug.Log ("You Pressed the right key (Umbrella)");
		if (UmbrellaComplete && BookComplete && SodaComplete && TeddyComplete) victoryEvent ();
	}
	
	// Shake AMOUNT!
	void camShake(){
		// Replaces the local position each frame with a random point within 0.01 of the origin, so
		// the shake never drifts.
		oculusCam.transform.localPosition = Random.insideUnitSphere*0.01f;
	}
	
	// Victory!
	void victoryEvent(){
		// Leaving state 1 stops typing input, the speed cap and the ground check in Update.
		gameState = 2;
		StartCoroutine (winAnim ());
		Debug.Log ("You have survived");
	}
	
	// Mistake. Pauses input a bit
	void missEvent(){
		StartCoroutine (typingCooldown (false));
		this.transform.SendMessage("playWrong");
		Debug.Log("You missed");
	}
	
	/// <summary>
	/// The else-if chain appends at most one character per frame, with letters always uppercased.
	/// </summary>
	void getAlphabeticalInput(){
		if(Input.GetKeyDown("a")) textField.text += "A";
		else if(Input.GetKeyDown("b")) textField.text += "B";
		else if(Input.GetKeyDown("c")) textField.text += "C";
		else if(Input.GetKeyDown("d")) textField.text += "D";
		else if(Input.GetKeyDown("e")) textField.text += "E";
		else if(Input.GetKeyDown("f")) textField.text += "F";
		else if(Input.GetKeyDown("g")) textField.text += "G";
		else if(Input.GetKeyDown("h")) textField.text += "H";
		else if(Input.GetKeyDown("i")) textField.text += "I";
		else if(Input.GetKeyDown("j")) textField.text += "J";
		else if(Input.GetKeyDown("k")) textField.text += "K";
		else if(Input.GetKeyDown("l")) textField.text += "L";
		else if(Input.GetKeyDown("m")) textField.text += "M";
		else if(Input.GetKeyDown("n")) textField.text += "N";
		else if(Input.GetKeyDown("o")) textField.text += "O";
		else if(Input.GetKeyDown("p")) textField.text += "P";
		else if(Input.GetKeyDown("q")) textField.text += "Q";
		else if(Input.GetKeyDown("r")) textField.text += "R";
		else if(Input.GetKeyDown("s")) textField.text += "S";
		else if(Input.GetKeyDown("t")) textField.text += "T";
		else if(Input.GetKeyDown("u")) textField.text += "U";
		else if(Input.GetKeyDown("v")) textField.text += "V";
		else if(Input.GetKeyDown("w")) textField.text += "W";
		else if(Input.GetKeyDown("x")) textField.text += "X";
		else if(Input.GetKeyDown("y")) textField.text += "Y";
		else if(Input.GetKeyDown("z")) textField.text += "Z";
		else if(Input.GetKeyDown(" ")) textField.text += " ";
		else if(Input.GetKeyDown("0")) textField.text += "0";
		else if(Input.GetKeyDown("1")) textField.text += "1";
		else if(Input.GetKeyDown("2")) textField.text += "2";
		else if(Input.GetKeyDown("3")) textField.text += "3";
		else if(Input.GetKeyDown("4")) textField.text += "4";
		else if(Input.GetKeyDown("5")) textField.text += "5";
		else if(Input.GetKeyDown("6")) textField.text += "6";
		else if(Input.GetKeyDown("7")) textField.text += "7";
		else if(Input.GetKeyDown("8")) textField.text += "8";
		else if(Input.GetKeyDown("9")) textField.text += "9";
	}
	
	// If player enters incorrect guess, clear it up
	IEnumerator typingCooldown(bool success) {
		if(success)
		{
			textField.color = Color.green;
			rightArmAnim.SetTrigger("Build");
		}
		else
		{
			textField.color = Color.red;
		}
		
		canType = false;
		yield return new WaitForSeconds(0.5f);
		if(success)
		{
			yield return new WaitForSeconds(2f);
		}
		canType = true;
		textField.text = string.Empty;
		textField.color = startTextColor;
	}
	
	// Turns on an item upon successful completion
	IEnumerator enableItem(int partNum){
		// The flag is rechecked after the delay, so an Escape reset within that half second leaves
		// the model hidden.
		yield return new WaitForSeconds(0.5f);
		if(partNum == 1 && TeddyComplete)TeddyModel.GetComponent<MeshRenderer> ().enabled = true;
		else if(partNum == 2 && SodaComplete)SodaModel.GetComponent<MeshRenderer> ().enabled = true;
		else if(partNum == 3 && BookComplete)BookModel.GetComponent<MeshRenderer> ().enabled = true;
		else if(partNum == 4 && UmbrellaComplete)UmbrellaModel.GetComponent<MeshRenderer> ().enabled = true;
	}
	
	// Game endin' animation
	IEnumerator winAnim(){
		rightArmAnim.SetBool("Win", true);
		leftArmAnim.SetBool("Win", true);
		// SodaStream must hold at least two ParticleSystems below it, because indices 0 and 1 are
		// played and stopped.
		ParticleSystem[] sodaList = SodaStream.GetComponentsInChildren<ParticleSystem> ();

		// Timeline: launch sound at 2 s, message and soda at 4 s, reset at 19.5 s.
		yield return new WaitForSeconds(2f);
		this.transform.SendMessage("playLaunch");

		yield return new WaitForSeconds(2f);
		MenuTextField.GetComponent<TextMesh>().text = "You will survive! (probably)";
		
		particleController.GetComponentInChildren<ParticleSystem>().Stop();
		sodaList[0].Play();
		sodaList[1].Play();
		
		yield return new WaitForSeconds(15.5f);
		sodaList[0].Stop();
		sodaList[1].Stop();
		resetToMenu();
	}
	
	// Gameover Event
	IEnumerator failEvent(){
		// Stops the fall audio and smoke, shows the red sphere for 5 s, then resets to the menu.
		InputTextField.GetComponent<AudioSource> ().Stop ();
		particleController.GetComponentInChildren<ParticleSystem> ().Stop ();
		gameState = 3;
		this.transform.SendMessage("playFail");
		SphereRed.GetComponent<Renderer> ().enabled = true;
		yield return new WaitForSeconds(5f);
		SphereRed.GetComponent<Renderer> ().enabled = false;
		resetToMenu();
	}
	
	/// <summary>
	/// Starts the fall audio at half volume and makes the fade sphere opaque black; Update's state
	/// 1 branch then fades it out.
	/// </summary>
	void dropFade(){
		InputTextField.GetComponent<AudioSource> ().Play ();
		InputTextField.GetComponent<AudioSource> ().volume = 0.5f;
		SphereText.GetComponent<Renderer> ().enabled = false;
		SphereFade.color = new Color (0, 0, 0, 1);
		alphaFadeValue = 1.0f;
	}
}
