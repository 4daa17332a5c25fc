/*
 * Slides a target RectTransform in a straight line at constant speed. Go moves it forward to
 * shownPosition or back to positionForHide. GoBoth moves it in, waits showTime, moves it out and
 * then runs a callback. The component is enabled only while moving, so Update runs only during a
 * move.
 */
using UnityEngine;
using System.Collections;

public class MenuMove : MonoBehaviour 
{
	public RectTransform target;
	public delegate void MenuMoveFinished();

	public Vector2 shownPosition = new Vector2(0f, 0f);
	public Vector2 positionForHide = new Vector2(0f, 0f);
	public float speed = 250f;
	public float showTime = 2.5f;
	private Vector2 defaultPosition;
	private Vector2 endPos;
	private Vector2 startPos;
	private Vector2 pos;
	private Vector2 directionVector;
	private float totalDist, dist;
	private bool hideWhenFinished = false;
	private bool bothDirections = false;
	private MenuMoveFinished runWhenFinished;
	
	
	void Awake()
	{
		// Disabling here keeps Update from running before the first Go; the starting local
		// position is kept for GoBoth.
		if(enabled) enabled = false;
		defaultPosition = target.localPosition;
	}
	
	
	public void GoBoth(MenuMoveFinished _callback)
	{
		runWhenFinished = _callback;
		bothDirections = true;
		Go (true, defaultPosition);
	}
	
	
	public void Go(bool forward, Vector2 _startPos)
	{
		// Calls made while a move is running are ignored. When going back, _startPos is not used
		// and the move starts at shownPosition.
		if(!enabled)
		{
			if(forward)
			{
				target.localPosition = _startPos;
				startPos = _startPos;
				endPos = shownPosition;
			}
			else
			{
				startPos = shownPosition;
				endPos = positionForHide;
			}

			if(!target.gameObject.activeSelf) 
			{
				target.gameObject.SetActive(true);
			}
			
			hideWhenFinished = !forward;
			
			directionVector = endPos - startPos;
			// Distances are compared squared: from (0,0) to (300,0), totalDist is 90000, and at
			// speed 250 the end is reached after 1.2 seconds.
			totalDist = Vector2.SqrMagnitude(directionVector);
			directionVector.Normalize();
			directionVector *= speed;

			dist = 0f;
			if(speed == 0f)
			{
				target.localPosition = endPos;
				if(hideWhenFinished)
				{
					target.gameObject.SetActive(false);
				}
			}
			else
			{
				pos = startPos;
				enabled = true;
			}
		}
	}
	
	
	void Update()
	{
		pos += directionVector * Time.deltaTime;
		dist = Vector2.SqrMagnitude(pos - startPos);
		if(dist >= totalDist)
		{
			target.localPosition = endPos;
			enabled = false;

			if(bothDirections)
			{
				bothDirections = false;
				StartCoroutine(WaitAndContinue(showTime));
			}
			else
			{
				bothDirections = false;
				if(hideWhenFinished)
				{
					target.gameObject.SetActive(false);
				}
				// runWhenFinished is not cleared, so a later Go also calls the last GoBoth
				// callback when it ends.
				if(runWhenFinished != null) 
				{
					runWhenFinished();
				}
			}
		}
		else
		{
			target.localPosition = pos;
		}
	}
	
	
	// wait to execute next step
	IEnumerator WaitAndContinue(float delay)
    {
		if(delay > 0f) yield return new WaitForSeconds(delay);

		Go(false, positionForHide);
	}
}
