/*
 * Scales the font sizes of a fixed set of UI texts, and the radar's Distance, by the ratio of
 * screen width to 414 pixels, once when the component starts. The ratio is cut down to whole
 * tenths: each value is multiplied by the integer part of ratio times 10, then integer-divided by
 * 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScalingScript : MonoBehaviour 
{
	public Text m_ZoomText;
	public Text m_ReloadText;
	public Text m_JumpText;
	public Text m_RunText;
	public Text m_CrouchText;
	public Text m_TapText;
	public Text m_HealthText;
	public Text m_AmmoText;	
	public Text m_LevelNumberText;
	public Text m_LevelTimerText;
	public Text m_EnemyText;
	public Text m_DeathScriptText;
	public Text m_DeathTimerText;
	public Text m_DeathNoThanksText;
	public Text m_LevelCompletedText1;
	public Text m_LevelCompletedText2;
	public Text m_LevelCompletedText3;
	public Text m_LevelCompletedText4;
	public NewRadarScript m_RadarDistance;


	void Start() 
	{
		ScaleText();
	}
	
	void ScaleText()
	{
		// Example: a width of 828 gives 2.0, so a size of 20 becomes 400, then 40. A width of 600
		// gives about 1.449, which becomes 14, so 20 becomes 280, then 28.
		float fixScaleMultiplier = Screen.width / 414f;
		Debug.Log( ( fixScaleMultiplier.ToString() + " FIX" ) );
		
		// Multiplying before dividing keeps the tenths in integer arithmetic, because dividing
		// first would drop them. Running this twice would compound the scale.
		m_ZoomText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_ZoomText.fontSize /= 10;
		m_ReloadText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_ReloadText.fontSize /= 10;
		m_JumpText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_JumpText.fontSize /= 10;
		m_RunText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_RunText.fontSize /= 10;
		m_CrouchText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_CrouchText.fontSize /= 10;
		m_TapText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_TapText.fontSize /= 10;
		m_HealthText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_HealthText.fontSize /= 10;
		m_AmmoText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_AmmoText.fontSize /= 10;
		m_LevelNumberText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelNumberText.fontSize /= 10;
		m_LevelTimerText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelTimerText.fontSize /= 10;
		m_EnemyText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_EnemyText.fontSize /= 10;
		// The radar's Distance gets the same tenths-truncated factor as the fonts.
		m_RadarDistance.Distance *= (int)( fixScaleMultiplier * 10 );
		m_RadarDistance.Distance /= 10;
		m_DeathScriptText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_DeathScriptText.fontSize /= 10;
		m_DeathNoThanksText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_DeathNoThanksText.fontSize /= 10;
		m_DeathTimerText.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_DeathTimerText.fontSize /= 10;
		m_LevelCompletedText1.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelCompletedText1.fontSize /= 10;
		m_LevelCompletedText2.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelCompletedText2.fontSize /= 10;
		m_LevelCompletedText3.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelCompletedText3.fontSize /= 10;
		m_LevelCompletedText4.fontSize *= (int)( fixScaleMultiplier * 10 );
		m_LevelCompletedText4.fontSize /= 10;
	}
}
