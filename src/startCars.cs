/*
 * Places, shows and resets a group of AI cars one by one when a non-AI collider is inside the
 * trigger, and hides them again when it leaves. Start records each car's starting pose so every
 * restart puts it back there. isStarting blocks overlapping starts, and an exit clears it to cut a
 * start run short.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class startCars : MonoBehaviour {
	
	public GameObject[] gameObects;
	public bool areStarted;
	private Vector3[] positionOfObjects;
	private Quaternion[] rotationOfObjects;
	private bool isStarting;

	public virtual void Start () {
		positionOfObjects=new Vector3[gameObects.Length];	
		rotationOfObjects=new Quaternion[gameObects.Length];	
		for(var i=0;i<gameObects.Length;i++)
		{
			gameObects[i].SetActive(areStarted);
			positionOfObjects[i]=gameObects[i].transform.position;
			rotationOfObjects[i]=gameObects[i].transform.rotation;
		}
	}
	/// <summary>
	/// Unity runs this as a coroutine. Each car waits 0.1 seconds before the next, so 5 cars take
	/// about half a second.
	/// </summary>
	public virtual IEnumerator OnTriggerStay (Collider other) {
		if(!areStarted && !isStarting)
		{		
			var x=0;
			
				if(!other.transform.name.Contains("AI"))
				{		
				isStarting=true;
				for(x=0;x<gameObects.Length && isStarting;x++)
				{
					gameObects[x].transform.position=positionOfObjects[x];	
					gameObects[x].transform.rotation=rotationOfObjects[x];
					gameObects[x].SetActive(true);
					gameObects[x].GetComponent<AICar_Script>().Reset();
					yield return new  WaitForSeconds(0.1f);

				}
				
					// If an exit cleared isStarting during the loop, areStarted stays false and a
					// later stay can start again.
					areStarted=isStarting;
					isStarting=false;
					
				}
		}
	}
	
	public virtual IEnumerator OnTriggerExit(Collider other) {

				var x=0;
				if(!other.transform.name.Contains("AI"))
				{		
				isStarting=false;
				for(x=0;x<gameObects.Length;x++)
				{

					gameObects[x].SetActive(false);
					yield return new  WaitForSeconds(0.1f);

				}
					
					areStarted=false;
					
				}
	}
}
