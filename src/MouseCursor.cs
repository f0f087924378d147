/*
 * Locks the cursor when the object is clicked, unlocks it on Escape, and shows a full-screen
 * "Click to play." box while the cursor is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class MouseCursor : MonoBehaviour
{

    private bool wasLocked;

    public MouseCursor()
    {
    }

    public virtual void DidLockCursor()
    {
        Debug.Log ("Locking cursor");
        guiTexture.enabled = false;
    }

    public virtual void DidUnlockCursor()
    {
        Debug.Log ("Unlocking cursor");
        guiTexture.enabled = true;
    }

    public virtual void OnMouseDown()
    {
        Screen.lockCursor = true;
    }

    public virtual void Update()
    {
        
        if (Input.GetKeyDown ("escape"))
            Screen.lockCursor = false;


        // wasLocked remembers the last state seen, so each lock change calls DidLockCursor or
        // DidUnlockCursor only once, hiding or showing the guiTexture.
        if (!Screen.lockCursor && wasLocked)
        {
            wasLocked = false;
            DidUnlockCursor();
        }
        else if (Screen.lockCursor && !wasLocked)
        {
            wasLocked = true;
            DidLockCursor();
        }
    }

    public virtual void OnGUI()
    {
        if (!Screen.lockCursor)
            GUI.Box (new Rect (0, 0, Screen.width, Screen.height), "Click to play.");
    }

}
