using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds each scene's objects with the scripts' fields wired, and turns the
/// commands typed on standard input, one a line, into mouse input and frames.
/// </summary>
public static class Program {

	static readonly string[] garments = { "Cueca", "Bermuda", "Camisa", "Meias", "Tenis" };

	static void Main(){
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line);
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
				Console.WriteLine("unknown command: " + line);
			}
		}
	}

	public static void Start(){
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.scenes["SplashScreen"] = SplashScene;
		Engine.scenes["StartScreen"] = StartScene;
		Engine.scenes["Stage1"] = Stage1Scene;
		Engine.Load("SplashScreen");
	}

	public static void Run(string line){
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Transform target;
		switch (words.FirstOrDefault()) {
			case null:
				break;
			case "wait":
				Wait(float.Parse(words[1]));
				break;
			case "screen":
				Screen.width = int.Parse(words[1]);
				Screen.height = int.Parse(words[2]);
				Engine.Frame();
				break;
			case "where":
				if ((target = Active(words[1])) != null) {
					Console.WriteLine(target.name + " at " + target.position.x.ToString("0.##") + " " + target.position.y.ToString("0.##"));
				}
				break;
			case "click":
				if ((target = Active(words[1])) != null) {
					Point(target.position);
					Input.button = true;
					Engine.Frame();
					Input.button = false;
					Engine.Frame();
				}
				break;
			case "drag":
				if ((target = Active(words[1])) != null && Active(words[2]) is Transform onto) {
					Vector3 from = target.position, to = onto.position;
					Point(from);
					Input.button = true;
					for (int i = 0; i <= 10; i++) {
						Point(Vector3.Lerp(from, to, i / 10f));
						Engine.Frame();
					}
					// Held there till the garment has caught up, then released and left to settle.
					Wait(0.8f);
					Input.button = false;
					Wait(1);
				}
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static void Wait(float seconds){
		for (int i = 0; i < Math.Round(seconds * 60); i++) {
			Engine.Frame();
		}
	}

	static void Point(Vector3 world) => Input.mousePosition = Camera.main.WorldToScreenPoint(world);

	/// <summary>
	/// The active object named name, or else whose name starts with it.
	/// </summary>
	static Transform Active(string name){
		var found = Engine.objects.Where(o => o.activeInHierarchy && o.name.StartsWith(name)).OrderBy(o => o.name != name).FirstOrDefault();
		if (found == null) {
			Console.WriteLine("no active object: " + name);
		}
		return found?.transform;
	}

	static void SplashScene(){
		MainCamera();
		Obj("logos", null, 0, 0, false);
		Obj("loadScreen", null, 0, 0, false);
		Wire(Obj("SplashScreen").gameObject.AddComponent<SplashScreen>());
	}

	static void StartScene(){
		MainCamera();
		Button("startButton", null, 0, 1.5f, true);
		Button("creditsButton", null, 0, 0, true);
		Button("backButton", null, 0, -1.5f, false);
		Obj("creditsScreen", null, 0, 0, false);
		Obj("loadScreen", null, 0, 0, false);
		Wire(Obj("StartScreen").gameObject.AddComponent<StartScreen>());
	}

	/// <summary>
	/// The quiz buttons, the screens' buttons, the targets and the garments each keep a spot of
	/// their own, so no two clickable objects overlap.
	/// </summary>
	static void Stage1Scene(){
		var camera = MainCamera();
		var gameManager = camera.gameObject.AddComponent<GameManager>();
		var game1 = Obj("game1");
		gameManager.seasons = new[] { "Neve", "Calor", "Chuva" }.Select(season => Obj(season, game1, 0, 0, false)).ToArray();
		foreach (var season in gameManager.seasons) {
			Obj("feedBack", Button("correct", season, -2.75f, 1.5f, true), 0, 0, false);
			Button("error", season, 2.5f, 1.5f, true);
		}
		gameManager.snowWear = Items("snowWear", gameManager.seasons[0], 2);
		gameManager.sunWear = Items("sunWear", gameManager.seasons[1], 2);
		gameManager.rainWear = Items("rainWear", gameManager.seasons[2], 2);
		Button("continueButton", Obj("congratsScreen", null, 0, 0, false), -2.75f, -1.5f, true);

		var game2 = Obj("game2", null, 0, 0, false);
		gameManager.boyWear = Character("menino", "nico1", "nico2", "boyWear", true, game2);
		gameManager.girlWear = Character("menina", "girl1", "girl2", "girlWear", false, game2);
		var selectScreen = Obj("selectScreen", null, 0, 0, false);
		Button("boyButton", selectScreen, -2.75f, 3, true);
		Button("girlButton", selectScreen, 2.5f, 3, true);

		var endScreen = Obj("endScreen", null, 0, 0, false);
		Obj("boyEnd", endScreen, 0, 0, false);
		Obj("girlEnd", endScreen, 0, 0, false);
		foreach (var score in new[] { "correctTxt", "errorTxt", "correctTxt2", "errorTxt2" }) {
			Obj(score, endScreen).gameObject.AddComponent<TextMesh>().gameObject.AddComponent<Renderer>();
		}
		Button("playAgainButton", endScreen, -2.75f, -3, true);
		Button("trophyButton", null, 2.5f, -3, false);
		Button("backButton", null, 2.5f, -1.5f, false);
		Obj("trophyScreen", null, 0, 0, false);
		var exitScreen = Obj("exitScreen", null, 0, 0, false);
		Button("resumeButton", exitScreen, -2.75f, 0, true);
		Button("closeButton", exitScreen, 2.5f, 0, true);
		Obj("loadScreen", null, 0, 0, false).gameObject.AddComponent<SpriteRenderer>();
		var hud = camera.gameObject.AddComponent<HudPosition>();
		hud.mCamera = camera.GetComponent<Camera>();
		hud.rightHud = Button("exitButton", null, 0, 0, true);
		Wire(gameManager);
	}

	/// <summary>
	/// A character with its two pictures, its set's targets, reset button and drop, and its five
	/// garments in a column on the left, each with its target in a column in the middle.
	/// </summary>
	static Transform[] Character(string name, string picture1, string picture2, string wear, bool boyWear, Transform game2){
		var character = Obj(name, game2, 0, 0, false);
		Obj(picture1, character);
		Obj(picture2, character, 0, 0, false);
		var errorTarget = Capsule("errorTarget", character, 4.5f, 0, true);
		Obj("result", errorTarget, 0, 0, false);
		Capsule("btReset", character, 4.5f, -3, false);
		Obj("drop", character);
		for (int i = 0; i < garments.Length; i++) {
			float y = 3 - 1.5f * i;
			var target = Capsule(garments[i] + "Target", character, 0, y, true);
			Obj("result", target, 0, 0, false);
			var garment = Capsule(garments[i], character, -5.5f, y, true);
			garment.gameObject.tag = "DragDrop";
			garment.gameObject.AddComponent<TouchScript.Gestures.PanGesture>();
			Obj("DragIcon", garment).gameObject.AddComponent<SpriteRenderer>();
			var dragDrop = garment.gameObject.AddComponent<DragDropFunctionality>();
			dragDrop.wear = garments[i];
			dragDrop.boyWear = boyWear;
			dragDrop.canError = dragDrop.resetAllDragDrop = dragDrop.showBtReset = true;
			dragDrop.dragOrigin = Obj("dragOrigin", character, -5.5f, y);
			dragDrop.correctTargets = new[] { target };
			dragDrop.errorTargets = new[] { errorTarget };
			Wire(dragDrop, character);
		}
		return Items(wear, character, 3);
	}

	/// <summary>
	/// The main camera (orthographic, size 5, centred on x 0) and the music and sound managers.
	/// </summary>
	static Transform MainCamera(){
		var camera = Obj("Main Camera");
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();
		Obj("musicManager").gameObject.AddComponent<AudioSource>();
		Obj("sfxManager").gameObject.AddComponent<AudioSource>();
		return camera;
	}

	/// <summary>
	/// An object with a blank look: art is a placeholder.
	/// </summary>
	static Transform Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true){
		var obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, 0);
		obj.SetActive(active);
		return obj.transform;
	}

	static Transform[] Items(string name, Transform parent, int count) =>
		Enumerable.Range(0, count).Select(i => Obj(name, parent, i, -4, false)).ToArray();

	static Transform Button(string name, Transform parent, float x, float y, bool active){
		var button = Obj(name, parent, x, y, active);
		button.gameObject.layer = LayerMask.NameToLayer("Buttons");
		button.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
		return button;
	}

	static Transform Capsule(string name, Transform parent, float x, float y, bool active){
		var capsule = Obj(name, parent, x, y, active);
		capsule.gameObject.AddComponent<CapsuleCollider>().radius = 0.44f;
		return capsule;
	}

	/// <summary>
	/// Fills each field still empty, as a scene file would: an object field with the object of
	/// that name under root, a TextMesh with that object's TextMesh, a clip with a clip of that name.
	/// </summary>
	static void Wire(MonoBehaviour script, Transform root = null){
		foreach (var field in script.GetType().GetFields().Where(f => f.GetValue(script) == null)) {
			var found = Engine.objects.FirstOrDefault(o => o.name == field.Name && Under(o.transform, root))?.transform;
			if (field.FieldType == typeof(Transform)) {
				field.SetValue(script, found);
			}
			else if (field.FieldType == typeof(TextMesh)) {
				field.SetValue(script, found?.GetComponent<TextMesh>());
			}
			else if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(script, new AudioClip(field.Name));
			}
		}
	}

	static bool Under(Transform transform, Transform root) =>
		root == null || transform.parent != null && (transform.parent == root || Under(transform.parent, root));
}
