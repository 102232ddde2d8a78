// The host's part, which Unity plays for the game: builds its two scenes in code as their scene files would
// hold them, runs the player loop on the engine stand-in, turns each typed command into the tap, button or touch
// a player would make, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a start scene and a main scene in code, loads the start scene, then runs a read-do-print
/// loop over standard input. Do checks each line's word count and numbers, turns the command into a
/// button click, a character touch or a finger swipe, steps the engine by game time and returns
/// Screen's text. BuildMainScene fills the static fields that the clicks table, the touches and
/// Screen read, so they stay null until that scene has been built. While the start scene runs,
/// Screen reads only the start menu, and Click finds only the play button.
/// </summary>
public static class Program {

	/// <summary>
	/// These references are set by BuildMainScene and stay null while only the start scene exists.
	/// </summary>
	public static GameController game;
	public static MenuManager menus;
	public static QuestionController questions;
	public static InfoMenu info;
	public static AudioController audio;
	public static SoundButton soundButton;
	public static Camera cam;
	static BuyProduct shop;
	static LoadMainScene loader;
	/// <summary>
	/// Set by BuildStartScene. Loading another scene clears Engine.objects, so Screen tells the
	/// scenes apart by whether this object is still in that list.
	/// </summary>
	static GameObject startMenu;

	/// <summary>
	/// Returned in place of the screen for an unknown command, an argument that is not a number, or
	/// a wrong argument count.
	/// </summary>
	const string Usage = "commands: play, quiz, highscore, testhighscore, impressum, help, shop, sound, reset, close, menu,"
		+ " answer 0-3, poll, switch, fifty, next, previous, homepage, facebook, twitter, tap N, drag DX DY [N], wait SECONDS, quit\n";

	/// <summary>
	/// What each button calls, by the button's name.
	/// </summary>
	static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action> {
		["play"] = () => loader.Load(),
		["quiz"] = () => game.StartGame(),
		["highscore"] = () => game.ShowHighScore(),
		["testhighscore"] = () => menus.TestHighScore(),
		["impressum"] = () => menus.ShowImpressum(),
		["help"] = () => menus.ShowHelp(),
		["shop"] = () => shop.OpenShop(),
		["sound"] = () => { audio.Mute(); soundButton.Toggle(); },
		["reset"] = () => game.ResetGameState(),
		["close"] = () => menus.ShowQuickMenu(menus.quickMenu),
		["menu"] = () => menus.ShowMenu(menus.mainMenu),
		["poll"] = () => questions.JokerPublic(),
		["switch"] = () => questions.JokerSwitchQuestion(),
		["fifty"] = () => questions.JokerFiftyFifty(),
		["next"] = () => info.NextInfo(),
		["previous"] = () => info.PreviousInfo(),
		["homepage"] = () => info.OpenHomepage(),
		["facebook"] = () => info.OpenFacebook(),
		["twitter"] = () => info.OpenTwitter(),
	};

	public static void Main()
	{
		// The start scene must be built before the first Screen, which reads the start menu
		// object.
		Start();
		Console.Write(Screen());
		// Reading stops at the end of input or at a line that is quit after trimming, so quit
		// never reaches Do and needs no entry in clicks.
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
		{
			Console.Write(Do(line));
		}
	}

	/// <summary>
	/// Both builders are registered by name, so that Application.LoadLevel can rebuild either
	/// scene, whether it is called here or from the game's code.
	/// </summary>
	public static void Start()
	{
		Engine.AddScene("startScene", BuildStartScene);
		Engine.AddScene("mainScene", BuildMainScene);
		Application.LoadLevel("startScene");
	}

