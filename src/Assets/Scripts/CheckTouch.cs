/*
 * Turns the first touch on Android or iPhone, or the left mouse button in the Windows editor, into
 * TouchStart and TouchEnd messages sent to whichever 2D collider lies under the pointer.
 * checkInput maps the screen point to world space through the main camera and tests it with
 * Physics2D.OverlapPoint. On a press it also records the hit Button or ClickableTile. On a
 * release, after TouchEnd is sent, every recorded button gets ClearScale and every recorded tile
 * gets ClearTouch, even if the release lands over another collider or none.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckTouch : MonoBehaviour 
{
    private RuntimePlatform platform;

    private List<Button> touchedButtonList = new List<Button>();
    private List<ClickableTile> touchedTileList = new List<ClickableTile>();

    // Use this for initialization
    void Start () 
    {
        // The platform is read once here; on any platform other than the three checked in Update,
        // no input is handled.
        platform = Application.platform;
    }
	
    // Update is called once per frame
    void Update () 
    {

        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) 
        {
            if (Input.touchCount > 0) 
            {
                // Only touch index 0 is examined, and the Moved, Stationary and Canceled phases do
                // nothing.
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                    {
                        checkInput(Input.GetTouch(0).position, 1);
                        break;
                    }
                    case TouchPhase.Ended:
                    {
                        // TouchEnd goes to the object under the finger before the clear loops run,
                        // so that object handles its release before the recorded objects are
                        // reset.
                        checkInput(Input.GetTouch(0).position, 2);
                        
                        for (int i = 0; i < touchedButtonList.Count; i ++) 
                        {
                            touchedButtonList[i].ClearScale();
                        }
                        
                        for (int i = 0; i < touchedTileList.Count; i ++) 
                        {
                            touchedTileList[i].ClearTouch();
                        }

                        break;
                    }
                }
            }
        } 
        else if (platform == RuntimePlatform.WindowsEditor) 
        {
            // Left Click Down
            if (Input.GetMouseButtonDown(0)) 
            {
                checkInput (Input.mousePosition, 1);
            } 
            // Left Click Up
            else if (Input.GetMouseButtonUp(0)) 
            {
                checkInput (Input.mousePosition, 2);
                
                for (int i = 0; i < touchedButtonList.Count; i ++) 
                {
                    touchedButtonList[i].ClearScale();
                }
                
                for (int i = 0; i < touchedTileList.Count; i ++) 
                {
                    touchedTileList[i].ClearTouch();
                }
            }
        }
    }

    /// <summary>
    /// inputType 1 means press and 2 means release; any other value sends nothing.
    /// </summary>
    private void checkInput(Vector2 inputPosition, int inputType)
    {
        // The Vector2 is promoted with z = 0, and only x and y of the world point are kept for the
        // 2D test.
        Vector3 inputVector3 = Camera.main.ScreenToWorldPoint(inputPosition);
        
        Vector2 touchPos = new Vector2 (inputVector3.x, inputVector3.y);
        // This returns a single collider at the point, or null when nothing is there, so only one
        // object is handled even when several overlap.
        Collider2D isTouched = Physics2D.OverlapPoint (touchPos);
        
        if (isTouched) 
        {
            if (inputType == 1) 
            {
                // DontRequireReceiver lets objects without a TouchStart method ignore the message
                // without an error.
                isTouched.transform.gameObject.SendMessage("TouchStart", 0, SendMessageOptions.DontRequireReceiver);
                
                if (isTouched.transform.GetComponent<Button>() != null) 
                {
                    touchedButtonList.Add (isTouched.transform.GetComponent<Button>());
                } 
                else 
                {
                    // Any hit object without a Button is recorded through its ClickableTile
                    // component.
                    touchedTileList.Add (isTouched.transform.GetComponent<ClickableTile>());
                }
            }
            else if (inputType == 2) 
            {
                isTouched.transform.gameObject.SendMessage("TouchEnd", 0, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
