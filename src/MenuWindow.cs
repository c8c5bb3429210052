using UnityEngine;
/// <summary>
/// A menu window of the car screen; the scripts switch it on and off through enabled.
/// </summary>
[System.Serializable]
public class MenuWindow : MonoBehaviour {
}