	/// <summary>
	/// Does one command, then lets half a second of game time pass (wait: the given time), and returns the screen.
	/// </summary>
	public static string Do(string line)
	{
		// Repeated spaces give no empty words. An empty line gives an empty command, which matches
		// no button and gets the usage text.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault() ?? string.Empty;
		// n[k] holds the argument after k+1 words. Every argument must parse as an
		// invariant-culture number, so "answer x" or "tap 1,5" gets the usage text, since
		// NumberStyles.Float allows no group separator.
		var n = new float[words.Length];
		for (int i = 1; i < words.Length; i++)
		{
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) return Usage;
		}
		int count = words.Length - 1;
		int need = command == "drag" ? 2 : command == "answer" || command == "tap" || command == "wait" ? 1 : 0;
		// A command without arguments must be a button name. drag takes two or three numbers, and
		// the others take exactly need. For example, "drag 30 0" passes with count 2 and "drag 30
		// 0 1" with count 3, while "tap" fails as 0 < 1 and "menu 2" fails as 1 > 0.
		if ((need == 0 && !clicks.ContainsKey(command)) || count < need || count > (command == "drag" ? 3 : need)) return Usage;
		try {
			// answer N clicks the button named "answer " plus the float as text, so "answer 2"
			// finds "answer 2", but "answer 2.5" matches no button. A drag with a third number
			// holds that character down while the swipe runs.
			if (command == "wait") Engine.Step(n[0]);
			else if (command == "answer") Click("answer " + n[0], () => questions.OptionSelected((int)n[0]));
			else if (command == "tap") TouchCharacter(Character(n[0]), null);
			else if (command == "drag" && count == 3) TouchCharacter(Character(n[2]), () => Swipe(n[0], n[1]));
			else if (command == "drag") Swipe(n[0], n[1]);
			else Click(command, clicks[command]);
		} catch (Exception e) {
			// A failure, such as tap on an index past the last character (GetChild throws) or tap
			// in the start scene while game is null, goes to standard error, and the loop goes on.
			Debug.LogException(e);
			Console.WriteLine("(not possible now)");
		}
		// wait has already advanced its own time. Every other command is followed by half a
		// second, which is 25 frames at the stub's 0.02 seconds a frame, before the screen is
		// read.
		if (command != "wait") Engine.Step(0.5f);
		return Screen();
	}

	/// <summary>
	/// A button is pressed only where it shows and takes input.
	/// </summary>
	static void Click(string name, Action click)
	{
		// The match goes by name over every object in the running scene. Any one object that is
		// active up its parent chain and has an interactable Button lets the click through.
		if (Engine.objects.Any(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>()?.interactable == true)) click();
		else Console.WriteLine("(no " + name + " button on the screen)");
	}

	static CharacterManager Character(float n)
	{
		// The number is truncated, so tap 1.7 touches child 1 of the character container, in the
		// order that BuildMainScene made them.
		return game.characterContainer.transform.GetChild((int)n).GetComponent<CharacterManager>();
	}

	/// <summary>
	/// The character's event trigger: MouseDown, what happens in between, then MouseClick. An open menu covers the picture.
	/// </summary>
	static void TouchCharacter(CharacterManager character, Action between)
	{
		if (menus.isMenuOpen)
		{
			Console.WriteLine("(a menu covers the picture)");
			return;
		}
		// MouseDown and MouseClick bracket the swipe frames, like a press that stays down while
		// the finger moves.
		character.MouseDown();
		between?.Invoke();
		character.MouseClick();
	}

	/// <summary>
	/// A finger from the screen's centre, moved by dx, dy pixels over ten frames, then lifted.
	/// </summary>
	static void Swipe(float dx, float dy)
	{
		// With the stub camera's 1024 by 768 pixels, the finger starts at 512, 384.
		var from = new Vector2(cam.pixelWidth / 2f, cam.pixelHeight / 2f);
		Finger(TouchPhase.Began, from);
		// Step i puts the finger i tenths of the way along, so drag 100 0 moves it 10, 20 and so
		// on up to 100 pixels right, one frame each.
		for (int i = 1; i <= 10; i++) Finger(TouchPhase.Moved, from + new Vector2(dx, dy) * (i / 10f));
		Finger(TouchPhase.Ended, from + new Vector2(dx, dy));
		// Without this, the Ended touch would stay set and be seen again on every later frame.
		Input.touches = new Touch[0];
	}

	static void Finger(TouchPhase phase, Vector2 position)
	{
		Input.touches = new[] { new Touch { phase = phase, position = position } };
		// Step of one frame length rounds to exactly one frame, so the game sees each phase in one
		// Update.
		Engine.Step(Time.deltaTime);
	}

	public static string Screen()
	{
		var sb = new StringBuilder();
		if (Engine.objects.Contains(startMenu))
		{
			sb.AppendLine("== start menu ==");
			Dump(startMenu.transform, sb, "  ");
			return sb.ToString();
		}
		// Every open menu is listed in this fixed order, so menus that are open together all show.
		foreach (Menu menu in new[] { menus.mainMenu, menus.quickMenu, menus.gameMenu, game.infoMenu, menus.highScoreMenu, menus.impressumMenu, menus.helpMenu })
		{
			if (!menu.IsOpen) continue;
			sb.AppendLine("== " + menu.name + " ==");
			Dump(menu.transform, sb, "  ");
		}
		// The toast line depends only on its Animator's IsShown flag, not on whether the toast
		// menu counts as open.
		if (menus.toastmenu.GetComponent<Animator>().GetBool("IsShown")) sb.AppendLine("Toast: " + menus.toastmenu.GetComponentInChildren<Text>().text);
		Transform characters = game.characterContainer.transform;
		// Unlocked is read from each character's IsUnlocked flag. The list gives container
		// indexes, which are the numbers that tap and drag take.
		IEnumerable<int> unlocked = Enumerable.Range(0, characters.childCount).Where(i => characters.GetChild(i).GetComponent<Animator>().GetBool("IsUnlocked"));
		sb.AppendLine("Unlocked characters of " + characters.childCount + ": " + string.Join(", ", unlocked));
		// "on" or "off" comes from the global listener volume. The name after [sound] is the
		// sprite that the button shows, and it is blank while the button has none.
		sb.AppendLine("Camera at " + cam.transform.position + ", sound " + (AudioListener.volume > 0 ? "on" : "off")
			+ " [sound] " + soundButton.GetComponent<Image>().sprite?.name);
		return sb.ToString();
	}

	/// <summary>
	/// The shown objects under parent: buttons with their label, texts, pictures and scrollbars.
	/// </summary>
	static void Dump(Transform parent, StringBuilder sb, string indent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject g = parent.GetChild(i).gameObject;
			// An inactive object is skipped with its whole subtree. Its parents were already
			// passed on the way down, so activeSelf is enough here.
			if (!g.activeSelf) continue;
			Button button = g.GetComponent<Button>();
			Text text = g.GetComponent<Text>();
			Image image = g.GetComponent<Image>();
			// A button prints its name, "(off)" when not interactable, and its first text found in
			// its subtree as the label. A text prints when it is not empty and not a button's own
			// label. Otherwise a sprite or a scrollbar prints the object's name and the sprite
			// name.
			string line = button != null ? "[" + g.name + "]" + (button.interactable ? " " : " (off) ") + g.GetComponentInChildren<Text>()?.text
				: text != null && text.text != string.Empty && parent.GetComponent<Button>() == null ? g.name + ": " + text.text
				: image?.sprite != null || g.GetComponent<Scrollbar>() != null ? g.name + " " + image?.sprite?.name : null;
			// Rich-text tags are removed with a non-greedy match, so "a <b>x</b>" becomes "a x".
			if (line != null) sb.AppendLine(indent + Regex.Replace(line, "<.*?>", string.Empty).TrimEnd());
			// Children of a printed line get two more spaces, and children of an unprinted object
			// stay at its depth.
			Dump(g.transform, sb, line != null ? indent + "  " : indent);
		}
	}

	static GameObject Make(string name, GameObject parent)
	{
		var g = new GameObject(name);
		// The new object registers itself in Engine.objects, and a null parent leaves it at the
		// scene root.
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button MakeButton(string name, GameObject parent, string label = null)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<Image>();
		if (label != null) Label("label", g, label);
		return g.AddComponent<Button>();
	}

	/// <summary>
	/// A menu: Animator, CanvasGroup and Menu, with its content as first child.
	/// </summary>
	static Menu MakeMenu(string name, GameObject canvas)
	{
		GameObject g = Make(name, canvas);
		g.AddComponent<Animator>();
		g.AddComponent<CanvasGroup>();
		Make("content", g);
		return g.AddComponent<Menu>();
	}

	/// <summary>
	/// MakeMenu parents the content to the menu before anything else, so the content is child 0.
	/// </summary>
	static GameObject Content(Menu menu)
	{
		return menu.transform.GetChild(0).gameObject;
	}

	static void Buttons(GameObject parent, string names)
	{
		// Names are split on single spaces, and the buttons get no label, so Dump prints them by
		// name only.
		foreach (string name in names.Split(' ')) MakeButton(name, parent);
	}

	static void BuildStartScene()
	{
		startMenu = Make("start menu", null);
		startMenu.AddComponent<CanvasGroup>();
		startMenu.AddComponent<GameStart>().startMenu = startMenu;
		// The play button carries the scene loader that the play click calls.
		loader = MakeButton("play", startMenu).gameObject.AddComponent<LoadMainScene>();
	}

	static void BuildMainScene()
	{
		// Made first, so when the scene loads, its Awake runs before those of the behaviours
		// below, since Engine.Load wakes them in creation order.
		DataController data = Make("DataController", null).AddComponent<DataController>();

		GameObject camera = Make("Main Camera", null);
		// Camera.main finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		CameraScroll scroll = camera.AddComponent<CameraScroll>();
		scroll.Cam = cam;
		scroll.Background = Make("Background", null);
		// The sprite comes from Background.png in the Resources folder beside the program, and it
		// is null if that file is missing.
		scroll.Background.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Background");

		audio = Make("Audio", null).AddComponent<AudioController>();
		audio.mainListener = audio.gameObject.AddComponent<AudioListener>();
		audio.backgroundSound = audio.gameObject.AddComponent<AudioSource>();
		audio.backgroundQuizSound = audio.gameObject.AddComponent<AudioSource>();
		audio.successSound = audio.gameObject.AddComponent<AudioSource>();
		audio.failSound = audio.gameObject.AddComponent<AudioSource>();
		audio.characterSound = audio.gameObject.AddComponent<AudioSource>();

		game = Make("GameController", null).AddComponent<GameController>();
		game.dataController = data;
		game.audioController = audio;
		game.characterContainer = Make("Characters", null);
		// The four characters get ids 0 to 3, the same as their child indexes.
		for (int i = 0; i < 4; i++)
		{
			GameObject c = Make("character " + i, game.characterContainer);
			c.AddComponent<Animator>();
			CharacterManager manager = c.AddComponent<CharacterManager>();
			manager.characterId = i;
			manager.gameController = game;
		}
		// Removed from the scene, so the load's Awake pass skips the prefab's behaviours, and the
		// ParticleSystem's timer starts only in each copy made by Instantiate.
		game.unlockParticleSystem = Engine.Prefab(Make("UnlockParticles", null));
		game.unlockParticleSystem.AddComponent<ParticleSystem>().duration = 2;
		game.unlockParticleSystem.AddComponent<Renderer>();
		game.unlockParticleSystem.AddComponent<ParticleLayerCorrection>();

		GameObject canvas = Make("Canvas", null);
		game.menuManager = menus = canvas.AddComponent<MenuManager>();
		menus.camScroll = scroll;
		shop = canvas.AddComponent<BuyProduct>();
		menus.mainMenu = MakeMenu("main menu", canvas);
		Buttons(Content(menus.mainMenu), "quiz highscore impressum help shop reset close");
		menus.quickMenu = MakeMenu("quick menu", canvas);
		Buttons(Content(menus.quickMenu), "menu quiz");
		menus.highScoreMenu = MakeMenu("highscore menu", canvas);
		menus.highScoreText = Label("highscore", Content(menus.highScoreMenu));
		Buttons(Content(menus.highScoreMenu), "testhighscore close");
		menus.impressumMenu = MakeMenu("impressum menu", canvas);
		Label("text", Content(menus.impressumMenu), "Impressum");
		Buttons(Content(menus.impressumMenu), "close");
		menus.helpMenu = MakeMenu("help menu", canvas);
		Label("text", Content(menus.helpMenu), "Finde die versteckten Figuren im Bild und tippe sie an.");
		Buttons(Content(menus.helpMenu), "close");
		menus.toastmenu = MakeMenu("toast", canvas);
		Label("text", Content(menus.toastmenu));

		menus.gameMenu = MakeMenu("game menu", canvas);
		GameObject quiz = Content(menus.gameMenu);
		// The QuestionController sits on the game menu object itself, and its texts and buttons
		// sit under the content.
		game.questionController = questions = menus.gameMenu.gameObject.AddComponent<QuestionController>();
		questions.gameController = game;
		questions.dataController = data;
		questions.QuestionText = Label("question", quiz);
		questions.NumQuestions = Label("question number", quiz);
		questions.NumCharacter = Label("characters", quiz);
		questions.ScoreText = Label("score", quiz);
		GameObject countdown = Make("countdown", quiz);
		questions.countDown = countdown.AddComponent<CountDown>();
		questions.countDown.countdownAnim = countdown.AddComponent<Animator>();
		countdown.AddComponent<AudioSource>();
		questions.countDown.time = Label("seconds", countdown);
		questions.countDown.ScoreModifier = Label("score step", countdown);
		questions.countDown.duration = 10;
		questions.countDown.gameController = game;
		questions.buttons = new Button[8];
		for (int i = 0; i < 4; i++)
		{
			// The empty label lets Dump print a label line. The poll bar's share text under each
			// answer shows only when it is not empty.
			questions.buttons[i] = MakeButton("answer " + i, quiz, string.Empty);
			questions.buttons[i].gameObject.AddComponent<Animation>();
			GameObject bar = Make("poll bar", questions.buttons[i].gameObject);
			bar.AddComponent<Image>();
			bar.AddComponent<PubJoker>().progressText = Label("share", bar);
		}
		questions.buttons[5] = MakeButton("poll", quiz);
		questions.buttons[6] = MakeButton("switch", quiz);
		questions.buttons[7] = MakeButton("fifty", quiz);

		game.infoMenu = MakeMenu("info menu", canvas);
		GameObject page = Content(game.infoMenu);
		info = game.infoMenu.gameObject.AddComponent<InfoMenu>();
		info.gameController = game;
		info.InfoTitle = Label("title", page);
		info.InfoImage = Make("image", page).AddComponent<Image>();
		GameObject view = Make("scroll view", page);
		// The size is set while the view has no behaviours yet, so no
		// OnRectTransformDimensionsChange is sent for it.
		view.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
		info.scrollRect = view.AddComponent<ScrollRect>();
		info.InfoText = Label("text", view);
		info.scrollRect.verticalScrollbar = Make("scrollbar", view).AddComponent<Scrollbar>();
		// Placed on the text object, so a size change of the text, not of the view, reaches the
		// enabler.
		ScrollbarEnabler enabler = info.InfoText.gameObject.AddComponent<ScrollbarEnabler>();
		enabler.container = view.GetComponent<RectTransform>();
		enabler.content = info.InfoText.GetComponent<RectTransform>();
		enabler.scrollbar = info.scrollRect.verticalScrollbar;
		info.socialButtons = new[] { MakeButton("homepage", page), MakeButton("facebook", page), MakeButton("twitter", page) };
		Buttons(page, "previous next close");

		// Parented straight to the canvas and outside every menu, so it can be clicked whether or
		// not a menu is open, and Screen reports it on its own line.
		soundButton = MakeButton("sound", canvas).gameObject.AddComponent<SoundButton>();
		soundButton.gameController = game;
	}
}
