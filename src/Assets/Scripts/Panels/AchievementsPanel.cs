/*
 * Shows a scrolling list of achievements using a fixed pool of visibleItems+1 item views that are
 * reused as they scroll. Start builds the pool from AchievementManager's list and works out the
 * row heights. Each frame, Update turns a touch or mouse drag into a scroll speed. That speed
 * decays by 0.95 per frame after release and is clamped so the scroll stays within 0 to
 * totalHeight. Any item that leaves the visible band wraps to the other end and is filled with the
 * next achievement. Rows fade by position near the bottom, and Escape acts as a press on button2.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AchievementsPanel	:	PanelsBase	{
	
	public int visibleItems = 7;
	public int itemGap = 20;
	public float maxSpeed = 1;
	
	private int itemHeight = 130;
	
	public Transform itemPrefab;
	public Transform itemHolder;
	
	public Transform button1;
	public Transform button2;
	
	private Achievement[] achievements;
	
	private Transform[] items;
	private int topItemIndex = 0;
	
	private float visibleAreaHeight = 0;
	private float currentScrollPos = 0;
	private float totalHeight;
	
	private float fadeAreaTop;
	private float fadeAreaBottom;
	
	float _timeAtCurrentFrame;
	float _timeAtLastFrame = 0.0f;
	float deltaTime;
	
	Vector3 mouseDownPos;
	Vector3 touchEndPos;
	bool isMouseDown = false;
	
	public override void Awake()
	{
		animSpeed = 0.5f;
		
		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 512.0f*_panelSizeRatio, -260.0f);
		hiddenDestPos = new Vector3( 0, -768.0f, -260.0f);
		scaleToVisible = new Vector3(1.0f, 1.0f, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);

		// A ratio below 1 shows fewer rows, rounded down; for example, 7 rows at 0.8 gives 5.
		if (_panelSizeRatio < 1.0f)
			visibleItems = Mathf.FloorToInt(visibleItems * _panelSizeRatio);

		float visibleAreaY;
		
		// Each row takes 150 units, so with 7 rows both buttons sit at y = -1150, below the last
		// row.
		visibleAreaY = -visibleItems*150-100;
		Vector3 backButtonLocalPos = button1.localPosition;
		backButtonLocalPos.y = visibleAreaY;
		button1.localPosition = backButtonLocalPos;

		visibleAreaY = -visibleItems*150-100;
		Vector3 backButtonLocalPos2 = button2.localPosition;
		backButtonLocalPos2.y = visibleAreaY;
		button2.localPosition = backButtonLocalPos2;
	}
	
	public virtual void Start()
	{
		achievements = new Achievement[AchievementManager.GetInstance().achievements.Length];
		achievements = AchievementManager.GetInstance().GetAchievements();
		
		items = new Transform[visibleItems+1];
		
		for (int i=0;i<items.Length;i++)
		{
			if (i<achievements.Length-1)
			{
				items[i] = Instantiate(itemPrefab) as Transform;
				items[i].parent = itemHolder;
				items[i].localPosition = new Vector3(0, -(i+1)*(itemHeight+itemGap), 0);
				(items[i].GetComponent(typeof(AchievementItem)) as AchievementItem).Setup(i, achievements[i].name, achievements[i].description, achievements[i].IsReached(), achievements[i].GetCurrentProgressInPercent());
			}
		}
		
		(items[items.Length-1].GetComponent(typeof(AchievementItem)) as AchievementItem).SetAlpha(0.0f);

		// One pool slot is extra, so with 7 visible rows and 150 per row the band is 1200 high and
		// items wrap after moving that far.
		visibleAreaHeight = (visibleItems+1) * (itemHeight+itemGap);
		// Scroll range covers the rows that don't fit; for example, 20 achievements with 7 visible
		// gives 13*150 = 1950.
		totalHeight = (achievements.Length - visibleItems) * (itemHeight + itemGap);
		// With 7 rows, the fade starts at -1050 and ends at -1200, one row lower.
		fadeAreaTop = itemHeight + itemGap - visibleAreaHeight;
		fadeAreaBottom = fadeAreaTop - (itemHeight + itemGap);
	}
	
	public virtual void Update()
	{
		// Real time is used, so the measurement does not depend on Time.timeScale.
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;
		
		if (Input.touchCount == 1)
		{
			Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay (Input.GetTouch(0).position);
			touchEndPos = ray.origin;
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				mouseDownPos = ray.origin;
				isMouseDown = true;
			}
			
			if (isMouseDown)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
					isMouseDown = false;
			}
		}
			
		if (isMouseDown)
		{
			// Mouse input is used unless exactly one touch is active, in which case the touch
			// position replaces it.
			float mouseDragPos = tk2dCamera.Instance.camera.ScreenToWorldPoint(Input.mousePosition).y - mouseDownPos.y;
			
			if (Input.touchCount == 1)
			    mouseDragPos = touchEndPos.y - mouseDownPos.y;
			
			// The drag distance since the last frame becomes the speed, so the list follows the
			// pointer.
			maxSpeed = mouseDragPos;
		}
		else
			maxSpeed *= 0.95f;
		
		// Movement only continues when there are rows left below for a positive speed, or when
		// topItemIndex is not negative for a negative speed.
		if (	(	((topItemIndex + visibleItems) < achievements.Length) && (maxSpeed > 0)  )
			||	(	(topItemIndex >= 0) && (maxSpeed < 0)	)	)
		{
			
			if (isMouseDown)
			{
				// Resetting the anchor to the current pointer means the next frame measures only
				// new movement.
				mouseDownPos = tk2dCamera.Instance.camera.ScreenToWorldPoint(Input.mousePosition);
				if (Input.touchCount == 1)
					mouseDownPos = touchEndPos;
				maxSpeed = maxSpeed <= 150 ? maxSpeed : 150;
				maxSpeed = maxSpeed >= -150 ? maxSpeed : -150;
			}
			
			// These limits keep currentScrollPos between 0 and totalHeight by trimming the last
			// step.
			if (currentScrollPos + maxSpeed > totalHeight)
				maxSpeed = totalHeight - currentScrollPos;
			if (currentScrollPos + maxSpeed < 0)
				maxSpeed = 0 - currentScrollPos;
			
			currentScrollPos+=maxSpeed;
			for (int i=0;i<items.Length;i++)
			{
				float newY = items[i].localPosition.y + maxSpeed;
				AchievementItem item = items[i].GetComponent(typeof(AchievementItem)) as AchievementItem;
				
				// An item pushed above 0 wraps down by one band and takes the achievement that is
				// now visibleItems below the top, starting transparent.
				if (newY > 0)
				{
					newY -= visibleAreaHeight;
					topItemIndex++;
					if (topItemIndex + visibleItems <= (achievements.Length-1) && (topItemIndex >= 0))
					{
						item.Setup(topItemIndex+visibleItems, achievements[topItemIndex+visibleItems].name, achievements[topItemIndex+visibleItems].description, achievements[topItemIndex+visibleItems].IsReached(), achievements[topItemIndex+visibleItems].GetCurrentProgressInPercent());
						item.SetAlpha(0.0f);
					}
				}
				
				// An item pushed below the band wraps to the top and shows the new top achievement
				// at full alpha.
				if (newY < -visibleAreaHeight)
				{
					newY += visibleAreaHeight;
					topItemIndex--;
					if (topItemIndex + visibleItems <= (achievements.Length-1) && (topItemIndex >= 0))
					{
						item.Setup(topItemIndex, achievements[topItemIndex].name, achievements[topItemIndex].description, achievements[topItemIndex].IsReached(), achievements[topItemIndex].GetCurrentProgressInPercent());
						item.SetAlpha(1.0f);
					}
				}
				items[i].localPosition = new Vector3( items[i].localPosition.x, newY, items[i].localPosition.z);

				if (newY < fadeAreaTop)
				{
					// Alpha rises linearly across one row; for example, with 7 rows, y = -1125
					// gives (−1125+1200)/150 = 0.5.
					float fade = (newY - fadeAreaTop + (itemHeight + itemGap))/(itemHeight + itemGap);
					item.SetAlpha(fade);
				}
				else
				{
					if (item.fading) item.SetAlpha(1.0f);
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
			(button2.GetComponent(typeof(BasicButton)) as BasicButton).OnButtonPress();
	}
	
	public virtual void OnMouseDown()
	{

	}
	
	public virtual void OnMouseUp()
	{
		
	}
}
