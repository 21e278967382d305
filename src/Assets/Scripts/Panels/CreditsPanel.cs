/*
 * Shows a looping credits scroll built from a fixed pool of text lines that are reused as they
 * leave the top. Awake creates visibleItems label objects stacked itemHeight apart. Each frame
 * Update moves them up by real elapsed time, refills any line that passes the top with the next
 * TextLines entry, and fades lines in the top and bottom bands. The OK button, or Escape through
 * the same button, removes the panel.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TextLines
{
	public string id;
	public Color  color;
	
	/// <summary>
	/// New entries default to opaque white.
	/// </summary>
	public TextLines()
	{
		color = new Color(1, 1, 1, 1);
	}
}

[System.Serializable]
public class CreditsPanel	:	PanelsBase
{
	public Transform okButton;
	public Transform textLinePrefab;
	
	public int visibleItems = 8;
	private float itemHeight = 85;
	public float speed = 0.1f;
	
	private Transform[] lines;
	private int currentItem;
	private float center;
	
	public TextLines[] theText;
	
	
	float _timeAtCurrentFrame;
	float _timeAtLastFrame = 0.0f;
	float deltaTime;
		
	public override void Awake()
	{
		animSpeed = 0.5f;
		visibleDestPos = new Vector3( 0, 0, -270.0f);
		hiddenDestPos = new Vector3( 0, -1100.0f, -270.0f);
		scaleToVisible = new Vector3( 1.0f, 1.0f, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);
		
		(okButton.GetComponent(typeof(ButtonOK)) as ButtonOK).SetCallback(new CallableAdapter(args => Dismiss()));
		
		lines = new Transform[visibleItems];
		// With 8 items of height 85, center is 340, and the lines start at y 255, 170, … down to
		// -340.
		center = visibleItems * itemHeight / 2;
		
		for (int i=0; i<lines.Length; i++)
		{
			lines[i] = Instantiate(textLinePrefab, new Vector3(0, 0, 0), Quaternion.identity) as Transform;
			lines[i].parent = this.transform;
			lines[i].localPosition = new Vector3(0, center - itemHeight - i*itemHeight, -3);
			
			tk2dTextMesh _label = lines[i].GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
			_label.text = string.Empty;
			_label.color = new Color(1, 1, 1, 1);
			_label.Commit();
		}
		
		currentItem = 0;
		
		// Both timestamps start equal, so the first Update moves the lines by only the time since
		// Awake.
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		_timeAtLastFrame = _timeAtCurrentFrame;
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
			(okButton.GetComponent(typeof(BasicButton)) as BasicButton).OnButtonPress();
	
		// These values replace the inspector speed every frame: a touch scrolls at 600 units per
		// second, and otherwise it scrolls at 120.
		if (Input.touchCount > 0)
			speed = 600.0f;
		else
			speed = 120.0f;
		
		// realtimeSinceStartup is used so scrolling ignores Time.timeScale.
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;
		
		for (int i=0; i<lines.Length; i++)
		{	
			float newY = lines[i].localPosition.y + speed*deltaTime;
			tk2dTextMesh _label = lines[i].GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;

			// A line above center wraps down by the full stack height (680 with the defaults) and
			// takes the next text. The index cycles back to 0 after the last entry, so theText
			// must not be empty.
			if (newY > center)
			{
				if (currentItem >= theText.Length) currentItem = 0;
				
				newY -= visibleItems*itemHeight;
				_label.text = theText[currentItem].id;
				_label.color = theText[currentItem].color;
				_label.Commit();
				currentItem++;
			}
			
			float alpha = 1.0f;
			lines[i].localPosition = new Vector3( 	lines[i].localPosition.x, newY, lines[i].localPosition.z);
			// In the top band, alpha falls from 1 to 0 across one itemHeight, so at y 297.5 it is
			// 0.5.
			if (newY > center - itemHeight)
			{
				alpha = 1 - (newY - (center - itemHeight))/itemHeight;
				Color _color = _label.color;
				_color.a = alpha;
				_label.color = _color;
				_label.Commit();
			} else if (newY < -(center - itemHeight))
			{
				// In the bottom band, the fade mirrors the top one: at y -340 alpha is 0, and at
				// -255 it is 1.
				alpha = 1 + (newY + (center - itemHeight))/itemHeight;
				Color _color = _label.color;
				_color.a = alpha;
				_label.color = _color;
				_label.Commit();
			}
		}
	}
	
	public virtual void Dismiss()
	{
		PanelManager.GetInstance().RemovePanel();
	}
}
