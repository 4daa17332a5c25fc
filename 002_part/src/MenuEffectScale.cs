/*
 * Shows or hides the first child by scaling it. Showing starts at scaleMaxKoef times the original
 * scale and shrinks back; hiding grows it to that size, then deactivates it and turns off the
 * RawImage. Update interpolates while enabled, and Finish snaps to the end scale.
 */
using UnityEngine;

public class MenuEffectScale : MonoBehaviour 
{
	public float scaleMaxKoef = 1.3f;
	public float speed = 1f;
	private Vector3 origScale;
	private Vector3 startScale;
	private Vector3 endScale;
	private Vector3 scale;
	private float t = 0f;
	private RectTransform rt;
	private bool disableAtEnd = false;
	private GameObject contents;
	private UnityEngine.UI.RawImage fader;
	
	

	void Awake()
	{
		rt = transform.GetChild(0).gameObject.GetComponent<RectTransform>();
		origScale = rt.localScale;

		contents = transform.GetChild(0).gameObject;

		fader = GetComponent<UnityEngine.UI.RawImage>();
	}


	public void Go(bool show, bool withEffect, bool _useFader)
	{
		if(show)
		{
			startScale = origScale * scaleMaxKoef;
			endScale = origScale;
			disableAtEnd = false;
		}
		else
		{
			startScale = scale = origScale;
			endScale = origScale * scaleMaxKoef;
			disableAtEnd = true;
		}
		scale = startScale;
		rt.localScale = scale;
		
		// The fader is switched on only when the contents were inactive, so showing an already
		// visible menu leaves it untouched.
		if(!contents.activeSelf) 
		{
			contents.SetActive(true);
			if(_useFader)
				fader.enabled = true;
		}

		t = 0f;

		if(withEffect)
		{
			enabled = true;
		}
		else
		{
			Finish();
		}
	}
	
	
	void Update()
	{
		rt.localScale = scale;
		scale = Vector3.Lerp(startScale, endScale, t);
		// With speed 1, t reaches 1 after about one second; withEffect false skips Update and
		// finishes at once.
		t += speed * Time.deltaTime;		
		if(t > 1f)
		{
			Finish();
		}
	}
	
	
	protected void Finish()
	{
		rt.localScale = endScale;
		
		if(disableAtEnd)
		{
			contents.SetActive(false);
			if(fader.enabled) fader.enabled = false;
		}
		
		enabled = false;
	}
}
