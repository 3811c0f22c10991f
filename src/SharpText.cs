/*
 * Resizes a TextMesh each frame so its font size follows screen height and camera zoom, keeping
 * glyphs sharp.
 */
using UnityEngine;

public class SharpText : MonoBehaviour
{
    public float sizeInUnits;
    public TextMesh textMesh;

    private float sharpness;

	void Update ()
    {
        sharpness = Screen.height / (20f * Camera.main.orthographicSize);
        textMesh.fontSize = Mathf.RoundToInt(sharpness * sizeInUnits);
        textMesh.characterSize = 1f / sharpness;
	}
}
