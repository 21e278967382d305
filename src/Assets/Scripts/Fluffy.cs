using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class Fluffy : MonoBehaviour
{
	public float fireRate=0.1f;
	public int nuberOfFireballs=10;
	public float rotationStep=5;
	public int totalFliesToFire=10;							// Number of flies required to get a fireball
	public Transform firBallStartPos;
	public Transform fireball;
	public tk2dClippedSprite flyOMeterBar;
	public tk2dTextMesh flyOMeterLabel;
	public Transform particleAnchor;

	private int flies;										// The current score
	private bool isLoaded;									// Are we loaded and ready to fire
	private Tweener pulseAnim = null;						// The flashing animation Tweener
	private float startRotation;							// The angle to fire the balls
	private Vector3 startPosition;							// The offset position of the first ball
	private bool isFiring;									// Are we busy with the fire process
	private bool ableToFire;								// If not then we have not finished the fire process
	private float nextBallTime;								// Time of the next ball being fired
	private int fireballsFired;								// Counter to keep track of the number of balls done
	private bool fireProcessStarted=false;					// Have we pressed the button before the fire process is complete
	private tk2dAnimatedSprite fluffyAnimated;				// The animScript
	private UnityScript.Lang.Array clipQueue=new UnityScript.Lang.Array();	// The list of clips to use
	private string lastPlayedClip;							// The name of the last clip played
	private Transform practiceHand;							// For the first part of the first practice messages
	private bool isReadyButtonOnScreen;						// For after the first run is finished
	
	// singleton pattern
	[System.NonSerialized]
	static Fluffy Instance;
	public static Fluffy GetInstance()
	{
	  return Instance;  
	}
	
	// Use this for initialization
	public virtual void Awake () {
		// Set in Awake so other scripts' Start can find it; if a second Fluffy wakes, it replaces
		// the first.
		Instance = this;										// Make it a singleton
		GameManager gm = GameManager.GetInstance();
		// Without a GameManager the count starts at zero.
		if(gm!=null)
			flies=gm.GetFlies();
		else
			flies=0;											// Get the current score from the game manager
		isLoaded=false;											// We don't have enough ready for a fire yet
		isFiring=false;											// And we are definately not firing
		ableToFire=true;
		pulseAnim=null;
		fireProcessStarted=false;								// Nothing has been fired yet
		fireballsFired=0;										// Set the number of fireballs fired to zero
		lastPlayedClip="idle";
		isReadyButtonOnScreen=false;
		UpdateFlyOMeter();										// Set the correct amount on the panel and the spinny thing
	}
	
	// Use this for... erm... use
	public virtual void Start () {
		// A tk2dAnimatedSprite must be on this object, or the next line throws.
		fluffyAnimated = (tk2dAnimatedSprite)this.gameObject.GetComponent(typeof(tk2dAnimatedSprite));		// Set up the animation delegate
		fluffyAnimated.animationEventDelegate = PlayNextClipFromTheQueue;
		
		// Keep bobbing up and down.
		Holoville.HOTween.HOTween.To(transform, 0.42f,
				new TweenParms().Prop("localPosition", new Vector3(670, 225, -160)).Ease(EaseType.EaseInOutQuad).AutoKill(false).Loops(-1,LoopType.Yoyo)
			);
		// Keyed by the object's name; OnDestroy unregisters with the same key.
		TouchManager.GetInstance().RegisterCollider(this.gameObject.name,this.collider,new TouchCallback(OnColliderTouched));  // List to the collider to see if a touch is detected
		// Runs here rather than in Awake because the pulse tween needs fluffyAnimated, and a
		// stored count may already meet the threshold.
		CheckIfReadyToFire();
	}
	
	// Now for a function to play all the clips in the queue if there are more.  The final thing in the queue is always either fire or idle
	public virtual void PlayNextClipFromTheQueue(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// Checked first, so a fire frame launches fireballs without taking the next queued clip.
		if(frame.eventInfo=="StartTheFire")					// Start the fireballs
		{
			GameAudioManager.GetInstance().PlaySound("FLUFFY_FIRE", false);
			LaunchFireball();
		}
		else if(clipQueue.length>0)							// There is another clip to play
		{
			// Shift takes the oldest entry, so queued clips play in the order they were added.
			lastPlayedClip=((string)clipQueue.Shift());
			fluffyAnimated.Stop();
			fluffyAnimated.Play(lastPlayedClip);			// Play the next clip
		}
		else if(lastPlayedClip!="idle")						// Should now be back to the idle clip
		{
			lastPlayedClip="idle";
			fluffyAnimated.Stop();
			fluffyAnimated.Play("idle");
		}
	}
	
	// For forcing the fire clip when pressed
	public virtual void PlayClipForce(string clipName)
	{
		lastPlayedClip=clipName;
		fluffyAnimated.Stop();
		fluffyAnimated.Play(lastPlayedClip);
	}

	// Code to add a clip to the Queue for playback using a single clip String
	public virtual void PlayClip(string clipName)
	{
		clipQueue.Add(clipName);							// Add to the queue to play	
	}
	

	// Code to add a clip to the Queue for playback using an array
	public virtual void PlayClip(UnityScript.Lang.Array clipNames)
	{
		// Picks 0 to 100 and wraps it into range. With two clips, 51 of the 101 values pick the
		// first. The array must not be empty, or the modulo throws.
		string clipToPlay=(string)clipNames[Mathf.RoundToInt(Random.value*100) % clipNames.length];
		clipQueue.Add(clipToPlay);
	}
	
	// Here we handle the issuing of the fireballs
	public virtual void FixedUpdate () {
		// Lets see if we should shoot a ball
		if(isFiring && Time.fixedTime>nextBallTime)
		{
			// Ball n goes at startRotation + n*rotationStep. With 10 balls and a step of 5 the
			// spread is aim-15 to aim+30.
			ShootFireball(startRotation+fireballsFired*rotationStep,firBallStartPos.position);		// Fire a fireball using the stepping rotation and the offset stuff
			fireballsFired++;
			// Only after the last ball can the button fire again, and flies may play the eating
			// clip again.
			if(fireballsFired>=nuberOfFireballs)
			{
				isFiring=false;																	// Nothing no more
				fireProcessStarted=false;
				ableToFire=true;																// Ready to fire again
			}
			// Set after every shot, so with a fireRate of 0.1 ten balls take about a second.
			nextBallTime=Time.fixedTime+fireRate;												// Set the next shoot time
		}
	}
	
	// This is purely for cheat codes as it adds an amount to the total FlyOMeter count
	public virtual void AddSomeFlies(int amount)
	{
		// AddToFlies adds the last one, so the net change is amount. For example, 5 gives +4 then
		// +1.
		flies+=(amount-1);							// This is more helpful if we know that we are going to add one at the end anyway.
		AddToFlies();								// Through in all the extra stuff
	}
	
	// Called when a fly is eaten to increase the totals
	// And also to start the flash if there are enough
	public virtual void AddToFlies()
	{
		flies+=1;
		GameManager.GetInstance().SetNumberOfFlies(flies);
		UpdateFlyOMeter ();
		CheckIfReadyToFire ();
	}
	
	// Check if there are enough flies to turn the Flashy stuff on
	public virtual void CheckIfReadyToFire()
	{
		// isLoaded keeps the ready sound and pulse tween to once per load.
		if(flies>=totalFliesToFire && !isLoaded)					// Ready to fire
		{
			isLoaded=true;
			GameAudioManager.GetInstance().PlaySound("FLUFFY_READY", false);
			pulseAnim=Holoville.HOTween.HOTween.To(fluffyAnimated, 0.5f, 
				new TweenParms().Prop("color",new Color(0.8f,0.7f,0.7f,1.0f)).Ease(EaseType.EaseInOutQuad).AutoKill(false).Loops(-1,LoopType.Yoyo)
				);
			if(Spawn.GetInstance().currentPlayState==PlayState.PRACTICE_FLUFFY) 
				practiceHand=PanelManager.GetInstance().InitHand("Cheerleader",HandDirections.BL,new Vector3(0,0,-10),0);			// Point to us
		}
	}
	
	// Turns off the flashing animation if not enough flies
	public virtual void KillAnim()
	{
		// After firing with surplus, e.g. 25 flies less 10 leaves 15, this does nothing. The pulse
		// keeps going and another fire is allowed.
		if(pulseAnim!=null && flies<totalFliesToFire)
		{
			pulseAnim.Kill();
			pulseAnim=null;
			Holoville.HOTween.HOTween.To(fluffyAnimated, 0.5f, new TweenParms().Prop("color",new Color(1.0f,1.0f,1.0f,1.0f)).Ease(EaseType.EaseInOutQuad));
			isLoaded=false;
		}
	}

	// These two functions are used only in cheat codes to set the current number of flies
	public virtual void SetFlies(int num)
	{
		// AddToFlies adds one back, so flies ends at num and the save, meter and ready check all
		// run.
		flies=num-1;
		AddToFlies();
	}
	
	public virtual int GetFlies()
	{
		return flies;
	}
	
	// Updates the flies current and required in the hud
	public virtual void UpdateFlyOMeter()
	{
		flyOMeterLabel.text=flies.ToString();
		flyOMeterLabel.Commit();
		
		// For example, 5 of 10 flies fills half the bar; any surplus is clamped to full.
		float fillRatio=(((float)flies)/totalFliesToFire);
		if(fillRatio>1)
			fillRatio=1.0f;
		
		flyOMeterBar.ClipRect=new Rect(0,0,1.0f,fillRatio);
	}


	// This is redundant as we use the collider event
	public virtual void OnMouseDown()
	{
	}
	
	// When you finally launch them
	public virtual void OnMouseDownHandler()
	{
		// Firing only works on days 3 to 39 inclusive.
		if(GameManager.GetInstance().dayCount<3 || GameManager.GetInstance().dayCount>39)
			return;						// As we are not using this component
		if(Spawn.GetInstance().currentPlayState==PlayState.PLAYING || Spawn.GetInstance().currentPlayState==PlayState.BOSS || Spawn.GetInstance().currentPlayState==PlayState.FINAL_BOSS || Spawn.GetInstance().currentPlayState==PlayState.PRACTICE_FLUFFY)
			if (isLoaded && isFiring==false && ableToFire && GameManager.GetInstance().State!=GameManager.GameState.PAUSED) 		// Fire if possible, not from under a panel
			{
				// Must come before KillAnim, which checks the reduced count.
				flies-=totalFliesToFire;						// Reduce the store of flies										
				KillAnim();										// Stop the fluffy flashing										
				// The fire clip's "StartTheFire" frame event calls LaunchFireball, so nothing
				// launches until that frame plays.
				PlayClipForce("fire");							// Play the fire clip
				// Fly reads this through FireInProgress to skip the eating clip while firing.
				fireProcessStarted=true;						// necessary for Fly !StillAlive messages telling the flies to err.... do nothing
				ableToFire=false;								// Stop being pressed
				UpdateFlyOMeter();								// Update the numbers
				GameManager.GetInstance().SetNumberOfFlies(flies);	// So that we can start flashing when we resume the game
				ParticleFX.GetInstance().PlayParticleEffect("FLUFFY_FLY_DISPLAY",particleAnchor.position-new Vector3(0,0,10),0,null);		// Add a parcticle effect
				if(Spawn.GetInstance().currentPlayState==PlayState.PRACTICE_FLUFFY)		// Do practice logic
				{
					// The ready button and its hand are shown only once per instance.
					if(!isReadyButtonOnScreen)								// Show the ready button
					{
						isReadyButtonOnScreen=true;
						Spawn.GetInstance().DisplayReadyButton();
						Transform hand=PanelManager.GetInstance().InitHand("ReadyButton",HandDirections.TL,new Vector3(0,0,-10),10);
						if(hand!=null)														// Make it swing
						{
							PointingHand pointingHand=(PointingHand)hand.GetComponent(typeof(PointingHand));
							if(pointingHand!=null)
								pointingHand.SetupShowHideCycle(5,20);
						}
					}

					if(practiceHand!=null)													// Destroy the "PointToFluffy" hand
					{
						Destroy(practiceHand.gameObject);
						practiceHand=null;													// Goodbye
					}
				}
			}
	}
	
	// Start a cycle
	public virtual void LaunchFireball()
	{
		// Work out the rotation of the cannon
		GameObject[] balloons = GameObject.FindGameObjectsWithTag("balloon");
		// With no balloons, aim at y 1200.
		Vector3 highestBalloonPosn=new Vector3(0,1200,0);			// default out of range
		if(balloons.Length>0)
		{	
			// Starting at y 0 ignores balloons below 0. If none qualify, the aim stays at the
			// origin, then becomes (0,180,0).
			highestBalloonPosn=new Vector3(0,0,0);									// Tring to go up this axis
			for(int i=0;i<balloons.Length;i++)										// Go through all the balloons and find the highest one
				if(highestBalloonPosn.y<balloons[i].transform.position.y)
					if(balloons[i].transform.position.y<1200)							// Not if too high
						highestBalloonPosn=balloons[i].transform.position;				// This is the one
		}
		
		highestBalloonPosn.y+=180;						// Need to point slightly higher
		
		// Ok, we have where we are aiming
		Vector3 startPos=firBallStartPos.position;					// Where we are starting from
		Vector3 diff=highestBalloonPosn-startPos;					// Work out the vector
		// Degrees counterclockwise from +x; straight up is 90.
		float rotationAng=(Mathf.Atan2(diff.y,diff.x)*Mathf.Rad2Deg);// Calc the angle
		
		// Set the launch globals
		startRotation=rotationAng-15;							// Peg off max safe arc of either 15
		startPosition=startPos;
		nextBallTime=Time.fixedTime+fireRate;
		fireballsFired=0;
		isFiring=true;
	}
	
	// Launch one fireball	Called multiple time to discharge all balls
	public virtual void ShootFireball(float rotation,Vector3 startPos)
	{
		// Rotates +x about z by rotation degrees, so 90 points up.
		Vector3 dir=Quaternion.Euler(new Vector3( 0, 0, rotation ))*Vector3.right;   	// Works out a normal vector with the correct angle
	    dir.Normalize(); 																// Do I need to do this as already normal?  oh well...

		Transform newBone=(Transform)Instantiate(fireball,startPos,Quaternion.identity);// Make a new one
		newBone.eulerAngles=new Vector3(0,0,rotation+90);							// Face the direction of travel + 90 degrees	
		// The fireball prefab needs a Rigidbody; speed is 500 units per second.
		newBone.rigidbody.velocity=dir*500;											// giv'it velocity but nto too much...
	}
	public virtual bool FireInProgress()
	{
		return fireProcessStarted;
	}	
	
	// If we have to blow it up...
	public virtual void OnDestroy()
	{
		TouchManager.GetInstance().UnregisterCollider(this.gameObject.name);			//   Clean up
	}

	internal void OnColliderTouched(Touch t)
	{
		OnMouseDownHandler();
	}

	// Passes a touch on the collider to the handler
	private class TouchCallback : Boo.Lang.ICallable
	{
		private System.Action<Touch> handler;

		public TouchCallback(System.Action<Touch> handler)
		{
			this.handler=handler;
		}

		public object Call(object[] args)
		{
			// The first argument must be a Touch, or the cast throws.
			handler((Touch)args[0]);
			return null;
		}
	}
}
