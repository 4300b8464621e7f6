/*
 * Runs the pause options menu: a highlight bar moved with the arrow keys picks one of five rows,
 * and a select key flips that row's setting. OpenScreen resets the bar to the top row and shows
 * the contents; Update then follows the main camera and reads keys while visible is set;
 * CloseScreen asks gameManager to unpause and hides everything. Settings go out through the static
 * gameManager flags and through messages to the music manager and camera objects, which other
 * scripts read when they are enabled.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class optionsScreenController : MonoBehaviour {
    [System.NonSerialized]
    public static optionsScreenController instance;

    public Transform cam;
    /// <summary>
    /// x is the top row's local y and y the bottom row's; with a 0.25 step they give five rows,
    /// 0.75 down to -0.25, matching highlightIndex 0 to 4.
    /// </summary>
    public Vector2 highlightLimits = new Vector2(.75f, -0.25f);

    public GameObject contents;
    public GameObject highlight;
    public GameObject controls;

    public TextMesh musicTxt;
    public TextMesh soundfxTxt;
    public TextMesh minimapTxt;
    public TextMesh controlsTxt;
    public TextMesh quitTxt;
    
    public bool visible = true;
    public bool musicOn = true;
    public bool soundfxOn = true;
    public bool minimapOn = true;

    /// <summary>
    /// Selects the ToggleOption case; Update keeps it in step with the highlight's y.
    /// </summary>
    private int highlightIndex;

    public void Awake() {
        instance = this;
    }

    public IEnumerator OpenScreen() {
        Debug.Log("OpenScreen");
        highlightIndex = 0;
        highlight.transform.localPosition = new Vector3(highlight.transform.localPosition.x, highlightLimits.x, highlight.transform.localPosition.z);
        contents.SetActive(true);
  
        // visible is set one frame later, so after a CloseScreen no input is handled in the frame
        // the screen opens.
        yield return null;

        visible = true;

    }
    public void CloseScreen() {
        Debug.Log("Close the screen");
        gameManager.instance.SendMessage("UnPauseGame");
        visible = false;
        controls.SetActive(false);
        contents.SetActive(false);

    }
	public void Update () {
        if (visible) {
            // Looked up every frame, so whichever object is currently tagged MainCamera is
            // followed; the menu's z is then fixed at -20 rather than taken from the camera.
            cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
            this.transform.position = cam.position;
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -20);

        
            if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.RightArrow)) {
                highlight.transform.localPosition = new Vector3(highlight.transform.localPosition.x, highlight.transform.localPosition.y - .25f, highlight.transform.localPosition.z);
                highlightIndex++;
            }
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                highlight.transform.localPosition = new Vector3(highlight.transform.localPosition.x, highlight.transform.localPosition.y + .25f, highlight.transform.localPosition.z);
                highlightIndex--;
            }

            // Clamps the bar and resets the index: pressing Down on the bottom row moves it to
            // -0.5 and index 5, which this snaps back to -0.25 and 4.
            if (highlight.transform.localPosition.y > highlightLimits.x) {
                highlight.transform.localPosition = new Vector3(highlight.transform.localPosition.x, highlightLimits.x, highlight.transform.localPosition.z);
                highlightIndex = 0;
            }
            else if (highlight.transform.localPosition.y < highlightLimits.y) {
                highlight.transform.localPosition = new Vector3(highlight.transform.localPosition.x, highlightLimits.y, highlight.transform.localPosition.z);
                highlightIndex = 4;
            }

            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
                ToggleOption();
            }

            if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape)) {
                CloseScreen();
            }

           

        }
	}

    public void ToggleOption() {
        switch (highlightIndex) {
            // music
            case 0:
                Debug.Log("toggle music");
                musicOn = !musicOn;
                if (musicOn) {
                    musicTxt.text = "MUSIC ON";
                }
                else {
                    musicTxt.text = "MUSIC OFF";
                }

                musicManager.instance.SendMessage("ToggleMusic");

                break;

            // sound fx
            case 1:
                Debug.Log("toggle sound effects");
                soundfxOn = !soundfxOn;
                if (soundfxOn) {
                    // soundfxOn true means sound plays, so the label reads MUTE OFF.
                    soundfxTxt.text = "MUTE OFF";
                    gameManager.mute = false;
                }
                else {
                    soundfxTxt.text = "MUTE ON";
                    gameManager.mute = true;
                }
                // update all the camera objects to check their mute state
                GameObject[] cams = GameObject.FindGameObjectsWithTag("MainCamera");
                foreach (var c in cams) {
                    // A muteCheck on a main camera applies the new flag to AudioListener.volume;
                    // cameras without a Mute receiver are skipped without error.
                    c.SendMessage("Mute", SendMessageOptions.DontRequireReceiver);
                }

                break;
            // minimap
            case 2:
                Debug.Log("toggle minimap");
                minimapOn = !minimapOn;
                GameObject miniMapCamera = null;
                miniMapCamera = GameObject.FindGameObjectWithTag("miniMapCamera");
                if (minimapOn) {
                    minimapTxt.text = "MINIMAP ON";
                    // gameManager.miniMapOn is what miniMapCheck reads when a minimap camera is
                    // enabled later; the current one, if found, is switched directly.
                    gameManager.miniMapOn = true;
                    if (miniMapCamera != null)
                        miniMapCamera.GetComponent<Camera>().enabled = true;
                }
                else {
                    minimapTxt.text = "MINIMAP OFF";
                    gameManager.miniMapOn = false;
                    if (miniMapCamera != null)
                        miniMapCamera.GetComponent<Camera>().enabled = false;
                }
                break;
            // buttons
            case 3:
                Debug.Log("show controls");
                // Shows or hides the controls panel in place; CloseScreen also hides it.
                controls.SetActive(!controls.activeSelf);
                break;
            case 4:
                Debug.Log("quit the game");
                Application.Quit();
                break;
        }
    }
}
