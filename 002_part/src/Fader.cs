/*
 * Fades a RawImage's alpha: GoOne runs one fade, while GoBoth rises to full opacity and then falls
 * to a given alpha. After the delay, StartFade sets the start and end alpha, shows the image and
 * enables the component. Update then interpolates until t passes 1, disables itself and, for
 * GoBoth, starts the falling leg.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class Fader : MonoBehaviour 
{
	private float startAlpha;
	private float alpha;
	private float endAlpha;
	private float t = 0f;
	private float dur;
	private float fadedAlpha;
	private RawImage fader;
	private Color col;
	private bool goBoth = false;
	private bool finalRun = false;


	void Awake()
	{
		fader = GetComponent<RawImage>();
		col = fader.color;
	}
	
	
	public void GoOne(bool fadeIn, float _fadedAlpha, float duration, float delay)
	{
		goBoth = false;
		finalRun = true;
		StartCoroutine(StartFade(fadeIn, _fadedAlpha, duration, delay));	
	}
	
	public void GoBoth(float _fadedAlpha, float duration, float delay)
	{
		goBoth = true;
		finalRun = false;
		StartCoroutine(StartFade(true, _fadedAlpha, duration, delay));		
	}



	IEnumerator StartFade(bool fadeIn, float _fadedAlpha, float duration, float delay)
	{
		if(delay > 0f) yield return new WaitForSeconds(delay);

		fadedAlpha = _fadedAlpha;
		if(fadeIn)
		{
			startAlpha = alpha = fader.color.a;
			endAlpha = 1f;
		}
		else
		{
			startAlpha = alpha = 1f;
			endAlpha = fadedAlpha;
		}
		
		dur = duration;
		
		col.a = alpha;
		fader.color = col;
		if(!fader.enabled) fader.enabled = true;
		
		t = 0f;
		enabled = true;
	}
	
	

	void Update () 
	{
		alpha = Mathf.Lerp(startAlpha, endAlpha, t);
		col.a = alpha;
		fader.color = col;
		
		// With dur 2 and 0.5-second frames, t gains 0.25 per frame and the fade ends on the fifth
		// frame.
		t += Time.deltaTime / dur;
		if(t > 1f)
		{
			enabled = false;
			
			col.a = endAlpha;
			fader.color = col;
			
			// The image is hidden only after the last leg, and only when that leg ended fully
			// transparent.
			if(finalRun && endAlpha == 0f) fader.enabled = false;

			if(goBoth && !finalRun)
			{
				StartCoroutine(StartFade(false, fadedAlpha, dur, 0f));
				finalRun = true;
			}
		}
	}
}
