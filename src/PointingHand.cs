/*
 * A hint hand that is spawned as a hidden child. Once started, it becomes visible and moves back
 * and forth between a corner offset and this object's origin with a looping HOTween that runs on
 * real time. Awake instantiates handObject, makes it transparent, and lays it out for
 * handDirection. StartTheAction begins pointing at once or after a delay through a coroutine. If
 * SetupShowHideCycle was called, Update uses the real-time clock to switch the hand's alpha
 * between shown and hidden phases while it points. StopPointing, which also runs on destroy, hides
 * the hand and kills the tween.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A SIMPLE HOTween for a pointing hand
/// </summary>

[System.Serializable]
public class PointingHand : MonoBehaviour {

    public Transform handObject;
    public HandDirections handDirection;
    protected Transform hand;
    protected tk2dSprite handSprite;
    
    /// <summary>
    /// Created with AutoKill off, so it outlives its loops and is killed explicitly in
    /// StopPointing.
    /// </summary>
    private Holoville.HOTween.Tweener pointingTween;
    private float delayToStart;
    private bool isPointing;
    private float pointingTime;
    private float timeToShow;
    private float timeToHide;
    private float shownDuration;
    private float hiddenDuration;
    /// <summary>
    /// Update skips the show/hide toggling unless SetupShowHideCycle set this.
    /// </summary>
    private bool hasShowHideCycle;
    
    // For Update Delta
    private float _timeAtCurrentFrame;
    private float _timeAtLastFrame;
    private float deltaTime;
    
    public virtual void Awake()
    {
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        _timeAtLastFrame = _timeAtCurrentFrame;

        hand = (Transform)Instantiate(this.handObject, this.transform.position, Quaternion.identity);
        hand.parent = this.transform;
        Vector3 tempPosition = hand.localPosition;
        tempPosition.z = -10;
        hand.localPosition = tempPosition;

        handSprite = (tk2dSprite)hand.GetComponent(typeof(tk2dSprite));
        Color tempColor = handSprite.color;
        tempColor.a = 0;
        // Alpha 0 keeps the hand hidden until StartPointing.
        handSprite.color = tempColor;

        SetupHand(handDirection);
        isPointing = false;
        hasShowHideCycle = false;
    }
    
    public virtual void SetupHand(HandDirections hDir)
    {
        // Each case mirrors the hand through scale, rotates it, and places it 125 units out on
        // both axes; the tween in StartPointing then moves it toward local (0,0,0). Any other
        // value leaves the placement from Awake.
        switch(hDir)
        {
            case HandDirections.TL:
                Vector3 tempVect = this.hand.localScale;
                tempVect.x = 1;
                this.hand.localScale = tempVect; 
                tempVect = this.hand.localScale;
                tempVect.y = 1;
                this.hand.localScale = tempVect; 
                this.hand.eulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
                this.hand.localPosition = new Vector3(125f, -125f, 0f);
                break;
            case HandDirections.TR:
                tempVect = this.hand.localScale;
                tempVect.x = 1;
                this.hand.localScale = tempVect; 
                tempVect = hand.localScale;
                tempVect.y = -1;
                this.hand.localScale = tempVect; 
                this.hand.eulerAngles = new Vector3(0.0f, 0.0f, -90.0f);
                this.hand.localPosition = new Vector3(-125f, -125f, 0f);
                break;
            case HandDirections.BR:
                tempVect = this.hand.localScale;
                tempVect.x = -1;
                this.hand.localScale = tempVect; 
                tempVect = this.hand.localScale;
                tempVect.y = 1;
                this.hand.localScale = tempVect; 
                this.hand.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                this.hand.localPosition = new Vector3(-125f, 125f, 0f);
                break;
            case HandDirections.BL:
                tempVect = this.hand.localScale;
                tempVect.x = 1;
                this.hand.localScale = tempVect; 
                tempVect = this.hand.localScale;
                tempVect.y = 1;
                this.hand.localScale = tempVect; 
                this.hand.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
                this.hand.localPosition = new Vector3(125f, 125f, 0f);
                break;
            default:
                break;
        }
    }

    public virtual void StartTheAction(float delay)
    {
        if(delay > 0)
        {
            this.delayToStart = delay;
            StartCoroutine(DelayedStart());
        }
        else
        this.StartPointing();
    }
    
    public virtual IEnumerator DelayedStart()
    {
        // WaitForSeconds uses scaled time, unlike the tween and the show/hide cycle, which run on
        // real time.
        yield return new WaitForSeconds(this.delayToStart);
        this.StartPointing();        
    }

    public virtual void StartPointing()
    {
        Color tempColor = handSprite.color;
        tempColor.a = 1.0f;
        handSprite.color = tempColor;
        // A half-second ease in and out to the local origin, looping forever in both directions
        // and updated independently of the time scale.
        pointingTween = Holoville.HOTween.HOTween.To(this.hand, .5f, new Holoville.HOTween.TweenParms().Prop("localPosition",new Vector3(0f, 0f, 0f) ).Ease(Holoville.HOTween.EaseType.EaseInOutQuad).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).AutoKill(false).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
        this.isPointing = true;
        this.pointingTime = 0;        
        // The cycle restarts from zero: the hand hides after shownDuration and shows again after
        // shownDuration plus hiddenDuration.
        this.timeToHide = this.shownDuration;
        this.timeToShow = this.shownDuration + this.hiddenDuration;
    }
    
    public virtual void StopPointing()
    {
        Color tempColor = handSprite.color;
        tempColor.a = 0;
        handSprite.color = tempColor;
        this.isPointing = false;
        // The null check covers stopping before StartPointing ever ran, as happens from OnDestroy.
        if(pointingTween != null) pointingTween.Kill();
    }
    
    public virtual void SetupShowHideCycle(float sDuration, float hDuration)
    {
        this.hasShowHideCycle = true;
        // StartPointing recomputes both deadlines from the durations, so these two values matter
        // only until then.
        this.timeToShow = sDuration + hDuration;
        this.timeToHide = sDuration;
        this.shownDuration = sDuration;
        this.hiddenDuration = hDuration;
    }
    
    public virtual void Update()
    {
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;
        
        if(isPointing && hasShowHideCycle)
        {
            this.pointingTime += deltaTime;
            // Example: with 2 s shown and 1 s hidden, the hand hides just after 2 s and the next
            // hide moves to about 5 s; it shows just after 3 s and the next show moves to about 6
            // s.
            if(this.pointingTime > this.timeToHide)
            {
                this.timeToHide = this.pointingTime + this.hiddenDuration + this.shownDuration;
                Color tempC = handSprite.color;
                tempC.a = 0;
                handSprite.color = tempC;
            }
            if(this.pointingTime > this.timeToShow)
            {
                this.timeToShow = this.pointingTime + this.hiddenDuration + this.shownDuration;
                Color tempC = handSprite.color;
                tempC.a = 1.0f;
                handSprite.color = tempC;
            }
        }
    }
    
    public virtual void OnDestroy()
    {
        StopPointing();
    }
}
