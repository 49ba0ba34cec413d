/*
 * Shows the slider's value as a percentage in this object's Text and refreshes it on every change;
 * a value of 5 shows 50%.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivityPercentage : MonoBehaviour
{
	private Text percentage;

	public Slider m_Slider;

	private void Start()
	{
		percentage = GetComponent<Text>();
		ShowValuePer();
		m_Slider.onValueChanged.AddListener(delegate
		{
			ShowValuePer();
		});
	}

	private void ShowValuePer()
	{
		percentage.text = (m_Slider.value * 10f) + "%";
	}
}
