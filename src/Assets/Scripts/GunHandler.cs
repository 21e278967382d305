/*
 * Drives a drag-to-aim gun that fires arrows. A press records a start point and the gun's current
 * rotation. Each frame of the drag turns the parent gun transform in proportion to the pull
 * length, and release fires through FireArrow and LaunchArrow. Firing takes ammunition from
 * GameManager and switches the arrow type when the current one runs out. Update also re-arms the
 * gun after reloadRate and, once reTurnDelay has passed with nothing held, eases the gun back
 * toward zero rotation. Touches arrive through TouchManager: in control mode 0 a collider callback
 * claims a finger, and in other modes Update claims any global finger.
 */
using System;

[Serializable]
public class GunHandler : UnityEngine.MonoBehaviour {
  /// <summary>
  /// Prefabs indexed by arrow type; normal, fire, metal and heavy use index 5 + type for their
  /// upgraded versions, while multi always uses its base index.
  /// </summary>
  public UnityEngine.Transform[] arrows;
  public UnityEngine.Transform loadedArrowSprite;
  public string normalArrowSprite;
  public string multiArrowSprite;
  public string fireArrowSprite;
  public string metalArrowSprite;
  public string heavyArrowSprite;
  public string normalUpgrArrowSprite;
  public string multiUpgrArrowSprite;
  public string fireUpgrArrowSprite;
  public string metalUpgrArrowSprite;
  public string heavyUpgrArrowSprite;
  public tk2dBaseSprite laserGuide;
  /// <summary>
  /// World-space ray origin where the current pull began; it is also the reference for the 50-unit
  /// fire threshold.
  /// </summary>
  private UnityEngine.Vector3 mouseDownPos;
  private UnityEngine.Vector3 touchEndPos;
  private bool isMouseDown;
  /// <summary>
  /// Gun rotation captured at press time; drag rotation is added on top of it every frame.
  /// </summary>
  private UnityEngine.Vector3 savedRotation;
  private UnityEngine.Transform gun;
  private GameManager Manager;
  private Spawn Spawner;
  private RadioGroup radioGroupScript;
  /// <summary>
  /// Clamped pull length divided by 250, so it lies in (0.04, 1] whenever it is set.
  /// </summary>
  private float rotateRatio;
  private float reloadRate;
  private float reTurnDelay;
  private float nextFireTime;
  private float reTurnTime;
  private bool readyToFire;
  private tk2dBaseSprite loadedArrowSpriteBase;
  private int normalId;
  private int doubleId;
  private int fireId;
  private int metalId;
  private int heavyId;
  private int normalUpgrId;
  private int doubleUpgrId;
  private int fireUpgrId;
  private int metalUpgrId;
  private int heavyUpgrId;
  private Holoville.HOTween.Tweener laserTween;
  /// <summary>
  /// -1 means no finger is being tracked; it is reset on release and checked on destroy.
  /// </summary>
  private int fingerId;
  private UnityEngine.Touch touch;
  private bool practiceHandDestroyed;
  /// <summary>
  /// Defaults: a 0.5 s reload, a 2 s wait before the gun swings back, and armed from the start.
  /// </summary>
  public GunHandler() {
    this.reloadRate = 0.5f;
    this.reTurnDelay = 2f;
    this.readyToFire = true;
  }
  public virtual void Start() {
    this.gun = this.gameObject.transform.parent;
    // Manager must be assigned before SetControlMode and LoadNewArrow below, because both read it.
    this.Manager = GameManager.GetInstance();
    this.Spawner = Spawn.GetInstance();
    this.radioGroupScript = ((RadioGroup)((UnityEngine.GameObject.Find("ArrowButtonContainer")).GetComponent(typeof(RadioGroup))));
    this.loadedArrowSpriteBase = ((tk2dBaseSprite)((this.loadedArrowSprite).GetComponent(typeof(tk2dBaseSprite))));
    // An empty sprite name yields id -1 instead of a lookup; the same rule applies to every id
    // below.
    this.normalId = ((this.normalArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.normalArrowSprite));
    this.doubleId = ((this.multiArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.multiArrowSprite));
    this.fireId = ((this.fireArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.fireArrowSprite));
    this.metalId = ((this.metalArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.metalArrowSprite));
    this.heavyId = ((this.heavyArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.heavyArrowSprite));
    this.normalUpgrId = ((this.normalUpgrArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.normalUpgrArrowSprite));
    this.doubleUpgrId = ((this.multiUpgrArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.multiUpgrArrowSprite));
    this.fireUpgrId = ((this.fireUpgrArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.fireUpgrArrowSprite));
    this.metalUpgrId = ((this.metalUpgrArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.metalUpgrArrowSprite));
    this.heavyUpgrId = ((this.heavyUpgrArrowSprite).Length <= 0 ? -1 : this.loadedArrowSpriteBase.GetSpriteIdByName(this.heavyUpgrArrowSprite));
    // The laser guide starts fully transparent until ShowLaserGuide fades it in.
    UnityEngine.Color guideColor = this.laserGuide.color;
    guideColor.a = 0;
    this.laserGuide.color = guideColor;
    this.SetControlMode(this.Manager.GetControl());
    this.fingerId = -1;
    this.LoadNewArrow();
    this.practiceHandDestroyed = false;
  }
  public virtual void OnDestroy() {
    TouchManager.GetInstance().UnregisterCollider(this.gameObject.name);
    // If the object is destroyed mid-drag, the TouchManager tracker for that finger is stopped so
    // it does not outlive this component.
    if ((this.fingerId != -1)) {
      TouchManager.GetInstance().StopTracking(this.fingerId);
    }
    
  }
  /// <summary>
  /// Mode 0 registers this object's collider so touches on the gun start tracking. Any other mode
  /// unregisters it and lets Update pick up a global finger instead.
  /// </summary>
  public virtual void SetControlMode(int mode) {
    if ((mode != 0)) {
      TouchManager.GetInstance().UnregisterCollider(this.gameObject.name);
    }
    else {
      TouchManager.GetInstance().RegisterCollider(this.gameObject.name, this.collider, new TouchCallable(this.StartTouchTracking));
    }
    
  }
  public virtual void StartTouchTracking(UnityEngine.Touch touch) {
    // Claims the touching finger only when none is tracked, no pull is in progress, and the game
    // is neither paused nor in transition.
    if ((((this.fingerId == -1) && !this.isMouseDown) && (this.Manager.State != GameManager.GameState.PAUSED) && (this.Manager.State != GameManager.GameState.PAUSED) && (GameManager.GetInstance().State != GameManager.GameState.TRANSITION))) {
      this.fingerId = touch.fingerId;
    }
    
  }
  public virtual void Update() {
    if ((this.Spawner.currentPlayState == PlayState.PAUSED)) {
      return;
    }
    
    // Reload: once Time.time passes nextFireTime, the gun re-arms and LoadNewArrow slides the next
    // arrow in.
    if (((!this.readyToFire && !(this.nextFireTime >= UnityEngine.Time.time)))) {
      this.readyToFire = true;
      this.LoadNewArrow();
    }
    
    UnityEngine.Ray ray;
    if ((UnityEngine.Input.touchCount > 0)) {
      // In non-zero control modes, a touch anywhere on screen can start a pull.
      if ((((this.fingerId == -1) && !this.isMouseDown) && (this.Manager.State != GameManager.GameState.PAUSED) && (this.Manager.GetControl() != 0))) {
        this.fingerId = TouchManager.GetInstance().GetGlobalFingerId();
      }
      
      // A tracked finger with no pull yet: the release callback is registered and the pull starts
      // at the touch point. DownHandler sets isMouseDown, which keeps this from repeating on later
      // frames.
      if ((((this.fingerId != -1) && !this.isMouseDown))) {
        TouchManager.GetInstance().SetCallbackForTracker(this.fingerId, new TouchCallable(this.UpHandlerTouch));
        this.DownHandlerTouch(TouchManager.GetInstance().GetTouchForFingerId(this.fingerId));
      }
      
      if ((((this.fingerId != -1) && this.isMouseDown))) {
        // While pulling, the finger's screen position is converted to a world point for the aim
        // math below.
        ray = tk2dCamera.Instance.camera.ScreenPointToRay(TouchManager.GetInstance().GetTouchForFingerId(this.fingerId).position);
        this.touchEndPos = ray.origin;
      }
      
    }
    
    if (this.isMouseDown) {
      UnityEngine.Vector3 aim, pullStart, pullEnd;
      aim = default(UnityEngine.Vector3);
      pullStart = default(UnityEngine.Vector3);
      pullEnd = default(UnityEngine.Vector3);
      // Non-zero modes measure the aim from the gun itself; mode 0 measures it from the press
      // point.
      if ((this.Manager.GetControl() != 0)) {
        pullStart = this.gun.position;
      }
      else {
        pullStart = this.mouseDownPos;
      }
      
      // Defaults to the mouse position; the stored touch point replaces it whenever a finger is
      // tracked.
      pullEnd = tk2dCamera.Instance.camera.ScreenPointToRay(UnityEngine.Input.mousePosition).origin;
      if ((this.fingerId != -1)) {
        pullEnd = this.touchEndPos;
      }
      
      // Z is zeroed so every distance and angle below is purely 2D.
      pullEnd.z = 0;
      pullStart.z = 0;
      this.mouseDownPos.z = 0;
      aim = (pullEnd - pullStart);
      float pullLength = UnityEngine.Vector3.Distance(new UnityEngine.Vector3(0, 0, 0), aim);
      // In non-zero modes the aim is negated, so the gun points away from the drag. For example,
      // pullEnd minus gun = (100, 0) gives aim (-100, 0), or 180°. The pull strength is still
      // measured from the press point, not from the gun.
      if ((this.Manager.GetControl() != 0)) {
        aim = -aim;
        UnityEngine.Vector3 pull = pullEnd - this.mouseDownPos;
        pullLength = UnityEngine.Vector3.Distance(new UnityEngine.Vector3(0, 0, 0), pull);
      }
      
      // Pulls of 10 units or less are ignored. Longer pulls are capped at 250, so a 125-unit pull
      // gives rotateRatio 0.5, and the gun turns half of the aim angle on top of savedRotation.
      if ((!(pullLength <= 10))) {
        pullLength = ((pullLength <= 250.0f) ? (pullLength) : (250.0f));
        this.rotateRatio = (pullLength / 250);
        // Rotating the aim by -savedRotation makes the added angle relative to the orientation the
        // gun had when the pull began.
        aim = (UnityEngine.Quaternion.Euler(0, 0, -this.savedRotation.z) * aim);
        this.gun.eulerAngles = (new UnityEngine.Vector3(0, 0, UnityEngine.Mathf.Atan2(aim.y, aim.x) * UnityEngine.Mathf.Rad2Deg) * this.rotateRatio + this.savedRotation);
        // eulerAngles.z reads back in [0, 360). Any value in (5, 180) is clamped to 5, which caps
        // the upward swing.
        if ((!(this.gun.eulerAngles.z < 0))) {
          if ((!(this.gun.eulerAngles.z >= 180))) {
            if ((!(this.gun.eulerAngles.z <= 5))) {
              UnityEngine.Vector3 angles = this.gun.eulerAngles;
              angles.z = 5;
              this.gun.eulerAngles = angles;
            }
            
          }
          
        }
        
        // Values in (180, 285) are clamped to 285, so the gun stays between -75° and +5°.
        if ((!(this.gun.eulerAngles.z >= 360))) {
          if ((!(this.gun.eulerAngles.z <= 180))) {
            if ((!(this.gun.eulerAngles.z >= 285))) {
              UnityEngine.Vector3 angles = this.gun.eulerAngles;
              angles.z = 285;
              this.gun.eulerAngles = angles;
            }
            
          }
          
        }
        
        // The loaded sprite shifts along local x by half the clamped pull; a 200-unit pull gives x
        // = 100. UpHandler resets this to 0.
        UnityEngine.Vector3 localPos = this.transform.localPosition;
        localPos.x = (pullLength / 2);
        this.transform.localPosition = localPos;
      }
      
    }
    else {
      // Not held: once reTurnTime has passed, the gun eases toward 0 each frame. Angles above 180
      // close 10% of their gap to 360 (300 becomes 306), and the rest are divided by 1.1 (5
      // becomes about 4.55).
      if ((!(this.gun.eulerAngles.z == 0) && !(this.reTurnTime >= UnityEngine.Time.time))) {
        float angle = this.gun.eulerAngles.z;
        if ((!(angle <= 180))) {
          angle = (angle + (360 - angle) / 10);
        }
        else {
          angle = (angle / 1.1f);
        }
        
        // Snaps to exactly 0 near either end of the range, so the easing does not continue
        // forever.
        if (((UnityEngine.Mathf.Abs(angle) < 0.1f) || !(UnityEngine.Mathf.Abs(angle) <= 359.9f))) {
          angle = 0;
        }
        
        this.gun.eulerAngles = new UnityEngine.Vector3(0, 0, angle);
      }
      
    }
    
  }
  public virtual void OnMouseDown() {
  }
  public virtual void OnMouseUp() {
  }
  public virtual void DownHandlerTouch(UnityEngine.Touch touch) {
    UnityEngine.Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(touch.position);
    this.DownHandler(ray.origin);
  }
  public virtual void UpHandlerTouch(UnityEngine.Touch touch) {
    // Tracking state is cleared before the early return, so a cancelled or paused release still
    // frees the gun for the next touch but fires nothing.
    this.isMouseDown = false;
    this.fingerId = -1;
    if (((touch.phase == UnityEngine.TouchPhase.Canceled) || (GameManager.GetInstance().State == GameManager.GameState.PAUSED) || (GameManager.GetInstance().State == GameManager.GameState.TRANSITION))) {
      return;
    }
    
    UnityEngine.Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(touch.position);
    this.UpHandler(ray.origin);
  }
  public virtual void DownHandler(UnityEngine.Vector3 pos) {
    // While paused, isMouseDown stays false, so no pull starts.
    if ((GameManager.GetInstance().State == GameManager.GameState.PAUSED)) {
      return;
    }
    
    this.mouseDownPos = pos;
    this.isMouseDown = true;
    this.savedRotation = this.gun.eulerAngles;
    GameAudioManager.GetInstance().PlaySound("GUN_PULL", false);
  }
  /// <summary>
  /// Fires only when armed. Firing starts both timers: the reload timer that Update checks, and the
  /// delay before the gun swings back.
  /// </summary>
  public virtual void UpHandler(UnityEngine.Vector3 pos) {
    this.isMouseDown = false;
    UnityEngine.Vector3 localPos = this.gameObject.transform.localPosition;
    localPos.x = 0;
    this.gameObject.transform.localPosition = localPos;
    if (this.readyToFire) {
      this.FireArrow(pos);
      this.readyToFire = false;
      this.nextFireTime = (UnityEngine.Time.time + this.reloadRate);
      this.reTurnTime = (UnityEngine.Time.time + this.reTurnDelay);
    }
    
  }
  public virtual void FireArrow(UnityEngine.Vector3 endPos) {
    // With no ammunition of any type, only the empty sound plays and the loaded sprite moves to
    // its unloaded position.
    if ((this.Manager.GetAllAmmoAmount() == 0)) {
      GameAudioManager.GetInstance().PlaySound("EMPTY_GUN", false);
      this.loadedArrowSprite.localPosition = new UnityEngine.Vector3(-8f, 64f, 10f);
    }
    else {
      // The first shot in the PRACTICE_GUN state removes the object tagged mightyhand once and
      // shows the practice label.
      if ((!this.practiceHandDestroyed && (this.Spawner.currentPlayState == PlayState.PRACTICE_GUN))) {
        UnityEngine.GameObject hand = UnityEngine.GameObject.FindGameObjectWithTag("mightyhand");
        if ((hand != null)) {
          UnityEngine.Object.Destroy(hand);
          this.practiceHandDestroyed = true;
          AlertDisplay.GetInstance().DisplayCombo((Boo.Lang.Runtime.RuntimeServices.op_Addition("^0", Localization.ins.GetLabel("PRACTICE_THATSIT"))), new UnityEngine.Vector3(0, 0, 0));
        }
        
      }
      
      endPos.z = 0;
      ArrowTypes arrowType;
      arrowType = this.Manager.currentArrowType;
      // An arrow leaves only if the current type has ammo, the release point is more than 50 units
      // from the press point, and the play state is one of the listed firing states.
      if ((((this.Manager.ammunition[((int)arrowType)] > 0) && !(UnityEngine.Vector3.Distance(endPos, this.mouseDownPos) <= 50)) && ((this.Spawner.currentPlayState == PlayState.PLAYING) || (this.Spawner.currentPlayState == PlayState.BOSS) || (this.Spawner.currentPlayState == PlayState.FINAL_BOSS) || (this.Spawner.currentPlayState == PlayState.PRACTICE_GUN) || (this.Spawner.currentPlayState == PlayState.PRACTICE_FLUFFY)))) {
        // The gun's local right axis; LaunchArrow negates it, so arrows fly opposite to it.
        UnityEngine.Vector3 direction = (UnityEngine.Quaternion.Euler(this.gun.eulerAngles) * UnityEngine.Vector3.right).normalized;
        float angle;
        UnityEngine.Vector3 spreadDirection;
        bool isFirst = false;
        UnityEngine.Transform firstArrow = null;
        UnityEngine.Transform arrow = null;
        int arrowsFired = 1;
        switch (arrowType) {
        // Normal, fire, metal and heavy fall through to one shared block that differs only in the
        // prefab index.
        case ArrowTypes.normal :
        
        case ArrowTypes.fire :
        
        case ArrowTypes.metal :
        
        case ArrowTypes.heavy :
            {
              if ((this.Manager.arrowUpgradeStatus[((int)arrowType)] == 0)) {
                this.LaunchArrow(this.arrows[((int)arrowType)], direction, this.transform.position, this.gun.eulerAngles.z);
              }
              else {
                this.LaunchArrow(this.arrows[(5 + (int)arrowType)], direction, this.transform.position, this.gun.eulerAngles.z);
              }
              
            }
            break;
        
        default:
            {
              // Multi fans arrows 5° apart. Without the upgrade it fires up to 2 arrows at -2.5°
              // and +2.5°; with it, up to 3 arrows at -5°, 0° and +5°, limited by the remaining
              // ammo.
              if ((arrowType == ArrowTypes.multi)) {
                int arrowCount = 0;
                isFirst = true;
                firstArrow = null;
                if ((this.Manager.arrowUpgradeStatus[((int)arrowType)] == 0)) {
                  angle = -2.5f;
                  arrowCount = ((this.Manager.ammunition[((int)arrowType)] < 2) ? (1) : (2));
                }
                else {
                  angle = -5;
                  arrowCount = ((this.Manager.ammunition[((int)arrowType)] < 3) ? (this.Manager.ammunition[((int)arrowType)]) : (3));
                }
                
                int r = 0;
                for (; r < arrowCount; r++) {
                  spreadDirection = (UnityEngine.Quaternion.Euler(0, 0, angle) * direction);
                  arrow = LaunchArrow(this.arrows[((int)arrowType)], spreadDirection, this.transform.position, (this.gun.eulerAngles.z + angle));
                  // The first arrow acts as the parent. Each later arrow registers with it through
                  // AddChild and forwards its two integer results to the parent's ChildFinished.
                  if (isFirst) {
                    firstArrow = arrow;
                    isFirst = false;
                  }
                  else {
                    ((Arrow)((firstArrow).GetComponent(typeof(Arrow)))).AddChild();
                    ((Arrow)((arrow).GetComponent(typeof(Arrow)))).reportToParent = new DelegateCallable((args) => ((Arrow)((firstArrow).GetComponent(typeof(Arrow)))).ChildFinished((int)args[0], (int)args[1]));
                  }
                  
                  angle += 5;
                }
                
                arrowsFired = arrowCount;
              }
              
            }
            break;
        
        }
        
        // Practice states consume no ammunition; they count an achievement shot instead.
        if ((Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN) && (Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY)) {
          this.Manager.ammunition[((int)arrowType)] = (this.Manager.ammunition[((int)arrowType)] - arrowsFired);
        }
        else {
          AchievementManager.GetInstance().PracticeFireArrow();
        }
        
        // When the type runs dry, its count is clamped to 0. The loop then searches downward from
        // this type's index for one with ammo, selects it through the radio group, and otherwise
        // falls back to SetCurrentArrow(true).
        if ((this.Manager.ammunition[((int)arrowType)] <= 0)) {
          this.Manager.ammunition[((int)arrowType)] = 0;
          int nextType = -1;
          int j = ((int)arrowType);
          for (; j >= 0; j--) {
            if ((this.Manager.ammunition[j] > 0)) {
              nextType = j;
              j = -1;
            }
            
          }
          
          if ((nextType != -1)) {
            RadioGroup radioGroup = ((RadioGroup)((UnityEngine.GameObject.Find("ArrowButtonContainer")).GetComponent(typeof(RadioGroup))));
            if ((radioGroup != null)) {
              radioGroup.Clicked(nextType);
            }
            
          }
          else {
            GameManager.GetInstance().SetCurrentArrow(true);
          }
          
        }
        
        // Refreshes the button label of the type just fired, not of any type switched to.
        this.radioGroupScript.UpdateRadioLabel(((int)arrowType));
      }
      
      // Puts the loaded arrow back at its unloaded position; the tween in LoadNewArrow brings it
      // forward after the reload.
      this.loadedArrowSprite.localPosition = new UnityEngine.Vector3(-8f, 64f, 10f);
      // When all ammunition is gone, a pointing hand is shown at ArrowShop unless that object
      // already has a child.
      if ((this.Manager.GetAllAmmoAmount() == 0)) {
        UnityEngine.GameObject arrowShop = UnityEngine.GameObject.Find("ArrowShop");
        if ((arrowShop != null)) {
          if ((arrowShop.transform.childCount == 0)) {
            PanelManager.GetInstance().InitHand("ArrowShop", HandDirections.TR, new UnityEngine.Vector3(0, 0, -10), 0);
          }
          
        }
        
      }
      
    }
    
  }
  /// <summary>
  /// Spawns the prefab at z = 1 and sets its rotation explicitly. Its velocity is -force times the
  /// arrow's ArrowSpeed, and the arrow's own clip is played; the spawned transform is returned for
  /// parent/child linking.
  /// </summary>
  public virtual UnityEngine.Transform LaunchArrow(UnityEngine.Transform prefab, UnityEngine.Vector3 force, UnityEngine.Vector3 pos, float rotation) {
    UnityEngine.Transform arrow = ((UnityEngine.Transform)(UnityEngine.Object.Instantiate(prefab, new UnityEngine.Vector3(pos.x, pos.y, 1f), UnityEngine.Quaternion.identity)));
    arrow.eulerAngles = new UnityEngine.Vector3(0, 0, rotation);
    arrow.rigidbody.velocity = ((-force) * ((Arrow)((arrow).GetComponent(typeof(Arrow)))).ArrowSpeed);
    GameAudioManager.GetInstance().PlaySound(((Arrow)((arrow).GetComponent(typeof(Arrow)))).clipId, false);
    return arrow;
  }
  /// <summary>
  /// Picks the loaded sprite from the current type and its upgrade status; a type whose sprite name
  /// was empty gets id -1.
  /// </summary>
  public virtual void SetLoadedArrow() {
    switch (this.Manager.currentArrowType) {
    case ArrowTypes.normal :
        if ((this.Manager.arrowUpgradeStatus[((int)this.Manager.currentArrowType)] != 0)) {
          this.loadedArrowSpriteBase.spriteId = this.normalUpgrId;
        }
        else {
          this.loadedArrowSpriteBase.spriteId = this.normalId;
        }
        
        break;
    
    case ArrowTypes.multi :
        if ((this.Manager.arrowUpgradeStatus[((int)this.Manager.currentArrowType)] != 0)) {
          this.loadedArrowSpriteBase.spriteId = this.doubleUpgrId;
        }
        else {
          this.loadedArrowSpriteBase.spriteId = this.doubleId;
        }
        
        break;
    
    case ArrowTypes.fire :
        if ((this.Manager.arrowUpgradeStatus[((int)this.Manager.currentArrowType)] != 0)) {
          this.loadedArrowSpriteBase.spriteId = this.fireUpgrId;
        }
        else {
          this.loadedArrowSpriteBase.spriteId = this.fireId;
        }
        
        break;
    
    case ArrowTypes.metal :
        if ((this.Manager.arrowUpgradeStatus[((int)this.Manager.currentArrowType)] != 0)) {
          this.loadedArrowSpriteBase.spriteId = this.metalUpgrId;
        }
        else {
          this.loadedArrowSpriteBase.spriteId = this.metalId;
        }
        
        break;
    
    case ArrowTypes.heavy :
        if ((this.Manager.arrowUpgradeStatus[((int)this.Manager.currentArrowType)] != 0)) {
          this.loadedArrowSpriteBase.spriteId = this.heavyUpgrId;
        }
        else {
          this.loadedArrowSpriteBase.spriteId = this.heavyId;
        }
        
        break;
    }
    
    this.LoadNewArrow();
  }
  /// <summary>
  /// Slides the loaded arrow to (-102, 64, 10) over 0.5 s only when the current type has ammo. The
  /// gun is armed in either case.
  /// </summary>
  public virtual void LoadNewArrow() {
    if ((this.Manager.ammunition[((int)this.Manager.currentArrowType)] > 0)) {
      Holoville.HOTween.HOTween.To(this.loadedArrowSprite, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new UnityEngine.Vector3(-102, 64, 10)));
    }
    
