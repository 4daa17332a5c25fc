/*
 * Holds the game until a tap. WaitForTouch shows an optional prompt text, activates the
 * full-screen tap button and stores a callback. WaitForTouchToPlay, reached from the button or
 * from auto tap in Update, hides both and runs the callback. Only one callback is held, so a
 * second wait replaces the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchManager : MonoBehaviour
{

    public GameObject waitForTouchButton;

    private Text tapText;
    TouchCallback touchCallback;

    public delegate void TouchCallback();

    public void WaitForTouch(Text _tapText, string text, TouchCallback _touchCallback)
    {
        tapText = _tapText;
        touchCallback = _touchCallback;
        waitForTouchButton.SetActive(true);
        if (tapText != null)
        {
            tapText.text = text;
            if (!tapText.gameObject.activeSelf)
            {
                tapText.gameObject.SetActive(true);
            }
        }
    }

    float autoTapWaited;

    // With auto tap on, an awaited tap answers itself after a short delay, halved with the double speed.
    void Update()
    {
        if (!waitForTouchButton.activeSelf || !Globals.playerStats.autoTap)
        {
            autoTapWaited = 0f;
            return;
        }
        autoTapWaited += Time.deltaTime;
        if (autoTapWaited >= (Globals.playerStats.doubleAutoTapSpeed ? 0.5f : 1f))
        {
            autoTapWaited = 0f;
            WaitForTouchToPlay();
        }
    }
    /// <summary>
    /// Hides the prompt before running the callback, so the callback may start a new wait.
    /// </summary>
    public void WaitForTouchToPlay()
    {
        waitForTouchButton.SetActive(false);
        if (tapText != null)
            tapText.gameObject.SetActive(false);
        if (touchCallback != null)
            touchCallback();
    }
}
