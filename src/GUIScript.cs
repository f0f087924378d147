/*
 * Draws a minimap in the top-left corner on each GUI pass and plots the "Player"-tagged object on
 * it.
 */
using UnityEngine;

[System.Serializable]
public class GUIScript : MonoBehaviour
{

    public Texture2D map;
    public Texture2D dot;

    private Vector3 p;

    public GUIScript()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {

        p = GameObject.FindWithTag("Player").transform.position;
        GUI.Box(new Rect(0, 0, 110, 130), "Unknown City");
        GUI.DrawTexture(new Rect(10, 30, 90, 90), map, ScaleMode.ScaleToFit, true, 0);

        // 600 world units span the 90-pixel map, so x = 300 lands 45 pixels in, and Abs folds
        // negative coordinates onto the same side.
        float xpos = (Mathf.Abs(p.x) / 600) * 90;
        float ypos = (Mathf.Abs(p.z) / 600) * 90;

        GUI.DrawTexture(new Rect(xpos + 10, 120 - ypos, 3, 3), dot, ScaleMode.ScaleToFit, true, 0);
    }

}
