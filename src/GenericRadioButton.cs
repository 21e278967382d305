/*
 * A radio-group member sprite that polls touches itself each frame rather than registering with
 * TouchManager. Awake turns three sprite names into ids and shows the disabled sprite if the
 * button starts disabled. Start finds the GenericRadioGroup on the parent and adds a collider if
 * there is none. When a single touch begins over the collider, the button reports its groupIndex
 * to that group. Select and Deselect change the sprite only when the state actually changes and
 * the button is not disabled, and Disable forces the disabled sprite.
 */
using UnityEngine;

[System.Serializable]
public class GenericRadioButton : MonoBehaviour {

    public string radioNormal;
    public string radioSelected;
    public string radioDisabled;
    public bool disabled;
    
    private tk2dBaseSprite baseSprite;
    
    private int normalId;
    private int selectedId;
    private int disabledId;
    /// <summary>
    /// Position in the parent group, set by SetGroupIndex and passed back to the group on a click.
    /// </summary>
    private int groupIndex;
    private bool selected;
    private GenericRadioGroup containerScript;

    //-1 for undefined
    public GenericRadioButton()
    {
        this.disabled = true;
        this.normalId = -1;
        this.selectedId = -1;
        this.disabledId = -1;
    }
    
    public virtual void Awake()
    {
        this.baseSprite = (tk2dBaseSprite)this.GetComponent(typeof(tk2dBaseSprite));
        this.normalId = radioNormal.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioNormal) : -1;
        this.selectedId = radioSelected.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioSelected) : -1;
        this.disabledId = radioDisabled.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioDisabled) : -1;
        
        // The disabled sprite is applied at load only when one was named; otherwise the sprite set
        // in the editor stays.
        if (this.disabled && this.disabledId != -1)
            this.baseSprite.spriteId = this.disabledId;
    }
    
    public virtual void Start()
    {
        // Needs a parent transform that carries GenericRadioGroup; the result is used in
        // OnMouseDownHandler.
        this.containerScript      = (GenericRadioGroup)this.gameObject.transform.parent.GetComponent(typeof(GenericRadioGroup));
        if(this.collider == null)
        {
          BoxCollider box = (BoxCollider)this.gameObject.AddComponent(typeof(BoxCollider));
          Vector3 tempExtents = box.extents;
          tempExtents.z = 0.2f;
          box.extents = tempExtents;
        }
    }
    
    public virtual void SetGroupIndex(int i)
    {
        this.groupIndex = i;
    }
    
    public virtual void Select()
    {
        // The guard makes repeated calls do nothing and keeps a disabled button on its disabled
        // sprite.
        if(!this.disabled && !this.selected)
        {
            this.selected = true;
            this.baseSprite.spriteId = this.selectedId;
        }
    }
    
    public virtual void Deselect()
    {
        if(!this.disabled && this.selected)
        {
            this.selected = false;
            this.baseSprite.spriteId = this.normalId;
        } 
    }
    
    public virtual void Disable()
    {
        // The flag is set before the sprite changes, so later Select and Deselect calls are
        // ignored.
        this.disabled = true;
        this.baseSprite.spriteId = this.disabledId;
    }
    
    public virtual bool IsSelected()
    {
        return this.selected;
    }
    
    public virtual void Update()
    {
        // Reacts only when exactly one finger is down and only in the Began phase, so a held touch
        // or a multi-finger touch does not fire again.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit = new RaycastHit();
                if (this.collider)
                {
                    // Ray from the tk2d camera through the touch point, tested against this
                    // collider only, up to 1000 units.
                    bool isHit = this.collider.Raycast(ray,out hit, 1000.0f); 
                    if (isHit)
                    {
                       OnMouseDownHandler();  
                    }
                }
            }     
        }
    }

    public virtual void OnMouseDown()
    {
    }
    
    public virtual void OnMouseDownHandler()
    {
        // Disabled buttons ignore clicks; the group decides what happens to the selection.
        if(!disabled)
        containerScript.Clicked(this.groupIndex);
    }
    
    public virtual Vector3 GetPosition()
    {
        return this.transform.position;
    }
}
