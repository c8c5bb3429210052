using UnityEngine;
[System.Serializable]
public class AICar_Script : MonoBehaviour {
	/// <summary>
	/// Stops the car: its Rigidbody's velocity and angular velocity go to zero.
	/// </summary>
	public virtual void Reset () {
		Rigidbody body = gameObject.GetComponent<Rigidbody>();
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}
}
