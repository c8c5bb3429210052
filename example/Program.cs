// The start: plays the Unity player's part. It builds the scenes as their scene files would set the
// Inspector fields, reads commands from standard input, runs frames and prints the state after each.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the car screen and the race by hand, then runs them from text commands. Main reads lines
/// from standard input until the input ends or Application.Quit is called, passes each line to Do,
/// and prints State after it. Do turns a command into one frame's mouse or key input, or into a
/// trigger collider. Frame runs the engine's frame, delivers the trigger message, and builds the
/// race once a level load has switched to level 1. The collider in inside is shared by Do and
/// Frame, from enter until exit.
/// </summary>
public static class Scenes
{
	// Scene 0, the car preview screen.
	public static selectCar CarScreen()
	{
		// This must run first. The GameObject constructor adds each object to the engine's one
		// scene list, and Load(0) empties that list of anything an earlier Player left.
		PlayerLoop.Load(0);
		var screen = new GameObject("Car screen").AddComponent<selectCar>();
		screen.MenuObject = new GameObject("Menu").AddComponent<MenuWindow>();
		// The screen's own object carries Enabled, which points at the same MenuWindow as
		// MenuObject.
		screen.gameObject.AddComponent<Enabled>().menu = screen.MenuObject;
		screen.MenuObjectBack = new GameObject("Menu back").AddComponent<MenuWindow>();
		screen.MenuObjectBack.enabled = false;
		// There are ten templates, Car0 to Car9. The tests' wrap from Car0 to Car9 depends on this
		// count.
		screen.spawnObjects = Enumerable.Range(0, 10).Select(i => new GameObject("Car" + i)).ToArray();
		screen.objToDo = new GameObject("Stand");
		screen.objToDo.transform.position = new Vector3(0, -1, 0);
		screen.arryOfGameObj = new[] { new GameObject("Title"), new GameObject("Garage") };
		// Insets are pixels from the bottom left, as Input.mousePosition is. For example, "click
		// 200 550" falls inside 160..320 by 500..660.
		screen.leftControl = Control("Left arrow", new Rect(160, 500, 160, 160));
		screen.rightControl = Control("Right arrow", new Rect(1600, 500, 160, 160));
		screen.firstLevel = Control("First track", new Rect(360, 400, 480, 270));
		screen.lastLevel = Control("Last track", new Rect(1080, 400, 480, 270));
		screen.raceGuiTexture = new Texture();
		screen.backGuiTexture = new Texture();
		screen.MyguiStyle = new GUIStyle();
		screen.isControlsShown = true;
		return screen;
	}

	/// <summary>
	/// The object starts inactive, so HitTest misses it until a script shows it.
	/// </summary>
	static GUITexture Control(string name, Rect pixels)
	{
		var control = new GameObject(name).AddComponent<GUITexture>();
		control.pixelInset = pixels;
		control.gameObject.active = false;
		return control;
	}

	// Scene 1, the start trigger holding back three AI cars.
	public static startCars Race()
	{
		var trigger = new GameObject("Start trigger").AddComponent<startCars>();
		trigger.gameObects = Enumerable.Range(1, 3).Select(i =>
		{
			var car = new GameObject("AICar" + i);
			// Car i stands at (4i, 0, 10+i), so AICar2 is at (8, 0, 12).
			car.transform.position = new Vector3(4 * i, 0, 10 + i);
			car.AddComponent<Rigidbody>();
			car.AddComponent<AICar_Script>();
			return car;
		}).ToArray();
		return trigger;
	}
}

public class Player
{
	/// <summary>
	/// The initializer reloads scene 0, so each new Player starts from a fresh car screen.
	/// </summary>
	public readonly selectCar screen = Scenes.CarScreen();
	public startCars race;
	/// <summary>
	/// This is set by enter, and Frame sends OnTriggerStay for it every frame. After a level load
	/// it converts to false, because Load destroys it.
	/// </summary>
	Collider inside;

	public static void Main(string[] args)
	{
		if (args.Contains("android"))
			Application.platform = RuntimePlatform.Android;
		var player = new Player();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			player.Do(line);
			Console.WriteLine(player.State());
		}
	}

	public void Do(string line)
	{
		// An empty line gives no words, so it falls through to the help text. A missing or
		// non-numeric argument throws.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "frames":
				for (var i = int.Parse(words[1]); i > 0; i--)
					Frame();
				break;
			case "click":
				// PlayerLoop.Frame clears the released buttons and held keys at its end, so a
				// click lasts exactly one frame. The mouse position stays as set.
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.releasedButtons.Add(0);
				Frame();
				break;
			case "escape":
				Input.heldKeys.Add(KeyCode.Escape);
				Frame();
				break;
			case "enter":
				// Nothing is sent yet. The next Frame delivers the first OnTriggerStay.
				inside = new GameObject(words[1]).AddComponent<Collider>();
				break;
			case "exit":
				if (inside && race)
					race.gameObject.SendMessage("OnTriggerExit", inside);
				inside = null;
				break;
			default:
				Console.WriteLine("commands: frames N, click X Y, escape, enter NAME, exit");
				break;
		}
	}

	// One frame, then the physics' part: OnTriggerStay while a collider is inside.
	void Frame()
	{
		// The trigger message comes after the frame's Update, coroutines and OnGUI. A coroutine it
		// returns takes its first step at once.
		PlayerLoop.Frame();
		if (inside && race)
			race.gameObject.SendMessage("OnTriggerStay", inside);
		// The test with !race also rebuilds the race if a later load destroyed it.
		if (Application.loadedLevel == 1 && !race)
			race = Scenes.Race();
	}

	public string State()
	{
		if (race)
			return $"scene 1, levelIndex {LoadLevelIndex.levelIndex}, selectedCar {LoadLevelIndex.selectedCar}: "
				+ string.Join(", ", race.gameObects.Select(c => $"{c.name} {(c.active ? "on" : "off")} at {Show(c.transform.position)}"))
				+ $"; areStarted {race.areStarted}";
		var car = selectCar.currentObject;
		// Only controls whose objects are active are listed.
		var shown = new[] { screen.leftControl, screen.rightControl, screen.firstLevel, screen.lastLevel }.Where(c => c.gameObject.active);
		return (car ? $"{car.name} at {Show(car.transform.position)}, scale {Show(car.transform.localScale)}, turned {Angle(car.transform.rotation):0.0}" : "no car")
			+ $"; shown: {string.Join(", ", shown.Select(c => c.name))}; MenuObjectBack {(screen.MenuObjectBack.enabled ? "on" : "off")}"
			+ $"; objToDo at {Show(screen.objToDo.transform.position)}";
	}

	/// <summary>
	/// The invariant culture keeps '.' as the decimal point whatever the locale.
	/// </summary>
	static string Show(Vector3 v) => FormattableString.Invariant($"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})");

	// The turn about the vertical axis, 0 to 360 degrees.
	public static double Angle(Quaternion q) => (2 * Math.Atan2(q.y, q.w) * 180 / Math.PI + 360) % 360;
}
