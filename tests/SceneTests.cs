/*
 * Drives both scenes through Player's text commands and checks the engine objects and the static
 * hand-off values afterwards. Each test's Player reloads scene 0 as it is built. Statics such as
 * Time.time, Application.platform and LoadLevelIndex carry over from one test to the next. Race
 * leads a test from the car screen into scene 1, and On reads which AI cars are active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tests of both scenes, in one class as they share the engine's one scene.
public class SceneTests
{
	/// <summary>
	/// Both clicks are in mouse coordinates. 1700,550 lies inside the right arrow's 1600..1760 by
	/// 500..660.
	/// </summary>
	const string LeftArrow = "click 200 550", RightArrow = "click 1700 550";
	/// <summary>
	/// The GUI buttons compare y from the top, so a click at y 100 hits at 980 of 1080.
	/// FirstTrack's 600,500 lies in the first track's 360..840 by 400..670.
	/// </summary>
	const string RaceButton = "click 1700 100", BackButton = "click 150 100", FirstTrack = "click 600 500";
	readonly Player player = new Player();
	selectCar screen => player.screen;
	static GameObject car => selectCar.currentObject;

	/// <summary>
	/// The comparison is per component within 0.01, since positions come from float arithmetic.
	/// </summary>
	static void AssertAt(Vector3 expected, Vector3 actual) =>
		Assert.Equal(new[] { expected.x, expected.y, expected.z }, new[] { actual.x, actual.y, actual.z }, (a, b) => System.Math.Abs(a - b) < 0.01f);

	/// <summary>
	/// The new Player reloads scene 0, so each call starts from the same scene, and the objects of
	/// the test's own player are removed.
	/// </summary>
	static string After(params string[] commands)
	{
		var other = new Player();
		foreach (var command in commands)
			other.Do(command);
		return other.State();
	}

	[Fact]
	public void PreviewSpawnsTheFirstCarGrownOnceAndTurnsIt()
	{
		player.Do("frames 1");
		Assert.Equal("Car0(Clone)", car.name);
		AssertAt(new Vector3(7, 0.52f, 3), car.transform.position);
		Assert.Equal(101, car.transform.localScale.x);
		Assert.All(screen.arryOfGameObj, o => Assert.False(o.active));
		Assert.True(screen.leftControl.gameObject.active && screen.rightControl.gameObject.active);
		AssertAt(new Vector3(7, 0.72f, 3), screen.objToDo.transform.position);
		var angle = Player.Angle(car.transform.rotation);
		player.Do("frames 50");
		Assert.Equal(101, car.transform.localScale.x);
		// 50 frames of 0.02 s make one second, and the expected turn is 20 degrees in it. A scale
		// still at 101 shows the car was grown only once.
		Assert.Equal(angle + 20, Player.Angle(car.transform.rotation), 3);
	}

	[Fact]
	public void ArrowsBrowseWrappingAndKeepTheTurn()
	{
		player.Do("frames 1");
		var angle = Player.Angle(car.transform.rotation);
		player.Do(RightArrow);
		Assert.Equal("Car9(Clone)", car.name);
		// One frame at 20 degrees a second adds 0.4 degrees, carried over to the new car.
		Assert.Equal(angle + 0.4, Player.Angle(car.transform.rotation), 3);
		player.Do("frames 3");
		Assert.True(car.transform.position.y >= 0.7f);
		player.Do(LeftArrow);
		Assert.Equal("Car0(Clone)", car.name);
		// Left counts up: from Car9 it wraps to Car0, and two more presses give Car2.
		player.Do(LeftArrow);
		player.Do(LeftArrow);
		Assert.Equal("Car2(Clone)", car.name);
		player.Do("frames 3");
		Assert.True(car.transform.position.y <= 0.3f);
	}

	[Theory]
	[InlineData(FirstTrack, 2)]
	[InlineData("click 1300 500", 1)]
	public void RaceButtonOffersTheTracksThatLoadSceneOne(string track, int levelIndex)
	{
		player.Do("frames 1");
		player.Do(LeftArrow);
		player.Do(RaceButton);
		Assert.True(screen.firstLevel.gameObject.active && screen.lastLevel.gameObject.active);
		Assert.False(screen.leftControl.gameObject.active || screen.rightControl.gameObject.active);
		// One left arrow from Car0 chose Car1.
		Assert.Equal(1, LoadLevelIndex.selectedCar);
		var angle = Player.Angle(car.transform.rotation);
		player.Do("frames 5");
		// Exact equality: the turn is expected to stop while the tracks are offered.
		Assert.Equal(angle, Player.Angle(car.transform.rotation));
		player.Do(track);
		// The load happens at the end of the click's own frame, so loadedLevel is already 1.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(levelIndex, LoadLevelIndex.levelIndex);
	}

	[Fact]
	public void BackButtonReturnsToTheFirstCarAndRestoresTheScene()
	{
		player.Do("frames 1");
		player.Do(LeftArrow);
		player.Do(RaceButton);
		player.Do(BackButton);
		Assert.False(screen.firstLevel.gameObject.active || screen.lastLevel.gameObject.active);
		Assert.True(screen.MenuObjectBack.enabled);
		Assert.False(screen.gameObject.GetComponent<Enabled>().menu.enabled);
		player.Do("frames 1");
		// This passes for a null car and for a destroyed one alike, through the bool conversion.
		Assert.False(car);
		Assert.All(screen.arryOfGameObj, o => Assert.True(o.active));
		AssertAt(new Vector3(0, -1, 0), screen.objToDo.transform.position);
		// Setting the flag again is what brings a car back on the next frame.
		screen.isControlsShown = true;
		player.Do("frames 1");
		Assert.Equal("Car0(Clone)", car.name);
	}

	[Fact]
	public void EscapeQuitsOnAndroidOnly()
	{
		player.Do("escape");
		Assert.False(Application.isQuitting);
		Application.platform = RuntimePlatform.Android;
		player.Do("escape");
		// The platform is restored because Application is static and later tests share it.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void GuiSizesFollowTheScreenHeight()
	{
		player.Do("frames 1");
		// The stub's fixed 1080-pixel height is what these expected sizes come from.
		Assert.Equal(new[] { 67, 45, 45, 24, 27 }, new[] { GUI.skin.label.fontSize, GUI.skin.button.fontSize,
			screen.MyguiStyle.fontSize, screen.MyguiStyle.padding.top, screen.MyguiStyle.padding.left });
	}

	[Fact]
	public void ClickThatHitsNothingChangesNothing()
	{
		// The point 1000,900 hits no control or button, so the click's frame should print the same
		// as a plain frame.
		Assert.Equal(After("frames 2"), After("frames 1", "click 1000 900"));
	}

	startCars Race()
	{
		player.Do("frames 1");
		player.Do(RaceButton);
		player.Do(FirstTrack);
		// The extra frame runs Start on the new trigger and AI cars.
		player.Do("frames 1");
		return player.race;
	}

	static bool[] On(startCars race) => race.gameObects.Select(c => c.active).ToArray();

	[Fact]
	public void RaceStartsWithTheAICarsOff()
	{
		Assert.Equal(new[] { false, false, false }, On(Race()));
	}

	[Fact]
	public void PlayerDrivingInStartsTheCarsOneEveryTenthOfASecond()
	{
		var race = Race();
		var moved = race.gameObects[1];
		// AICar2 is moved, turned and pushed before it starts. It is expected back at its built
		// (8, 0, 12), unturned and still.
		moved.transform.position = new Vector3(50, 1, 50);
		moved.transform.Rotate(new Vector3(0, 90, 0), Space.World);
		moved.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
		player.Do("enter Player");
		player.Do("frames 1");
		Assert.Equal(new[] { true, false, false }, On(race));
		player.Do("frames 8");
		Assert.Equal(new[] { true, true, false }, On(race));
		AssertAt(new Vector3(8, 0, 12), moved.transform.position);
		Assert.Equal(0, Player.Angle(moved.transform.rotation), 3);
		AssertAt(Vector3.zero, moved.GetComponent<Rigidbody>().velocity);
		moved.transform.position = Vector3.zero;
		player.Do("frames 5");
		Assert.Equal(new[] { true, true, true }, On(race));
		// Zeroing the position afterwards sticks, so a car is put back only when it is switched
		// on.
		AssertAt(Vector3.zero, moved.transform.position);
		Assert.False(race.areStarted);
		player.Do("frames 5");
		Assert.True(race.areStarted);
	}

	[Fact]
	public void AICarDrivingInStartsNothing()
	{
		var race = Race();
		// A collider named AICar1 rather than Player starts nothing, even after 20 frames.
		player.Do("enter AICar1");
		player.Do("frames 20");
		Assert.Equal(new[] { false, false, false }, On(race));
		Assert.False(race.areStarted);
	}

	[Fact]
	public void PlayerLeavingStopsTheCarsOneEveryTenthOfASecond()
	{
		var race = Race();
		player.Do("enter Player");
		player.Do("frames 40");
		player.Do("exit");
		// On exit the first car goes off at once and the rest follow one by one. areStarted clears
		// some frames after the last.
		Assert.Equal(new[] { false, true, true }, On(race));
		player.Do("frames 8");
		Assert.Equal(new[] { false, false, true }, On(race));
		player.Do("frames 5");
		Assert.Equal(new[] { false, false, false }, On(race));
		Assert.True(race.areStarted);
		player.Do("frames 5");
		Assert.False(race.areStarted);
	}
}
