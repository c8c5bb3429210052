/*
 * Drives a car-selection menu: while controls are shown it keeps one spinning preview car, cycles
 * through spawnObjects with two on-screen arrows, and hands off to a level picker. Update owns the
 * preview's life through crateObject and moves objToDo between its saved spot and the spawn point.
 * OnGUI draws the race and back buttons and, once selectingLevel is set, loads scene 1 with a
 * level index. Start must run first, since it fills the spawn point and oldPos.
 */
using UnityEngine;

[System.Serializable]
public class selectCar : MonoBehaviour {

	private Vector3 positionToInstantiate;
	public GameObject[] spawnObjects;
	private int currentSelectedCar;
	private Quaternion rotation;
	[System.NonSerialized]
	public static GameObject currentObject;
	private GameObject preInstantatedObject;
	private string nameOfObject=string.Empty;
	
   	/// <summary>
   	/// Computed once at field setup as half the screen size; later resizes do not update the button
   	/// layout.
   	/// </summary>
   	private int w = Screen.width / 2;
    private int h = Screen.height / 2;
	public int fontSize;
	public Texture raceGuiTexture;
	public Texture backGuiTexture;
	[System.NonSerialized]
	public static int levelIndex;
	public GUIStyle MyguiStyle;
	private Enabled enabledTrigger;
	public MenuWindow MenuObject;
	public MenuWindow MenuObjectBack;
	public bool isControlsShown;
	private string fileContents=string.Empty;
	public GameObject objToDo;
	/// <summary>
	/// Filled in Start so objToDo can go back to its scene position when the controls are hidden.
	/// </summary>
	private Vector3 oldPos;
	
	public GUITexture firstLevel;
	public GUITexture lastLevel;
	public GameObject[] arryOfGameObj;
	
