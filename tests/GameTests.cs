using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays a fresh scene of the start through the stand-in's frames, as a player would.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, and BuildScene calls Engine.Reset, so no objects
	/// or coroutines carry over from an earlier test.
	/// </summary>
	InputControl game = Program.BuildScene ();
	Vector3 start;
	TextMesh text, menu;
	AudioSource music, effects;
	ParticleSystem smoke;
	Rigidbody body;
	Animator rightArm, leftArm;

	public GameTests() {
		start = game.PlayerCharacter.transform.position;
		text = game.InputTextField.GetComponent<TextMesh> ();
		menu = game.MenuTextField.GetComponent<TextMesh> ();
		music = game.InputTextField.GetComponent<AudioSource> ();
		effects = game.gameObject.GetComponent<SoundMananger> ().soundEffectPlayer.GetComponent<AudioSource> ();
		smoke = game.particleController.GetComponentInChildren<ParticleSystem> ();
		body = game.PlayerCharacter.GetComponent<Rigidbody> ();
		rightArm = game.RightArm.GetComponentInChildren<Animator> ();
		leftArm = game.LeftArm.GetComponentInChildren<Animator> ();
		// A frame with no keys lets each script run Start and a first Update, so every test begins
		// from the menu that AssertMenu checks.
		Engine.Frame ();
	}

	void Wait(float seconds) {
		// Rounds seconds to whole frames: Wait(0.5f) runs 25 frames and Wait(1.98f) runs 99.
		for (int frame = 0; frame < Math.Round (seconds / Engine.FrameTime); frame++) Engine.Frame ();
	}

	void Type(string word) {
		// A letter's KeyCode is its lower-case character code, as in Main. A space gives 32, which
		// is KeyCode.Space.
		foreach (char key in word.ToLower ()) Engine.Frame ((KeyCode)key);
	}

	void Submit(string word, KeyCode key = KeyCode.Return) {
		Type (word);
		Engine.Frame (key);
	}

	static bool Shown(GameObject model) { return model.GetComponent<Renderer> ().enabled; }

	void AssertMenu() {
		Assert.Equal ("Find space to start", menu.text);
		Assert.All (new GameObject[] { game.TeddyModel, game.SodaModel, game.BookModel, game.UmbrellaModel, game.SphereRed }, model => Assert.False (Shown (model)));
		Assert.True (Shown (game.SphereText));
		Assert.Equal ("", text.text);
		Assert.False (music.isPlaying);
		// Vector3 has no equality operator here, so this uses the struct's field-by-field Equals:
		// the player must be back at exactly its start height.
		Assert.Equal (start, game.PlayerCharacter.transform.position);
		Assert.False (body.useGravity);
		Assert.Equal (new Vector3 (0f, 0f, 0f), body.velocity);
		Assert.Equal (0, game.gameState);
	}

	[Fact]
	public void StartShowsTheMenu() {
		AssertMenu ();
	}

	[Fact]
	public void SpaceStartsTheFall() {
		Engine.Frame (KeyCode.Space);
		Assert.Equal ("", menu.text);
		Assert.Equal (1, game.gameState);
		Assert.True (body.useGravity);
		Assert.True (smoke.isPlaying);
		Assert.True (music.isPlaying);
		Assert.Equal (0.5f, music.volume);
		Assert.False (Shown (game.SphereText));
		Assert.Equal (new Color (0f, 0f, 0f, 1f), game.SphereFade.color);
	}

	[Fact]
	public void FallingIsCappedShakesAndFades() {
		// Before the fall starts, the smoke controller already sits 60 units below the player, and
		// it keeps that offset on every frame below.
		Assert.Equal (game.PlayerCharacter.transform.position.y - 60f, game.particleController.transform.position.y);
		Engine.Frame (KeyCode.Space);
		for (int frame = 1; frame <= 200; frame++) {
			float alpha = game.alphaFadeValue;
			Engine.Frame ();
			Assert.True (body.velocity.y >= -game.maxFallSpeed);
			Vector3 shake = game.oculusCam.transform.localPosition;
			Assert.NotEqual (new Vector3 (0f, 0f, 0f), shake);
			// The camera shakes on every frame, by at most 0.01; the extra 0.0000001 allows for
			// float rounding.
			Assert.True (Math.Sqrt (shake.x * shake.x + shake.y * shake.y + shake.z * shake.z) <= 0.0100001);
			if (alpha > 0f) {
				// While the fade lasts, alpha drops by 0.01 a frame and music volume is 1 -
				// alpha/2. Alpha 1 gives volume 0.5, as SpaceStartsTheFall expects, and alpha 0.5
				// gives 0.75.
				Assert.Equal (alpha - 0.01f, game.SphereFade.color.a, 5);
				Assert.Equal (1f - alpha / 2f, music.volume, 5);
			}
			Assert.Equal (game.PlayerCharacter.transform.position.y - 60f, game.particleController.transform.position.y);
		}
		// After 200 frames (4 s), the speed sits exactly at the cap, and the fade from alpha 1 has
		// had enough 0.01 steps to end.
		Assert.Equal (-game.maxFallSpeed, body.velocity.y);
		Assert.True (game.SphereFade.color.a <= 0f);
	}

	[Fact]
	public void KeysTypeUpperCaseOneAFrame() {
		Engine.Frame (KeyCode.Space);
		Type ("a1 z");
		// Two keys arrive in one frame, but the expected text gains only the B.
		Engine.Frame ((KeyCode)'b', (KeyCode)'c');
		Assert.Equal ("A1 ZB", text.text);
	}

	[Fact]
	public void ARightWordCompletesItsItem() {
		// Read before any key, so the colour the text returns to can be compared.
		Color white = text.color;
		Engine.Frame (KeyCode.Space);
		Submit ("TEDDY");
		Assert.True (game.TeddyComplete);
		Assert.Equal (Color.green, text.color);
		Assert.True (rightArm.GetBool ("Build"));
		Assert.True (effects.isPlaying);
		Assert.Equal ("TeddySelect", effects.clip.name);
		Assert.False (Shown (game.TeddyModel));
		Wait (0.5f);
		Assert.True (Shown (game.TeddyModel));
		Wait (1.98f);
		Assert.Equal ("TEDDY", text.text);
		Assert.Equal (Color.green, text.color);
		// The text stays green through 25 + 99 = 124 frames after Return, then clears on the 125th
		// frame, 2.5 s after the submit.
		Engine.Frame ();
		Assert.Equal ("", text.text);
		Assert.Equal (white, text.color);
	}

	[Fact]
	public void AWrongWordIsAMiss() {
		Engine.Frame (KeyCode.Space);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		Submit ("CAT");
		Console.SetOut (console);
		Assert.Contains ("You missed", log.ToString ());
		Assert.Equal (Color.red, text.color);
		Assert.Equal ("WrongSelect", effects.clip.name);
		Assert.Equal ("CAT", text.text);
		Wait (0.5f);
		Assert.Equal ("", text.text);
	}

	[Fact]
	public void FourItemsInAnyOrderWin() {
		Engine.Frame (KeyCode.Space);
		// BEAR is an alternate word for the teddy. Each 2.5 s wait lets the cooldown end before
		// the next word.
		foreach (string word in new string[] { "UMBRELLA", "BEAR", "BOOK" }) {
			Submit (word);
			Wait (2.5f);
		}
		Assert.Equal (1, game.gameState);
		Submit ("SODA");
		Assert.Equal (2, game.gameState);
		Assert.True (rightArm.GetBool ("Win"));
		Assert.True (leftArm.GetBool ("Win"));
		Wait (1f);
		// One second after the win, the player is no longer falling.
		Assert.InRange (body.velocity.y, 0f, 5f);
		Assert.Equal ("SodaSelect", effects.clip.name);
		Wait (1f);
		Assert.Equal ("LaunchSelect", effects.clip.name);
		Wait (2f);
		ParticleSystem[] sodas = game.SodaStream.GetComponentsInChildren<ParticleSystem> ();
		Assert.Equal ("You will survive! (probably)", menu.text);
		Assert.False (smoke.isPlaying);
		Assert.All (sodas, soda => Assert.True (soda.isPlaying));
		// Counted from the SODA submit, the sodas stop and the menu returns after 1 + 1 + 2 + 15.5
		// = 19.5 s.
		Wait (15.5f);
		Assert.All (sodas, soda => Assert.False (soda.isPlaying));
		AssertMenu ();
	}

	[Fact]
	public void FallingBelowFiveFails() {
		Engine.Frame (KeyCode.Space);
		// The 5000-frame cap (100 s) ends the loop if the state never leaves 1.
		for (int frame = 0; game.gameState == 1 && frame < 5000; frame++) Engine.Frame ();
		Assert.Equal (3, game.gameState);
		Assert.InRange (game.PlayerCharacter.transform.position.y, 4f, 5f);
		Assert.False (music.isPlaying);
		Assert.False (smoke.isPlaying);
		Assert.Equal ("FailSelect", effects.clip.name);
		Assert.True (Shown (game.SphereRed));
		// The red sphere stays for 249 frames after the failure, and the menu comes back on the
		// 250th frame, 5 s later.
		Wait (4.98f);
		Assert.True (Shown (game.SphereRed));
		Engine.Frame ();
		AssertMenu ();
	}

	[Fact]
	public void EscapeReturnsToTheMenu() {
		Engine.Frame (KeyCode.Space);
		Submit ("BOOK");
		Wait (1f);
		// Escape is pressed one second into the book's cooldown, while the round is still running.
		Engine.Frame (KeyCode.Escape);
		AssertMenu ();
	}

	[Fact]
	public void SubmitRules() {
		Engine.Frame (KeyCode.Space);
		// Backspace submits as Return does.
		Submit ("SODA", KeyCode.Backspace);
		Assert.True (game.SodaComplete);
		// Letters typed during the cooldown are dropped.
		Type ("X");
		Assert.Equal ("SODA", text.text);
		// Waiting out the cooldown means the repeated SODA is judged as a word, not dropped.
		Wait (2.5f);
		// A word already used is a miss.
		Submit ("SODA");
		Assert.Equal (Color.red, text.color);
		Assert.Equal ("WrongSelect", effects.clip.name);
	}
}