    this.readyToFire = true;
  }
  /// <summary>
  /// The first call sets the guide to opaque white and fades its alpha to 0 with a quint ease-in. A
  /// call while the fade is running restarts it; completion clears laserTween, so the next call
  /// builds a fresh tween.
  /// </summary>
  public virtual void ShowLaserGuide(float duration) {
    if ((Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.laserTween, null))) {
      this.laserGuide.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
      this.laserTween = Holoville.HOTween.HOTween.To(this.laserGuide, duration, new Holoville.HOTween.TweenParms().Prop("color", new UnityEngine.Color(1f, 1f, 0, 0)).OnComplete(this.OnLaserTweenComplete).Ease(Holoville.HOTween.EaseType.EaseInQuint));
    }
    else {
      this.laserTween.Restart();
    }
    
  }
  private void OnLaserTweenComplete() {
    this.laserTween = null;
  }
  /// <summary>
  /// Adapts an Action&lt;Touch&gt; to the ICallable interface TouchManager expects: it casts the
  /// first argument to Touch and always returns null.
  /// </summary>
  private class TouchCallable : Boo.Lang.ICallable {
    private Action<UnityEngine.Touch> handler;
    public TouchCallable(Action<UnityEngine.Touch> handler) {
      this.handler = handler;
    }
    public object Call(object[] args) {
      this.handler((UnityEngine.Touch)args[0]);
      return null;
    }
  }
}
