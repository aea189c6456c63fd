// The host's part, done by Unity in the game: builds the level or the main menu from the game's own
// scripts, then runs one frame of 0.1 s for each line of standard input (README.md lists the words).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Each frame advances Time by this many seconds. "wait S" runs Math.Round(S / frame) frames,
	/// so "wait 0.5" runs 5 frames and "wait 1.1" runs 11.
	/// </summary>
	const float frame = 0.1f;
	/// <summary>
	/// Only Begin sets this. When true, Run also turns a press, a release or a held drag of the
	/// pointer into one Touch for that frame.
	/// </summary>
	static bool android;

	public static int Main(string[] args)
	{
		// "android" is matched anywhere after the first argument. For "level", the second argument
		// goes through int.Parse, so "level 3" builds level 3.
		if (args.Length > 0 && args[0] == "menu") BuildMenu(args.Contains("android"));
		else if (args.Length > 1 && args[0] == "level") BuildLevel(int.Parse(args[1]), args.Contains("android"));
		else
		{
			Console.WriteLine("usage: level N [android] | menu [android]");
			return 2;
		}
		// Each line runs at least one frame, and the loop leaves as soon as Run reports a loaded
		// level or a quit.
		for (string line; (line = Console.ReadLine()) != null;)
			if (!Run(line))
			{
				Console.WriteLine("Example ends: " + (Application.quit ? "the game quits" : "level " + Application.loadedLevelName + " loaded"));
				return 0;
			}
		Console.WriteLine("Example ends: end of input");
		return 0;
	}

	static void Begin(bool onAndroid)
	{
		// Reset sets the platform back to OSXEditor, so the Android choice must be made after it.
		Engine.Reset();
		android = onAndroid;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.OSXEditor;
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		// The GameObject constructor adds the object to Engine.scene, so everything made here is
		// in the scene at once.
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A prefab: an inactive object, outside the scene in Unity.
	static GameObject Prefab(string name, bool detachChildren)
	{
		var prefab = Make(name);
		prefab.AddComponent<TimedObjectDestructor>().detachChildren = detachChildren;
		// While inactive, the prefab gets no Awake, Start or Update and can't be found by name or
		// tag; Instantiate makes its copy active.
		prefab.SetActive(false);
		return prefab;
	}

	static GameObject Bar(string name)
	{
		var bar = Make(name);
		// The Text sits on a child named with "Text" appended, which the tests read as TimeBarText
		// and LifeBarText.
		Make(name + "Text", bar).AddComponent<Text>();
		return bar;
	}

	// The level: "Level" is set as the level selection screen would.
	public static void BuildLevel(int level, bool onAndroid = false)
	{
		Begin(onAndroid);
		PlayerPrefs.SetInt("Level", level);

		var heli = Make("Helicopter", null, 20, 10, 0, "Player");
		var heliScript = heli.AddComponent<BBHelicopterScript>();
		heli.AddComponent<Rigidbody>();
		heli.AddComponent<AudioSource>();
		var bombs = heli.AddComponent<BBBombLauncher>();
		bombs.bomb = Prefab("Bomb", false);
		bombs.bombSound = new AudioClip { name = "BombSound" };
		// The world position is the helicopter's (20, 10, 0) plus (0, -2, 0), which is (20, 8, 0),
		// the place the bomb test expects.
		bombs.bombLaunchPoint = Make("BombLaunchPoint", heli, 0, -2, 0);
		bombs.isLaucherActive = true;
		var missiles = heli.AddComponent<BBHeliMissileLauncer>();
		missiles.missile = Prefab("Missile", true);
		Make("MissileFlame", missiles.missile, 0, 0, -1);
		missiles.missileSound = new AudioClip { name = "MissileSound" };
		missiles.missileLaunchPoint_1 = Make("MissileLaunchPoint1", heli, -1, -1, 1);
		missiles.missileLaunchPoint_2 = Make("MissileLaunchPoint2", heli, 1, -1, 1);
		missiles.missileLaunchPoint_3 = Make("MissileLaunchPoint3", heli, 0, -1, 2);
		missiles.isLaucherActive = true;
		foreach (var (wheel, z) in new[] { ("FrontWheel", 1f), ("RearWheel", -1f) })
		{
			var w = Make(wheel, heli, 0, -1.5f, z);
			w.AddComponent<WheelCollider>();
			w.AddComponent<WheelBrake>();
		}

		var mainCamera = Make("Main Camera");
		mainCamera.AddComponent<Camera>();
		var follow = mainCamera.AddComponent<SmoothFollowOld>();

		// The scroller rests (local y 1) under screen point (74, 240) of the HUD camera.
		var hud = Make("HUD Camera", null, 0, -100, 0);
		// With the 800x480 screen and the camera at (0, -100, 0), this gives x = (74/800 - 0.5) *
		// 10 * 800/480 ≈ -6.79, y = -100 and z = 10. The holder sits one unit lower, so the
		// scroller's world point is exactly rest.
		var rest = hud.AddComponent<Camera>().ScreenToWorldPoint(new Vector3(74, 240, 10));
		var scroller = Make("Scroller", Make("ScrollerHolder", null, rest.x, rest.y - 1, rest.z), 0, 1, 0, "Scroller");
		scroller.AddComponent<BoxCollider>();
		scroller.AddComponent<ScrollerDragScript>().cameraObject = hud;

		var controls = Make("Controls");
		var drag = controls.AddComponent<DragHandler>();
		drag.sl = controls.AddComponent<Slider>();
		controls.AddComponent<AudioSource>();
		drag.MuzzleFlash = controls.AddComponent<ParticleSystem>();
		drag.heliScript = heliScript;
		drag.missile = missiles.missile;
		drag.cam1 = follow;
		drag.missileSound = missiles.missileSound;

		var timeAndLife = Make("Level").AddComponent<LevelTimeAndLife>();
		timeAndLife.timebar = Bar("TimeBar");
		timeAndLife.lifebar = Bar("LifeBar");

		var person = Make("Person", null, 0, 0, 0, "people");
		person.AddComponent<Animation>().Play("Walk");
		person.AddComponent<BoxCollider>();
		person.AddComponent<PeopleScript>();
		Make("ClimbHurdle2", null, 0, 0, 4, "climbHurdle2").AddComponent<BoxCollider>();
		Make("ClimbHurdle1", null, 0, 6, 3.5f, "climbHurdle1").AddComponent<BoxCollider>();
	}

	public static void BuildMenu(bool onAndroid = false)
	{
		Begin(onAndroid);
		var menu = Make("Menu").AddComponent<MainMenuScript>();
		menu.exitDialog = Make("ExitDialog");
		// While hidden, the dialog can't be found by GameObject.Find until a script activates it.
		menu.exitDialog.SetActive(false);
		menu.playbutton = Make("Play");
		menu.moreAppsbutton = Make("MoreApps");
		menu.RemoveAdButton = Make("RemoveAds").AddComponent<Button>();
	}

	// Does a line's words, then its frame (or the frames of a wait). False once the game has loaded a
	// level or quit.
	public static bool Run(string line)
	{
		// An empty line gives no words but still runs one frame.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		bool moved = false;
		for (int i = 0; i < words.Length; i++)
			switch (words[i])
			{
				case "mouse":
					Input.mousePosition = new Vector3(Number(words[++i]), Number(words[++i]), 0);
					moved = true;
					break;
				case "down":
					// Held stays true across lines until "up"; Input.EndFrame clears only the
					// press and the release.
					Input.mouseDown = Input.mouseHeld = true;
					break;
				case "up":
					Input.mouseUp = true;
					Input.mouseHeld = false;
					break;
				case "send":
					// "send M V" ends the line, so later words are ignored. V becomes a bool, a
					// float or a string; for example, "send SetHeliRotation 0.3" passes 0.3f.
					object value = words.Length > i + 2 ? Value(words[i + 2]) : null;
					// The array is a snapshot, so a handler that creates objects, which adds them
					// to Engine.scene, does not disturb this loop.
					foreach (var go in Engine.Active().ToArray()) go.SendMessage(words[i + 1], value);
					i = words.Length;
					break;
				case "set":
					// "set Type field value" writes a public field on every component with that
					// type name, inactive ones included, e.g. "set Slider value -0.5". If nothing
					// matches, nothing is written.
					foreach (var c in Engine.scene.SelectMany(g => g.components).Where(c => c.GetType().Name == words[i + 1]))
					{
						var field = c.GetType().GetField(words[i + 2]);
						field.SetValue(c, Convert.ChangeType(words[i + 3], field.FieldType, CultureInfo.InvariantCulture));
					}
					i = words.Length;
					break;
				case "wait":
					frames = (int)Math.Round(Number(words[++i]) / frame);
					break;
				case "show":
					Show();
					break;
				default:
					// Any other word is a key that GetKeyDown sees during this line's first frame
					// only, e.g. "escape" or "space".
					Input.keys.Add(words[i]);
					break;
			}
		// On a phone the pointer is one finger.
		if (android && (Input.mouseDown || Input.mouseUp || moved && Input.mouseHeld))
			Input.touches.Add(new Touch
			{
				position = new Vector2(Input.mousePosition.x, Input.mousePosition.y),
				phase = Input.mouseDown ? TouchPhase.Began : Input.mouseUp ? TouchPhase.Ended : TouchPhase.Moved
			});
		// Input set above lasts only for the first frame, since each frame ends with
		// Input.EndFrame.
		for (int f = 0; f < frames && !Ended(); f++) Engine.Frame(frame);
		return !Ended();
	}

	static bool Ended() => Application.loadedLevelName != null || Application.quit;

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>
	/// Bool is tried first, so "true" and "false" become bools, "0.3" becomes a float, and anything
	/// else stays a string.
	/// </summary>
	static object Value(string word) => bool.TryParse(word, out var b) ? b
		: float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : word;

	static void Show()
	{
		// Prints each active object's world position and the public fields declared on each
		// component's own type, e.g. "Helicopter [Player] (20, 10, 0) ...".
		foreach (var go in Engine.Active())
			Console.WriteLine($"{go.name} [{go.tag}] {go.transform.position} " + string.Join(" ", go.components.SelectMany(c => c.GetType()
				.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(f => f.Name + "=" + Describe(f.GetValue(c))))));
	}

	/// <summary>
	/// References print as names, so a field holding a component shows its GameObject's name.
	/// </summary>
	static string Describe(object value) => value is Component c ? c.gameObject.name
		: value is UnityEngine.Object o ? o.name : Convert.ToString(value, CultureInfo.InvariantCulture);
}
