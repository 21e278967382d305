/*
 * A horizontal slider handle whose local x runs from 0 to the container width and maps linearly to
 * a value between 0 and 1. Initialize clamps the starting value, stores the width and the
 * callback, and places the handle. Update starts a drag when a single touch begins on the
 * collider. While dragging it moves the handle by the change in world x, clamps it, and calls the
 * callback with the value and true on every frame. When the touch ends, OnMouseUpHandler stops the
 * drag and calls the callback with the value and false.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Knob : MonoBehaviour {

    /// <summary>
    /// Track width in local units; it is 0 until Initialize runs, and currentValue divides by it.
    /// </summary>
    private float maxPosX;
    private float currentValue;
    private bool isMouseDown;
    private Vector3 mouseDownPos;
    private Vector3 touchEndPos;
    private ICallable CallbackOnUpdate;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        isMouseDown = false;
    }

    // initialize container width
    public virtual void Initialize(float containerWidth, float initValue, ICallable callbackFn)
    {
        CallbackOnUpdate = callbackFn;
        
        // Clamp to 0..1; for example 1.4 becomes 1, which puts the handle at maxPosX.
        if(initValue < 0) initValue = 0;
        if(initValue > 1) initValue = 1;
        
        maxPosX = containerWidth;
        currentValue = initValue;
        
        // For example, width 200 and value 0.25 place the handle at x 50.
        float posX = maxPosX * currentValue;
        Vector3 tempVect = this.transform.localPosition;
        tempVect.x = posX;
        this.transform.localPosition = tempVect;
    }

    public virtual void Update()
    {
        if(Input.touchCount == 1)
        {
            Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(0).position);
            // World point of the touch, stored even without a hit so the drag delta can use it.
            touchEndPos = ray.origin;

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RaycastHit hit = new RaycastHit();
                if (this.collider)
                {
                    if (this.collider.Raycast(ray,out hit, 1000.0f))
                    {
                        mouseDownPos = ray.origin;
                        isMouseDown = true;
                    }
                }
            }
            
            if(isMouseDown)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                    OnMouseUpHandler(); 
            }
        }
        
        
        if(isMouseDown)
        {
            // The default delta comes from the mouse position and is replaced by the touch delta
            // when one finger is down.
            float delta = tk2dCamera.Instance.camera.ScreenToWorldPoint(Input.mousePosition).x - mouseDownPos.x;
            if(Input.touchCount == 1)
            {
                // The touch delta is measured against the previous frame's point; for example, a
                // previous x of 10 and a current x of 14 give a delta of 4.
                delta = touchEndPos.x - mouseDownPos.x;
                mouseDownPos = touchEndPos;
            }
            float newX = this.transform.localPosition.x + delta;
            
            if(newX < 0) newX = 0;
            // The clamp keeps the handle on the track; dragging past either end pins it there
            // while the finger keeps moving.
            if(newX > maxPosX) newX = maxPosX;
            
            Vector3 temp = this.transform.localPosition;
            temp.x = newX;
            this.transform.localPosition = temp;
            mouseDownPos = tk2dCamera.Instance.camera.ScreenToWorldPoint(Input.mousePosition);
            
            // For example, x 150 on a width of 200 gives 0.75.
            currentValue = newX/maxPosX;
            
            if(CallbackOnUpdate != null)
            CallbackOnUpdate.Call(new object[] { currentValue, true });
        }
    }

    public virtual void OnMouseDown()
    {
    }
    
    public virtual void OnMouseUp()
    {
    }
    
    public virtual void OnMouseUpHandler()
    {
        isMouseDown = false;
        if(CallbackOnUpdate != null)
        CallbackOnUpdate.Call(new object[] { currentValue, false });
    }
    
    public virtual void SetCallback(ICallable callbackFn)
    {
        CallbackOnUpdate = callbackFn;
    }
}
