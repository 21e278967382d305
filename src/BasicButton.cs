/*
 * A tappable sprite button. Awake turns the two sprite names into ids, and Start makes sure a
 * collider exists and registers it with TouchManager under the object's name. A touch on that
 * collider runs StartTouchTracking, which keeps the finger id, asks TouchManager to route that
 * finger's release to UpHandlerTouch, and shows the selected sprite. On release UpHandler restores
 * the normal sprite, and if the release ray still hits the collider it plays the click sound and
 * calls OnButtonPress. fingerId links press and release and goes back to -1 afterwards; OnDestroy
 * unregisters by name and stops any live tracking.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class BasicButton : MonoBehaviour {
    
    public string imageNormal;
    public string imageSelected;
    public bool buttonEnabled;
    public bool standaloneButton;
    protected tk2dBaseSprite baseSprite;
    protected int normalId;
    protected int selectedId;
    protected ICallable callbackFn;
    /// <summary>
    /// Finger this button is following, or -1 when none; set on press and cleared in
    /// UpHandlerTouch.
    /// </summary>
    private int fingerId;

    public BasicButton()
    {
        this.buttonEnabled = true;
        this.normalId = -1;
        this.selectedId = -1;
        this.fingerId = -1;
    }
    
    public virtual void Awake()
    {
        this.baseSprite = (tk2dBaseSprite)this.GetComponent(typeof(tk2dBaseSprite));
        // An empty name leaves the id at -1 instead of looking it up; Length is read directly, so
        // the serialized string must not be null.
        this.normalId = this.imageNormal.Length > 0 ? baseSprite.GetSpriteIdByName(this.imageNormal) : -1;
        this.selectedId = this.imageSelected.Length > 0 ? baseSprite.GetSpriteIdByName(this.imageSelected) : -1;
    }
    
    public virtual void Start()
    {
        if(this.collider == null)
        {
          // Added only when the object has no collider; it keeps the x and y extents the new box
          // starts with and sets only the depth.
          BoxCollider box = (BoxCollider)this.gameObject.AddComponent(typeof(BoxCollider));
          Vector3 tempExtents = box.extents;
          tempExtents.z = 0.2f;
          box.extents = tempExtents;
        }

        Debug.Log("COLLIDER: " + this.collider);
        // The touch arrives as args[0]. OnDestroy unregisters by the same object name, so the name
        // must not change in between.
        TouchManager.GetInstance().RegisterCollider(gameObject.name, collider, new DelegateCallable((args) => StartTouchTracking((Touch)args[0])));
    }

    public virtual void StartTouchTracking(Touch touch)
    {
        // Standalone buttons ignore touches while the game is paused; other buttons still respond.
        if( standaloneButton && GameManager.GetInstance().State == GameManager.GameState.PAUSED )
            return;
        
        if (Input.touchCount > 0 && this.buttonEnabled && GameManager.GetInstance().State != GameManager.GameState.TRANSITION)
        {
            // Only the first finger is adopted; a later finger arriving while one is tracked keeps
            // the existing fingerId.
            if (fingerId == -1)
                fingerId = touch.fingerId;
                
            if (fingerId != -1)
            {
            TouchManager.GetInstance().SetCallbackForTracker(fingerId, new DelegateCallable((args) => UpHandlerTouch((Touch)args[0])));
            OnMouseDownHandler();
            }
        }
    }
    
    public virtual void OnDestroy()
    {
        TouchManager.GetInstance().UnregisterCollider(gameObject.name);
        if (fingerId != -1)
            TouchManager.GetInstance().StopTracking(fingerId);
    }

    public virtual void UpHandlerTouch(Touch theTouch)
    {
        Debug.Log("Touch: "+theTouch+theTouch.position);
        // Touch.position is a Vector2 and converts to a Vector3 with z 0.
        this.UpHandler(theTouch.position);
        // Cleared after handling so the next press can adopt a new finger.
        fingerId = -1;
    }
    
    public virtual void UpHandler(Vector3 pos)
    {   
        Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(pos);
        RaycastHit hit = new RaycastHit();
        // The normal sprite comes back whether or not the finger ends on the button, so dragging
        // off cancels the pressed look without firing.
        if(buttonEnabled)
            baseSprite.spriteId = this.normalId;
        if (this.collider)
        {
            // The click fires only when the release point hits this collider within 1000 units and
            // the game is not in TRANSITION.
            bool isHit = this.collider.Raycast(ray,out hit, 1000.0f);
            if (isHit && buttonEnabled && GameManager.GetInstance().State != GameManager.GameState.TRANSITION)
            {
                this.ButtonClickSound();
                OnButtonPress();
            Debug.Log(this.gameObject.name + "'s UP HANDLER FIRED. GameState: " + GameManager.GetInstance().State);
            }
        }
    }

    public virtual void OnMouseDown()
    {
    }
    
    public virtual void OnMouseDownHandler()
    {
        if( standaloneButton && GameManager.GetInstance().State == GameManager.GameState.PAUSED )
            return;

        if(!buttonEnabled)
            return;
            
        baseSprite.spriteId = this.selectedId;
    }
    
    public virtual void OnMouseUp()
    {
    }
   
    /// <summary>
    /// Empty hook for subclasses, called from UpHandler after the click sound.
    /// </summary>
    public virtual void OnButtonPress()
    {
        
    }

    public virtual void ButtonClickSound()
    {
        GameAudioManager.GetInstance().PlaySound("BUTTONCLICK", false);
    }
    
    /// <summary>
    /// Stored for subclasses; nothing in this class calls callbackFn.
    /// </summary>
    public virtual void SetCallback(ICallable callbackFunction)
    {
        callbackFn = callbackFunction;
    }
}
