/*
 * Places its first child at showPosition and hides it on Start, then drives MenuEffectScale on the
 * same object to show or hide it after an optional delay.
 */
using UnityEngine;
using System.Collections;

public class MenuGroup : MonoBehaviour
{
	public bool useEffect = true;
	public bool useFader = true;
	public Vector2 showPosition = new Vector2(0f, 0f);
	private GameObject contents;

	
	
	void Start()
	{
		contents = transform.GetChild(0).gameObject;
		contents.GetComponent<RectTransform>().anchoredPosition = showPosition;

		contents.SetActive(false);
	}
	
	
	public void Show(float delay)
	{
		// ShowingMenu is sent before the delay, whereas HidingMenu is sent after it;
		// DontRequireReceiver means no error when nothing handles the message.
		gameObject.SendMessage("ShowingMenu", SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(ShowCoroutine(delay));
	}
	
	
	
	IEnumerator ShowCoroutine(float delay)
	{
		if(delay > 0f) yield return new WaitForSeconds(delay);
		
		GetComponent<MenuEffectScale>().Go(true, useEffect, useFader);
		
	}
	
	
	
	public void Hide(float delay)
	{
		StartCoroutine(HideCoroutine(delay));
	}
	
	
	
	IEnumerator HideCoroutine(float delay)
	{
		if(delay > 0f) yield return new WaitForSeconds(delay);
		
		gameObject.SendMessage("HidingMenu", SendMessageOptions.DontRequireReceiver);
		
		GetComponent<MenuEffectScale>().Go(false, useEffect, useFader);
		
	}
}