	public GUITexture leftControl;
	public GUITexture rightControl;
	private bool selectingLevel;
    public virtual void Start () 
	{
		firstLevel.gameObject.active=false;
		lastLevel.gameObject.active=false;
		enabledTrigger = (Enabled)(gameObject.GetComponent(typeof(Enabled)));
		Time.timeScale=1;
		positionToInstantiate.x = 7;
		positionToInstantiate.y = 0.5210953f;
		positionToInstantiate.z = 3;
		oldPos=objToDo.transform.position;
	}
	public virtual void Update ()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey (KeyCode.Escape))
			{
				Application.Quit();
			}
		}
		if(!selectingLevel)
		{
		if(isControlsShown)
		{
		// Creates the preview only if none exists, so calling it every frame is cheap.
		crateObject(true);
		// The right arrow being inactive marks the first frame after the controls appear, so the
		// scene objects are hidden once rather than every frame.
		if(!rightControl.gameObject.active)
		{
			for(var x=0;x<arryOfGameObj.Length;x++)
				arryOfGameObj[x].active=false;
		}
		rightControl.gameObject.active=true;
		leftControl.gameObject.active=true;
		objToDo.transform.position = positionToInstantiate;
		Vector3 raisedPosition = objToDo.transform.position;
		raisedPosition.y = objToDo.transform.position.y+0.2f;
		objToDo.transform.position = raisedPosition;
	}else
	{
		crateObject(false);
		if(rightControl.gameObject.active)
		{
			for(var x=0;x<arryOfGameObj.Length;x++)
				arryOfGameObj[x].active=true;
		}
		rightControl.gameObject.active=false;
		leftControl.gameObject.active=false;
		objToDo.transform.position = oldPos;		
	}
	if(currentObject && isControlsShown)
	{
	
		
		currentObject.transform.Rotate(Vector3.up * 20 * Time.deltaTime,Space.World); 
		
		
		// With a starting scale of 1, one addition gives 101 and the check stops further growth.
		if(currentObject && currentObject.transform.name.Contains("Car") && currentSelectedCar==0 )
			if(currentObject.transform.localScale.x!=101)
			{
				currentObject.transform.localScale+=new Vector3(100,100,100);
			}
			
		// Cars at indices 2 to 7 drop 0.11 per frame until they are at or below 0.3 in height.
		if(currentSelectedCar>=2 && currentSelectedCar<=7 )
			if(currentObject.transform.position.y>0.3f)
			{
				 Vector3 loweredPosition = currentObject.transform.position;
				 loweredPosition.y -= 0.11f;
				 currentObject.transform.position = loweredPosition;
			}
	}
	if(currentObject && currentSelectedCar>=8 && currentSelectedCar<=9 )
			if(currentObject.transform.position.y<0.7f)
			{
				Vector3 liftedPosition = currentObject.transform.position;
				liftedPosition.y += 0.11f;
				currentObject.transform.position = liftedPosition;
			}
		if(Input.GetMouseButtonUp(0) && leftControl.HitTest(Input.mousePosition))
		{
			// Adds 1. The index wraps: with 10 prefabs, 9 becomes 10 and then 0, and 0 minus 1
			// becomes 9.
			currentSelectedCar=(int)(currentSelectedCar+Mathf.Sign(1));
			if(currentSelectedCar<0)
				currentSelectedCar=spawnObjects.Length-1;
			else if(currentSelectedCar>=spawnObjects.Length)
				currentSelectedCar=0;
				
			if(preInstantatedObject!=spawnObjects[currentSelectedCar])
				preInstantatedObject=spawnObjects[currentSelectedCar];
			if(preInstantatedObject.transform.name!=currentObject.transform.name)
			{
				Destroy(currentObject);
				// Destroy takes effect later in the frame, so the old object's rotation can still
				// be read here and the turntable angle carries over.
				currentObject=(GameObject)Instantiate(preInstantatedObject,positionToInstantiate,currentObject.transform.rotation);
				nameOfObject=currentObject.transform.name.Remove(currentObject.transform.name.Length-7,7);
			}
		}else if(Input.GetMouseButtonUp(0) && rightControl.HitTest(Input.mousePosition))
		{
	
			currentSelectedCar=(int)(currentSelectedCar+Mathf.Sign(-1));
			if(currentSelectedCar<0)
				currentSelectedCar=spawnObjects.Length-1;
			else if(currentSelectedCar>=spawnObjects.Length)
				currentSelectedCar=0;
				
				if(preInstantatedObject!=spawnObjects[currentSelectedCar])
				preInstantatedObject=spawnObjects[currentSelectedCar];
			if(preInstantatedObject.transform.name!=currentObject.transform.name)
				{
				Destroy(currentObject);
				currentObject=(GameObject)Instantiate(preInstantatedObject,positionToInstantiate,currentObject.transform.rotation);
				}
		}	
		}	
	}
	public virtual void crateObject(bool wanted)
	{
		if( wanted && !currentObject)
		{
			
			if(spawnObjects.Length>0)//if there are spawn objects
			{
				//spawn an object and save it as the current object to spawn
				currentObject = (GameObject)(Instantiate( spawnObjects[currentSelectedCar], positionToInstantiate, Quaternion.identity));
			}
		}else if (!wanted && currentObject)
		{
			Destroy(currentObject);
		}
	}
	public virtual void OnGUI ()
	{
		// With a 800-pixel-high screen this gives 100, so labels use 50, buttons 33, and the style
		// gets 18 top and 20 left padding.
		fontSize = Screen.height / 8;
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.button.fontSize = fontSize/3;
		GUI.skin.label.fontSize = fontSize/2;
		MyguiStyle.fontSize=fontSize/3;
		MyguiStyle.padding.top=(int)(fontSize/5.5f);	
		 MyguiStyle.padding.left=fontSize/5;
		if(selectingLevel && Input.GetMouseButtonUp(0) && firstLevel.HitTest(Input.mousePosition))
		{
			// Both level buttons load scene 1 and pass their choice through
			// LoadLevelIndex.levelIndex: 2 for this button and 1 for the other.
			LoadLevelIndex.levelIndex=2;
			Application.LoadLevel(1);
		}
		if(selectingLevel && Input.GetMouseButtonUp(0) && lastLevel.HitTest(Input.mousePosition))
		{
			LoadLevelIndex.levelIndex=1;
			Application.LoadLevel(1);
		}
		// The button's left edge sits at 1.8w minus w/10. With w=960 that is 1728 minus 96, giving
		// 1632, so the button ends 96 pixels from the right edge.
		if(!selectingLevel && GUI.Button ( new Rect (  w *1.8f- w/10 , h*1.7f , w/5, h/6),raceGuiTexture))
		{	

			selectingLevel=true;
			showSelectLevel();
			isControlsShown=false;
			// Stores the chosen car index in LoadLevelIndex before the level is picked.
			LoadLevelIndex.selectedCar=currentSelectedCar;
		}
		// Drawn in both modes. It restores the scene objects, resets the car index to 0 and leaves
		// level selection.
		if(GUI.Button ( new Rect (  w /10 , h*1.7f , w/5, h/6),backGuiTexture))
		{
			if(rightControl.gameObject.active)
			{
			for(var x=0;x<arryOfGameObj.Length;x++)
				arryOfGameObj[x].active=true;
			}
			currentSelectedCar=0;
			selectingLevel=false;
			firstLevel.gameObject.active=false;
			lastLevel.gameObject.active=false;
			rightControl.gameObject.active=true;
			isControlsShown=false;
			OpenOrCloseMenu(MenuObjectBack);
		}

	}
	public virtual void showSelectLevel()
	{
		firstLevel.gameObject.active=true;
		lastLevel.gameObject.active=true;
		rightControl.gameObject.active=false;
		leftControl.gameObject.active=false;
	}
	/// <summary>
	/// Toggles the given menu if there is one, then always hides the car controls and disables the
	/// menu held by the Enabled component.
	/// </summary>
	public virtual void OpenOrCloseMenu (MenuWindow MenuObj)
	{
		if(MenuObj)
			MenuObj.enabled=!MenuObj.enabled;
		isControlsShown=false;
		enabledTrigger.menu.enabled=false;
	}
}
	/// <summary>
	/// Option sets declared at file scope. Nothing in selectCar reads them.
	/// </summary>
	[System.Serializable]
	public enum Aligments
	{
		none,
		center_center,
		center_up,
		center_down,
		left_center,
		left_up,
		left_down,
		right_center,
		right_up,
		right_down,
		center_x,
		center_y,
		left,
		right,
		up,
		down
	}
	
	[System.Serializable]
	public enum Action
	{
		none,
		close,
		close_GoToNextWindow,
		close_GoToPreviousWindow,
		GoToNextWindow,
		GoToPreviousWindow,
		GoToWindow,
		close_GoToWindow,
		close_MenuManager
	}
	[System.Serializable]
	public enum StartAnimation
	{
		none,
		move_from_right,
		move_from_left,
		move_from_top,
		move_from_bottom
	}
	[System.Serializable]
	public enum MovementTransferOnJump
	{
		None,
		InitTransfer,
		PermaTransfer,
		PermaLocked
	}
