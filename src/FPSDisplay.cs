/*
 * Draws a smoothed frame time and frame rate as a label in the screen's top-left corner.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0f;

	private void Update()
	{
		// Moves 10% of the way toward the latest frame time, so an average of 0.020 s and a frame
		// of 0.030 s give 0.021 s.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	private void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0f, 0f, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 25;
		style.normal.textColor = new Color(0f, 0f, 0.5f, 1f);
		float msec = deltaTime * 1000f;
		float fps = 1f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
