/// <summary>
/// What the car screen hands to scene 1: the chosen track and the chosen car.
/// </summary>
public class LoadLevelIndex {
	public static int levelIndex;
	public static int selectedCar;
}
