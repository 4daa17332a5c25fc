/*
 * Keeps the player's auto-tap flag in sync with a UI toggle, and shows the double-tap-speed text
 * only while the toggle is on and the double-speed flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameStats : MonoBehaviour {

    public Toggle autoTapToggle;
    public GameObject doubleTapSpeedText;

	// Use this for initialization
	public void Init () {
		// Only turns the toggle on, never off.
		if (Globals.playerStats.autoTap) {
            autoTapToggle.isOn = true;
        }
	}

    public void Show() {
        // Refreshes before activating so the text is already correct when shown.
        RefreshDoubleAutoTap();

        this.gameObject.SetActive(true);
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }

    public void AutoTapToggle() {
        if (autoTapToggle.isOn) {
            Globals.playerStats.autoTap = true;
        } else {
            Globals.playerStats.autoTap = false;
        }
        RefreshDoubleAutoTap();
    }

    private void RefreshDoubleAutoTap() {
        bool show = false;
        if (autoTapToggle.isOn && Globals.playerStats.doubleAutoTapSpeed) {
            show = true;
        }
        doubleTapSpeedText.SetActive(show);
    }
}
