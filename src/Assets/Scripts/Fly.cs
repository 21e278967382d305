using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class Fly : MonoBehaviour
{
	public float baseVerticalSpeed=100;					//vertical pixels per second
	public float horizontalSpeedChangeRate=1.5f;		//rate of change in pixels per second, per second
	public float maxHorizontalSpeed=150;				//maximum horizontal speed
	public Tweener flyTween;							//Tween engine
	
	
	Transform	target;									//the target object to seek
	float		destXSpeed;								//the horizontal speed we are heading towards
	float		currentXSpeed=1;						//current horizontal speed
	float		startXSpeed=1;							//ignore this
	float		timeToSpeedChange;						//how long until we need to adjust horiztonal speed
	float		duration=1;								//ignore this
	bool		isActive;								//is it travelling up
	int			sound=0;								//ignore this
	int			escapeHeight;							// Initialised in the Awake function.
	
	public virtual void Awake () 
	{
		isActive=true;
		sound=0;
		// For example, a ratio of 1 gives 1568; the result is truncated to int.
		escapeHeight=(int)(1536 * PanelManager.GetInstance().panelSizeRatio +32);
		flyTween=null;		
	}
	
	// Use this for initialization
	public virtual void Start () {
		 target = GameObject.Find("mouthPos").transform;
	}

	// Handle Speed adjustments - every second do something different
	public virtual void FixedUpdate()
	{
		if(isActive)
		{
			if(Time.time>timeToSpeedChange)
			{
				//Speeds of horiztonal drift
				duration=0.1f+Random.value*1.8f;			//async stepping of speed changes
				timeToSpeedChange=Time.time+duration;		//so that it's not tooooo predictable	
				// Starting from the last target keeps the speed continuous across phases.
				startXSpeed=destXSpeed;						//These two lines can go if we do this the old-skool way...
				// The range is 1-max to 1+max, so -149 to 151 with the default 150.
				destXSpeed=1+Random.value*maxHorizontalSpeed*2-(maxHorizontalSpeed);	//Work out our next horiztonal speed adjustments
				sound++;
				// Buzzes on every fifth speed change.
				if(sound==5)								//Resultant sounds are horrendous so lets just do some of them
				{
					sound=0;
					GameAudioManager.GetInstance().PlaySound("FLY_BUZZING", false);
				}
				// Only tested at speed changes, so removal can lag up to 1.9 seconds.
				if(this.transform.position.y>escapeHeight)	// Catch flies flying off the top and delete..  should be just off screen now we can see it.
					Destroy(this.gameObject);
			//Linear interpolation function to work out horizontal position
			}
			float dx=(destXSpeed-startXSpeed);
			// ts runs from 0 to duration, moving the speed from startXSpeed to destXSpeed. Halfway
			// through, the speed is their mean.
			float ts=(duration-(timeToSpeedChange-Time.time));
			currentXSpeed=((dx/duration)*ts)+startXSpeed;
		}
	}


	// Update is called once per frame
	public virtual void Update () {
		if(isActive)
		{
			// Move the transform using the above Horizontal (calculated in fixed update) and a vertical speed
			Vector3 pos=transform.position;
			pos.y=transform.position.y + baseVerticalSpeed*Time.deltaTime;
			transform.position=pos;
			pos=transform.position;
			pos.x = transform.position.x + currentXSpeed*Time.deltaTime;
			transform.position=pos;
		}
	}
	
	public virtual void KillIt()		// When we are eaten by Fluffy
	{
		GameObject cheerleader=GameObject.Find("Cheerleader");
		// Returning here leaves isActive true, so the fly keeps flying.
		if(cheerleader==null || target==null)		// Something has gone wrong, abort killsequence
			return;
		isActive=false;
		
		GameAudioManager.GetInstance().PlaySound("FLY_HIT", false);

		// Travels at 1600 units per second; 800 away takes 0.5 seconds.
		float eatSpeed=Vector3.Distance(this.transform.position,target.position) /1600;
		bool hasEaten=false;											// Lets not allow double eating
		flyTween=Holoville.HOTween.HOTween.To(transform, eatSpeed , 
			new TweenParms().Prop("position",target.position).OnUpdate(delegate () {			// Do tween
				// When eatSpeed is under 0.5 the threshold is negative, so this triggers on the
				// first update. hasEaten stops it repeating.
				if(flyTween.elapsed> (eatSpeed-0.5f) && !hasEaten)		// We are about 0.5 seconds away from the mouth
				{
					if(((Fluffy)cheerleader.GetComponent(typeof(Fluffy))).FireInProgress()==false)	// Not if thefire event is triggered. just die quietly
					{
					 	((Fluffy)cheerleader.GetComponent(typeof(Fluffy))).PlayClipForce("eating");
						GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array((IEnumerable)new string[] { "FLUFFY_GULP1", "FLUFFY_GULP2" }), false);
					}
					hasEaten=true;
				}
			}).OnComplete(FeedTheDragon));			// Call Feed function
	}
	
	public virtual bool StillAlive()		// With this we can test to see if a fly has been killed
	{
		return isActive;
	}

	public virtual void FeedTheDragon()		// This is the function that is called when not active and the tween completes to add the fly to the count and destroy itself
	{
		((Fluffy)GameObject.Find("Cheerleader").GetComponent(typeof(Fluffy))).AddToFlies();		// Add one to the Fluffy 'balance'
		Destroy(this.gameObject);															//So --> Long --> And thanks for all the flies!!!
	}
	
	public virtual void OnDestroy()
	{
		// Killing the tween stops OnUpdate and OnComplete running after this object is gone.
		if(flyTween!=null)
			flyTween.Kill();
	}
}
