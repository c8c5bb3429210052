using UnityEngine;
/// <summary>
/// Sits on the same GameObject as selectCar and holds the menu window that its back button closes.
/// </summary>
[System.Serializable]
public class Enabled : MonoBehaviour {
	public MenuWindow menu;
}
