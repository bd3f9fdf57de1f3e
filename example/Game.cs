// The host's part: builds the game's three scenes in code, as the Unity scenes hold them (objects,
// components, names and wired fields), and runs the engine stand-in on commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	// Each level's stop point lies ahead of the start that GameManager gives the train.
	static readonly Vector3[] points =
	{
		new Vector3(-35.9f, 2.4f, -150.9f), new Vector3(111f, 2.2f, -118.8f), new Vector3(-144.22f, 2.2f, -4.95f),
		new Vector3(207.94f, 2.2f, -32.8f), new Vector3(-232.3f, 2.2f, 265.1f), new Vector3(-87.7f, 2.2f, 296.71f),
		new Vector3(-71.7f, 2.2f, 296.74f), new Vector3(-247.3f, 2.2f, 264.96f), new Vector3(-87.7f, 2.2f, 296.71f),
		new Vector3(-71.7f, 2.2f, 296.74f)
	};
	/// <summary>
	/// Show prints these keys in this order, each read as an int and only once it has been set.
	/// </summary>
	static readonly string[] prefs = { "sound", "HighScore", "CurrentLevel", "Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8", "Level9", "Level10" };

	public static void Main()
	{
		Start();
		string line;
		// Input stops at end of stream, where ReadLine gives null, or at quit, where Run returns
		// false, so the loop body stays empty.
		while ((line = Console.ReadLine()) != null && Run(line))
		{
		}
	}

	public static void Start()
	{
		// Engine.Load looks scenes up by these keys, so Application.LoadLevel calls from the
		// game's scripts must use the same names; an unregistered name throws from the dictionary.
		Engine.Scenes["MainMenuScene"] = MainMenuScene;
		Engine.Scenes["LevelSelectionScene"] = LevelSelectionScene;
		Engine.Scenes["Level"] = Level;
		Engine.Load("MainMenuScene");
	}

	/// <summary>
	/// Runs one command and says whether to go on.
	/// </summary>
	public static bool Run(string line)
	{
		// Splitting into at most two parts keeps everything after the first space as the argument,
		// so a name with spaces stays whole; a blank line leaves an empty command, which falls to
		// the help text.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		float value;
		switch (words[0])
		{
		case "click":
			// Only an active object that carries a Button counts, and FirstOrDefault(b => b) drops
			// objects whose GetComponent gives null through Object's bool conversion. Names
			// repeat, as Retry under both GamePause and GameOver, or the card panel Level2 around
			// its button, so the hidden or button-less one is passed over; among several matches
			// the earliest created wins.
			Button button = Engine.Objects.Where(o => o.name == arg && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b);
			if (button)
			{
				button.onClick();
				// One frame follows each click so that Update sees its effects and any scene load
				// the handler asked for takes place.
				Engine.Frame();
			}
			else
				Console.WriteLine("No active button " + arg);
			break;
		case "slide":
			// Only the Level scene has a Slider, the Throttle; elsewhere, or when the argument is
			// not a number, nothing happens and nothing is printed.
			Slider slider = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Slider>()).FirstOrDefault(s => s);
			if (slider && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				slider.value = value;
				// Setting value on this Slider does not raise onValueChanged, so the host calls it
				// after the assignment.
				slider.onValueChanged();
				Engine.Frame();
			}
			break;
		case "back":
			// The press turns into GetKeyDown in the first frame and GetKeyUp in the second, so
			// scripts checking either one see a single Escape.
			Input.Press(KeyCode.Escape);
			Engine.Frame();
			Engine.Frame();
			break;
		case "wait":
			float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			// Sixty frames per second, rounded: wait 0.1 runs 6 frames and wait 31 runs 1860,
			// while an unparsable or negative argument runs none. Frames still run while timeScale
			// is 0, but deltaTime is then 0, so coroutines and physics stand still.
			for (int i = 0; i < Math.Round(value * 60); i++)
				Engine.Frame();
			break;
		case "show":
			Show();
			break;
		case "gizmos":
			Engine.DrawGizmos();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Commands: click NAME, slide VALUE, back, wait SECONDS, show, gizmos, quit");
			break;
		}
		return true;
	}

	static void Show()
	{
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
		Console.WriteLine("Active: " + string.Join(", ", active.Select(o => o.GetComponent<Text>() ? o.name + " \"" + o.GetComponent<Text>().text + "\"" : o.name)));
		foreach (GameObject o in active.Where(o => o.GetComponent<Rigidbody>()))
			Console.WriteLine(o.name + " at " + o.transform.position + ", speed " + o.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1", CultureInfo.InvariantCulture));
		Console.WriteLine("PlayerPrefs: " + string.Join(" ", prefs.Where(PlayerPrefs.HasKey).Select(k => k + "=" + PlayerPrefs.GetInt(k))));
	}

	static GameObject Make(string name, GameObject parent, params Type[] types)
	{
		var o = new GameObject(name, types);
		if (parent)
			o.transform.parent = parent.transform;
		return o;
	}

	static GameObject Panel(string name, GameObject parent, bool active)
	{
		// A panel is a RectTransform-only container; hiding it hides all its children through
		// activeInHierarchy, and behaviours under a hidden panel get Awake and Start only once it
		// is shown.
		GameObject panel = Make(name, parent, typeof(RectTransform));
		panel.SetActive(active);
		return panel;
	}

	// A button calls its handler with itself, as the scene's OnClick entries do.
	static GameObject Button(string name, GameObject parent, Action<Button> handler, bool active = true)
	{
		Button button = Make(name, parent, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
		// The lambda captures this button, so the handler gets the one that was clicked and can
		// tell apart buttons that share it.
		button.onClick = () => handler(button);
		button.gameObject.SetActive(active);
		return button.gameObject;
	}

	static GameObject Dialog(string name, GameObject parent, Action<Button> handler)
	{
		// Both answers call the same handler, and both dialogs use the names Yes and No, so a
		// click reaches the one in the dialog that is shown, or the one in rateus if both are.
		GameObject dialog = Panel(name, parent, false);
		Button("Yes", dialog, handler);
		Button("No", dialog, handler);
		return dialog;
	}

	static void MainMenuScene()
	{
		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(AudioSource));
		GameObject canvas = Make("Canvas", null, typeof(RectTransform));
		// AddComponent runs neither Awake nor Start; Engine.Load runs them after this method
		// returns, so fields wired after AddComponent are set before the script first uses them.
		MainMenuScript menu = canvas.AddComponent<MainMenuScript>();
		menu.Maincamera = camera.GetComponent<Camera>();
		foreach (string name in new[] { "PlayButton", "RateButton", "LogoButton" })
			Button(name, canvas, menu.PerformAction);
		menu.soundonbutton = Button("Soundon", canvas, menu.PerformAction);
		menu.soundoffbutton = Button("Soundoff", canvas, menu.PerformAction, false);
		menu.rateus = Dialog("rateus", canvas, menu.PerformAction);
		menu.ExitScreen = Dialog("ExitScreen", canvas, menu.PerformAction);
		Make("StartAppBackPlugin", null, typeof(StartAppBackPlugin));
	}

	static void LevelSelectionScene()
	{
		GameObject canvas = Make("Canvas", null, typeof(RectTransform), typeof(AudioSource));
		LevelSelectionScript selection = canvas.AddComponent<LevelSelectionScript>();
		selection.Level = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Each card is a hidden panel holding a button of the same name; every button here,
			// Back, next and previous included, goes to StartLevel with the clicked button.
			selection.Level[i] = Panel("Level" + (i + 1), canvas, false);
			Button("Level" + (i + 1), selection.Level[i], selection.StartLevel);
		}
		selection.Locked = Panel("Locked", canvas, false);
		selection.LoadingScreen = Panel("LoadingScreen", canvas, false);
		foreach (string name in new[] { "Back", "next", "previous" })
			Button(name, canvas, selection.StartLevel);
	}

	static void Level()
	{
		GameObject canvas = Panel("Canvas", null, true);
		GameManager manager = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
		TrainMoving controls = Make("TrainControls", null, typeof(TrainMoving)).GetComponent<TrainMoving>();
		// No Rigidbody is listed, yet one is read below: AddComponent adds it through a
		// RequireComponent attribute carried by one of these types.
		GameObject train = Make("Train", null, typeof(SplineTester), typeof(MoveTrain), typeof(AudioSource));
		Make("Body", train);
		Panel("Headlight", train, false);
		train.GetComponent<Rigidbody>().mass = 10;
		SplineTester spline = train.GetComponent<SplineTester>();
		spline.initSpeed = 2;
		spline.accelScale = 1;
		spline.accelDirection = train.transform;
		spline.gravityForce = -9.81f;
		spline.predictionStep = 5;
		spline.predictionLength = 100;
		MoveTrain move = train.GetComponent<MoveTrain>();
		move.Player = controls.Player = manager.Player = train;
		move.playercontroller = controls.gameObject;
		move.speedUI = controls.speedUI = Make("Speed", canvas, typeof(RectTransform), typeof(Text));
		manager.TimerObject = Make("Timer", canvas, typeof(RectTransform), typeof(Text), typeof(TimerScript)).GetComponent<Text>();
		Slider throttle = Make("Throttle", canvas, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
		throttle.onValueChanged = () => controls.Throttle(throttle);
		controls.throttle = throttle;
		foreach (string name in new[] { "BreakOn", "Pause", "Light", "Horn", "Camera" })
			Button(name, canvas, controls.GamePlayButtons);
		controls.Breakoff = Button("BreakOff", canvas, controls.GamePlayButtons, false);
		controls.reverseoption = Button("ReverseOn", canvas, controls.GamePlayButtons, false);
		controls.reverseee = Button("ReverseOff", canvas, controls.GamePlayButtons, false);
		controls.GamePause = Panel("GamePause", canvas, false);
		// GamePause's Retry and Home share their names with GameOver's below, and only the panel
		// that is shown makes its buttons clickable.
		foreach (string name in new[] { "Resume", "Retry", "Home" })
			Button(name, controls.GamePause, controls.GamePlayButtons);
		controls.Instructions = Panel("Instructions", canvas, false);
		Button("Play", controls.Instructions, controls.GamePlayButtons);
		controls.LoadingScreen = Panel("LoadingScreen", canvas, true);
		manager.GameOver = Panel("GameOver", canvas, false);
		manager.MissionComplete = Panel("MissionComplete", canvas, false);
		foreach (string name in new[] { "Retry", "Home" })
			Button(name, manager.GameOver, controls.GamePlayButtons);
		foreach (string name in new[] { "Next", "Home" })
			Button(name, manager.MissionComplete, controls.GamePlayButtons);
		controls.canvas = manager.canvas = canvas;
		controls.LookatPoint = new[] { Make("CabView", null), Panel("SideView", null, false), Panel("TopView", null, false) };
		manager.Points = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			manager.Points[i] = Make("Point" + (i + 1), null);
			manager.Points[i].transform.position = points[i];
		}
		manager.Marker = Make("Marker", null);
		manager.Marker2 = Make("Marker2", null);
		manager.MainCamera = Make("Main Camera", null, typeof(Camera), typeof(Skybox)).GetComponent<Camera>();
		manager.GameLight = Make("Directional Light", null, typeof(Light)).GetComponent<Light>();
		manager.skyBoxMaterial = Enumerable.Range(1, 10).Select(i => new Material { name = "Skybox" + i }).ToArray();
		controls.HornSound = manager.Horn = new AudioClip { name = "Horn" };
		manager.LevelComplete = new AudioClip { name = "LevelComplete" };
		manager.LevelFail = new AudioClip { name = "LevelFail" };
		manager.TrainSound = new AudioClip { name = "TrainSound" };
	}
}
