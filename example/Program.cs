// The start: builds in code the scene that Unity would load, then runs its frames in real time
// with the keys typed in the terminal.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program {

	// A single GameObject carries both scripts, as SendMessage reaches only its own GameObject.
	public static InputControl BuildScene() {
		Engine.Reset ();
		GameObject game = new GameObject ("Game");
		InputControl input = game.AddComponent<InputControl> ();
		SoundMananger sound = game.AddComponent<SoundMananger> ();

		TextMesh text = Add<TextMesh> ("InputText");
		text.color = new Color (1f, 1f, 1f, 1f);
		text.gameObject.AddComponent<AudioSource> ().clip = new AudioClip { name = "Music" };
		input.InputTextField = text.gameObject;
		input.MenuTextField = Add<TextMesh> ("MenuText").gameObject;
		// High enough for about a minute of falling at maxFallSpeed.
		input.PlayerCharacter = Add<Rigidbody> ("Player").gameObject;
		input.PlayerCharacter.transform.position = new Vector3 (0f, 1205f, 0f);
		input.particleController = new GameObject ("SmokeController");
		Add<ParticleSystem> ("Smoke", input.particleController);
		input.oculusCam = new GameObject ("Camera");
		input.RightArm = new GameObject ("RightArm");
		Add<Animator> ("RightHand", input.RightArm);
		input.LeftArm = new GameObject ("LeftArm");
		Add<Animator> ("LeftHand", input.LeftArm);
		input.TeddyModel = Add<MeshRenderer> ("TeddyModel").gameObject;
		input.SodaModel = Add<MeshRenderer> ("SodaModel").gameObject;
		input.BookModel = Add<MeshRenderer> ("BookModel").gameObject;
		input.UmbrellaModel = Add<MeshRenderer> ("UmbrellaModel").gameObject;
		input.SodaStream = new GameObject ("SodaStream");
		Add<ParticleSystem> ("SodaStreamLeft", input.SodaStream);
		Add<ParticleSystem> ("SodaStreamRight", input.SodaStream);
		input.SphereText = Add<Renderer> ("SphereText").gameObject;
		input.SphereRed = Add<Renderer> ("SphereRed").gameObject;
		input.SphereFade = new Material ();
		input.TeddyAlt = new string[] { "TEDDY", "BEAR" };
		input.SodaAlt = new string[] { "SODA", "COLA" };
		input.BookAlt = new string[] { "BOOK", "NOVEL" };
		input.UmbrellaAlt = new string[] { "UMBRELLA", "PARASOL" };

		sound.soundEffectPlayer = Add<AudioSource> ("SoundEffects").gameObject;
		// Blank placeholder clips, named as their fields.
		foreach (FieldInfo field in typeof(SoundMananger).GetFields ()) {
			if (field.FieldType == typeof(AudioClip)) field.SetValue (sound, new AudioClip { name = field.Name });
		}
		return input;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
		GameObject child = new GameObject (name);
		if (parent != null) child.transform.SetParent (parent.transform);
		return child.AddComponent<T> ();
	}

	static void Main() {
		InputControl game = BuildScene ();
		Rigidbody player = game.PlayerCharacter.GetComponent<Rigidbody> ();
		AudioSource music = game.InputTextField.GetComponent<AudioSource> ();
		int state = -1;
		for (int frame = 1; ; frame++) {
			// One typed key is pressed a frame, the rest wait. A key's character is its code, but for
			// Backspace, which the terminal sends as DEL.
			if (Console.KeyAvailable) {
				ConsoleKeyInfo key = Console.ReadKey (true);
				Engine.Frame (key.Key == ConsoleKey.Backspace ? KeyCode.Backspace : (KeyCode)char.ToLower (key.KeyChar));
			}
			else Engine.Frame ();
			if (game.gameState != state) Console.WriteLine ("Game state " + (state = game.gameState));
			if (state == 1 && frame % 50 == 0) {
				Console.WriteLine ($"Height {player.transform.position.y:F1}, fall speed {-player.velocity.y:F1}, fade alpha {game.alphaFadeValue:F2}, music volume {music.volume:F2}");
			}
			Thread.Sleep ((int)(Engine.FrameTime * 1000));
		}
	}
}
