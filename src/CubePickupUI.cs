/*
 * Shows the BlockCurrency balance as an animated counter. Each frame Update reads the balance into
 * Target. DoScale accelerates shownBalance toward it, tints the label and plays an earning or
 * spending sound once per run, then snaps to the target and restores the colour once it
 * overshoots. ScaleText grows the panel while counting up, shrinks it while counting down, and
 * eases it back to normal scale once the two values match.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubePickupUI : MonoBehaviour {
    bool          m_play;
    float         shownBalance, velocity, dir, Target;
    Color32       beforeColor;
    public Text   label;
    public RectTransform panel;

    public Vector2 labelScale {
        get {
            return panel.transform.localScale;
        }
        set {
            panel.transform.localScale = value;
        }
    }

    [Header("Animation")]
    public float Acceleration = 50.0f;
    public float scaleSpeed = 2.5f;
    public float textNormalScale = 1.0f;
    public float textLargeScale  = 2.0f;
    public float textSmallScale  = 0.5f;    
    float         currentScale;

    public Color32 EarningColor = Color.green, SpendingColor = Color.red;
    public AudioClip EarningSound, SpendingSound;
    public float minScale = 1.0f, maxScale = 3.0f;

    void OnEnable() {
        shownBalance = BlockCurrency.Balance;
    }

    private void Start() {
        beforeColor = label.color;
        SetLabel(shownBalance);
        // The panel's scale at start replaces the inspector value of textNormalScale, so the
        // resting size is whatever scale the panel had.
        textNormalScale = currentScale = labelScale.x;
    }

    public void SetLabel(float value) {
        label.text = "x "  + ((int)value).ToString();
    }

    // Update is called once per frame
    void Update() {
        Target = BlockCurrency.Balance;
        DoScale();
        ScaleText();
    }

    private void DoScale() {
        if (shownBalance != Target) {
            dir = Mathf.Sign(Target - shownBalance);
            // Velocity grows each frame in the direction of travel. For example, going from 10 to
            // 12 with Acceleration 50 and 0.1 s frames, shownBalance goes to 10.5, then 11.5, then
            // 13; 13 overshoots, so it is snapped to 12.
            velocity += dir * Acceleration * Time.deltaTime;
            shownBalance += velocity * Time.deltaTime;

            // A change of sign means Target was passed this frame, which ends the run and resets
            // velocity, the colour and the sound flag.
            if (Mathf.Sign(Target - shownBalance) != dir) {
                shownBalance = Target;
                velocity = 0;
                label.color = beforeColor;
                m_play = false;
            }
            else
            {
                AudioClip clip = null;

                if (dir == 1) {
                    label.color = EarningColor;
                    clip = EarningSound;
                }
                else
                {
                    label.color = SpendingColor;
                    clip = SpendingSound;
                }

                // m_play limits the clip to one play per run, and the AudioSource is optional.
                if(clip != null && gameObject.GetComponent<AudioSource>() != null && !m_play)
                {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(clip);
                    m_play = true;
                }
            }

            SetLabel(shownBalance);
        }
    }

    void ScaleText() {
        float scaleTarget = textNormalScale;
        if (Target > shownBalance) scaleTarget = textLargeScale;
        else if (Target < shownBalance) scaleTarget = textSmallScale;
        // Moves at scaleSpeed units per second, so going from 1 to 2 at the default 2.5 takes 0.4
        // s.
        float interpolatedScale = Mathf.MoveTowards(currentScale, scaleTarget, Time.deltaTime * scaleSpeed);
        
        if (interpolatedScale != currentScale) {
            currentScale = interpolatedScale;
            labelScale = Vector2.one * interpolatedScale;
        }
    }
}
