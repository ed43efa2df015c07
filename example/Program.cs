// The host's part: starts the game with "Splash", then reads typed commands, one a line, runs
// the frames they take and prints what they did. It feeds input, reports physics events and
// prints; everything else is done by the game's scripts.
//   dotnet run --project example -- [--save DIR] [--seed N]     (or SAVE_DIR in the environment)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Drives the game from standard input, one command per line. Each command sets touches, keys or
/// tilt, sends collision messages where a physics engine would, and then runs frames.
/// </summary>
public static class Program
{
	/// <summary>
	/// Parsing and printing use the invariant culture, so numbers use a dot. Arguments are read in
	/// pairs and a trailing single argument is ignored; for example "--seed 7" gives seed 7. The
	/// save folder comes from SAVE_DIR, otherwise "save", and --save overrides both.
	/// </summary>
	public static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string save = Environment.GetEnvironmentVariable("SAVE_DIR") ?? "save";
		int seed = 1;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--save") save = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
		}
		Engine.PrefsFolder = save;
		Engine.SceneLoader = Scenes.Build;
		UnityEngine.Random.InitState(seed);
		Engine.LoadLevel("Splash");
		Console.WriteLine("started: scene Splash, progress saved in " + System.IO.Path.GetFullPath(save));

		string line;
		// Reading stops at the end of input or once Engine.QuitRequested is set. Blank lines and
		// lines starting with # are skipped. Each command is echoed with "> ", and an exception
		// from one command is printed as an error while the loop goes on.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		if (Engine.QuitRequested) Console.WriteLine("quit");
		return 0;
	}

	/// <summary>
	/// Physics reports loose scenery before each Engine.Frame. The loop stops early if a frame
	/// requests quit.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Physics();
			Engine.Frame();
		}
	}

	/// <summary>
	/// Each touch carries one frame's deltaTime. The finger defaults to 0 and the delta defaults to
	/// none.
	/// </summary>
	static Touch MakeTouch(TouchPhase phase, float x, float y, float dx = 0, float dy = 0, int finger = 0)
	{
		return new Touch { fingerId = finger, phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), deltaTime = Engine.FrameSeconds };
	}

	/// <summary>
	/// Takes two frames: one with the touch in Began, then one with it in Ended at the same point.
	/// </summary>
	static void Tap(float x, float y)
	{
		Input.SetTouches(MakeTouch(TouchPhase.Began, x, y));
		Frames(1);
		Input.SetTouches(MakeTouch(TouchPhase.Ended, x, y));
		Frames(1);
	}

	/// <summary>
	/// The line is split on spaces, and F parses argument i as a float. A missing argument throws,
	/// and Main prints the exception as an error. Commands that take free text (press, type, hit)
	/// cut it from the raw line after the command word, so that text may contain spaces.
	/// </summary>
	static void Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) { return float.Parse(a[i], CultureInfo.InvariantCulture); }
		switch (a[0])
		{
			case "frames":
				Frames(int.Parse(a[1]));
				Console.WriteLine("ran " + a[1] + " frames");
				break;
			case "touch":
				Tap(F(1), F(2));
				Console.WriteLine("tapped " + a[1] + " " + a[2]);
				break;
			case "drag":
				Drag(F(1), F(2), F(3), F(4));
				Console.WriteLine("dragged");
				break;
			case "pinch":
				Pinch(F(1), F(2));
				Console.WriteLine("pinched");
				break;
			case "press":
				// A trailing " #N" selects the Nth match, so "press OK #2" presses the second item
				// named "OK". Without it the first match is pressed.
				int hash = line.LastIndexOf(" #");
				Press(hash > 0 ? line.Substring(6, hash - 6) : line.Substring(6), hash > 0 ? int.Parse(line.Substring(hash + 2)) : 1);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
				Frames(1);
				Console.WriteLine("key " + a[1]);
				break;
			case "tilt":
				// The tilt stays in effect until the next tilt command, with z fixed at -1. No
				// frame runs here.
				Input.acceleration = new Vector3(F(1), F(2), -1);
				Console.WriteLine("tilt " + a[1] + " " + a[2]);
				break;
			case "type":
				GUI.Type(line.Substring(5));
				Frames(1);
				Console.WriteLine("typed " + line.Substring(5));
				break;
			case "drop":
				Drop(int.Parse(a[1]));
				break;
			case "hit":
				Hit(line.Substring(4));
				break;
			case "show":
				Show();
				break;
			case "pause":
				// One frame runs while the engine is paused.
				Engine.Pause(true);
				Frames(1);
				Engine.Pause(false);
				Console.WriteLine("paused and resumed");
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("unknown command " + a[0]);
				break;
		}
	}

	// a finger's drag runs at the real frame rate: scripts that measure the clock follow it
	static void Drag(float x1, float y1, float x2, float y2)
	{
		// The finger moves from (x1, y1) to (x2, y2) in six equal steps, each reporting its step
		// as the delta. For "drag 0 0 60 120" that is dx 10 and dy 20, through (10, 20) up to (60,
		// 120). One still Moved frame and an Ended frame follow, making nine real frames in all.
		const int steps = 6;
		Input.SetTouches(MakeTouch(TouchPhase.Began, x1, y1));
		RealFrame();
		for (int i = 1; i <= steps; i++)
		{
			float dx = (x2 - x1) / steps, dy = (y2 - y1) / steps;
			Input.SetTouches(MakeTouch(TouchPhase.Moved, x1 + dx * i, y1 + dy * i, dx, dy));
			RealFrame();
		}
		// the finger comes to rest before it lifts
		Input.SetTouches(MakeTouch(TouchPhase.Moved, x2, y2));
		RealFrame();
		Input.SetTouches(MakeTouch(TouchPhase.Ended, x2, y2));
		RealFrame();
	}

	/// <summary>
	/// Sleeps one frame's length in whole milliseconds before running the frame. A FrameSeconds of
	/// 1/30 gives 33 ms.
	/// </summary>
	static void RealFrame()
	{
		Thread.Sleep((int)(Engine.FrameSeconds * 1000));
		Frames(1);
	}

	/// <summary>
	/// Fingers 0 and 1 sit on the line y = 400, symmetric about x = 240. Their distance goes from
	/// `from` to `to` in six steps. For "pinch 100 200", step 3 gives a distance of 150, so d is 75
	/// and the fingers are at 165 and 315. The first step is Began and the rest are Moved; no Ended
	/// phase is sent, and one more frame follows.
	/// </summary>
	static void Pinch(float from, float to)
	{
		const int steps = 6;
		for (int i = 0; i <= steps; i++)
		{
			float d = (from + (to - from) * i / steps) * 0.5f;
			TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Input.SetTouches(MakeTouch(phase, 240 - d, 400, 0, 0, 0), MakeTouch(phase, 240 + d, 400, 0, 0, 1));
			Frames(1);
		}
		Frames(1);
	}

	// a tap on the named on-screen button: what the last OnGUI drew by that name (it lies over
	// the HUD textures), else a HUD texture
	static void Press(string name, int nth)
	{
		// Skip with nth below 1 skips nothing, so it acts like 1.
		List<GUI.Item> drawn = GUI.LastDrawn;
		// a text field is also named by the label drawn just before it
		GUI.Item item = drawn.Where((i, n) => (i.Kind == "button" || i.Kind == "field") && (i.Name == name || i.Kind == "field" && n > 0 && drawn[n - 1].Kind == "label" && drawn[n - 1].Name == name)).Skip(nth - 1).FirstOrDefault();
		if (item == null)
		{
			// The fallback taps the centre of the first live object that has exactly that name and
			// is active with an enabled GUITexture.
			foreach (GameObject go in Engine.Live())
			{
				GUITexture t = go.GetComponent<GUITexture>();
				if (go.name != name || t == null || !go.active || !t.enabled) continue;
				Rect r = t.GetScreenRect();
				Tap(r.x + r.width / 2, r.y + r.height / 2);
				Console.WriteLine("pressed " + name);
				return;
			}
			Console.WriteLine("no button " + name);
			return;
		}
		// GUI rects count y from the top and touches count it from the bottom, so y is flipped.
		// With a screen height of 800 and a rect at y 100 with height 60, the tap lands at 800 -
		// 130 = 670.
		Tap(item.Rect.x + item.Rect.width / 2, Screen.height - (item.Rect.y + item.Rect.height / 2));
		Console.WriteLine("pressed " + name);
	}

	/// <summary>
	/// Builds a Collision with a single contact at point and sends OnCollisionEnter to go only.
	/// DontRequireReceiver means nothing fails when no script handles it.
	/// </summary>
	static void Report(GameObject go, GameObject other, Vector3 point)
	{
		Collision c = new Collision { gameObject = other, rigidbody = other.GetComponent<Rigidbody>(), contacts = new ContactPoint[] { new ContactPoint { point = point } } };
		go.SendMessage("OnCollisionEnter", c, SendMessageOptions.DontRequireReceiver);
	}

	// the prize of generator ID lands on the ground
	static void Drop(int id)
	{
		// Takes the first live generator with that ID. It refuses when there is no such generator,
		// its prize is not active, or the prize is hidden behind the curtain.
		PrizeGenerator g = Engine.Live().Select(o => o.GetComponent<PrizeGenerator>()).FirstOrDefault(p => p != null && p.ID == id);
		if (g == null || !g.IsPrizeActive() || Hidden(g))
		{
			Console.WriteLine("no prize on shelf " + id);
			return;
		}
		GameObject prize = g.GetPrize().gameObject;
		Report(prize, GameObject.FindWithTag("Ground"), prize.transform.position);
		Frames(1);
		Console.WriteLine("dropped " + prize.name + " from shelf " + id);
	}

	// a prize behind the closed special curtain can't be reached
	static bool Hidden(PrizeGenerator g)
	{
		GameObject curtain = GameObject.Find("Curtain_Special");
		// A prize counts as hidden only while Curtain_Special exists and is closed, and only when
		// its generator lies beyond the curtain in z. The special shelves at z 13 are behind the
		// curtain at 12; the normal shelves at 10 are not.
		return curtain != null && !curtain.GetComponent<Curtain>().IsOpen() && g.transform.position.z > curtain.transform.position.z;
	}

	// the last bullet fired strikes NAME
	static void Hit(string name)
	{
		// Takes the live Bullet or Bullet_Laser object with the highest instance ID. The collision
		// is reported to both sides at the target's position, then one frame runs.
		GameObject bullet = Engine.Live().Where(o => o.GetComponent<Bullet>() != null || o.GetComponent<Bullet_Laser>() != null).OrderBy(o => o.GetInstanceID()).LastOrDefault();
		GameObject target = GameObject.Find(name);
		if (bullet == null || target == null)
		{
			Console.WriteLine(bullet == null ? "no bullet fired" : "nothing named " + name);
			return;
		}
		Report(bullet, target, target.transform.position);
		Report(target, bullet, target.transform.position);
		Frames(1);
		Console.WriteLine("hit " + name);
	}

	// scenery knocked loose falls onto the background, as a physics engine would report
	static void Physics()
	{
		GameObject background = GameObject.FindWithTag("Background");
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("RepairObject"))
		{
			Rigidbody body = go.GetComponent<Rigidbody>();
			// Each frame, every RepairObject that is non-kinematic and not broken is reported as
			// touching Background. Kinematic or broken pieces are skipped.
			if (body != null && !body.isKinematic && background != null && go.GetComponent<RepairObject>() != null && !go.GetComponent<RepairObject>().IsBroken()) Report(go, background, go.transform.position);
		}
	}

	/// <summary>
	/// Prints the active GUI texts and textures, the items the last OnGUI drew, and the sounds that
	/// are playing. It then prints the 3D view: aim, curtains, visible shelves, scenery,
	/// animations, prize locator, player state, lasers, targets and the held gun.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("-- screen: scene " + Engine.LoadedLevel + ", frame " + Time.frameCount);
		foreach (GameObject go in Engine.Live().Where(o => o.active))
		{
			GUIText text = go.GetComponent<GUIText>();
			if (text != null && text.enabled && text.text.Length > 0) Console.WriteLine("text " + go.name + ": " + text.text);
			GUITexture tex = go.GetComponent<GUITexture>();
			// A texture is marked "dim" below alpha 0.5. Objects whose names end in "Gauge" also
			// print their on-screen size, which Scenes.Gauge ties to the scale.
			if (tex != null && tex.enabled && tex.texture != null) Console.WriteLine("texture " + go.name + (tex.texture.name != go.name ? " (" + tex.texture.name + ")" : "") + (tex.color.a < 0.5f ? " dim" : "") + (go.name.EndsWith("Gauge") ? string.Format(" {0:0}x{1:0}", tex.GetScreenRect().width, tex.GetScreenRect().height) : ""));
		}
		foreach (GUI.Item item in GUI.LastDrawn) Console.WriteLine("gui " + item.Kind + " " + item.Name + " " + item.Rect);
		foreach (AudioSource s in Engine.Live().Where(o => o.active).Select(o => o.GetComponent<AudioSource>()))
		{
			if (s != null && s.isPlaying) Console.WriteLine((s.tag == "BGM" ? "bgm " : "se ") + s.name);
		}
		// the 3D view; the aim is the tilt's turn and the sway together
		GameObject spine = GameObject.Find("Spine");
		if (spine != null)
		{
			Vector3 aim = spine.transform.rotation.eulerAngles;
			// The pitch is printed with the x angle's sign flipped.
			Console.WriteLine(string.Format("view aim yaw {0:0.0} pitch {1:0.0}, hand {2:0.00}, eye {3:0.00}", aim.y, -aim.x, GameObject.Find("Hand").transform.localPosition.z, GameObject.Find("Eye").transform.localPosition.z));
		}
		foreach (GameObject go in Engine.Live().Where(o => o.active))
		{
			Curtain curtain = go.GetComponent<Curtain>();
			if (curtain != null) Console.WriteLine("view " + go.name + (curtain.IsOpen() ? " open" : " closed"));
			PrizeGenerator g = go.GetComponent<PrizeGenerator>();
			if (g != null && g.IsPrizeActive() && !Hidden(g)) Console.WriteLine("view shelf " + g.ID + ": " + g.GetPrize().name);
			RepairObject r = go.GetComponent<RepairObject>();
			// The checks run in order: a disabled renderer reads "taken away" before broken, then
			// loose, then standing.
			if (r != null) Console.WriteLine("view " + go.name + (!go.renderer.enabled ? " taken away" : r.IsBroken() ? " broken" : !go.rigidbody.isKinematic ? " loose" : " standing"));
			Animation anim = go.GetComponent<Animation>();
			if (anim != null && (go.name == "Bear" || go.name == "Boss"))
			{
				foreach (AnimationState s in anim) if (anim.IsPlaying(s.name)) Console.WriteLine("view " + go.name + " " + s.name);
			}
			if (go.name == "Locator" && go.transform.childCount > 0) Console.WriteLine(string.Format("view prize {0} turned {1:0.0}, zoom {2:0.00}", go.transform.GetChild(0).name, go.transform.localRotation.eulerAngles.y, go.transform.localPosition.z));
			if (go.GetComponent<Player>() != null) Console.WriteLine("view player " + go.GetComponent<Player>().GetState());
			if (go.GetComponent<Bullet_Laser>() != null) Console.WriteLine("view laser " + go.name);
			if (go.GetComponent<ShootTarget>() != null) Console.WriteLine("view target " + go.name);
			// A gun is listed only while it hangs directly under HandAnimation.
			if (go.GetComponent<Gun>() != null && go.transform.parent != null && go.transform.parent.name == "HandAnimation") Console.WriteLine("view gun " + go.name);
		}
	}
}
