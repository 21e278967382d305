/*
 * A radio button in a RadioGroup with a text label and optional upgraded artwork, fed taps through
 * TouchManager. Awake turns five sprite names into ids (-1 for an empty name), finds the child
 * text mesh, and shows the disabled sprite if the radio starts disabled. Start finds the group on
 * the parent, adds a collider if there is none, and registers it by object name. A tap calls
 * RadioGroup.Clicked only if the radio is enabled, the game is not paused, and GameManager's
 * ammunition at groupIndex is above zero; any tap also destroys an attached hint hand. SetUpgrade
 * swaps the normal and selected ids and refreshes the sprite in place.
 */
using UnityEngine;

[System.Serializable]
public class Radio : MonoBehaviour {

    public string radioNormal;
    public string radioSelected;
    public string radioDisabled;
    public string upgradedNormal;
    public string upgradedSelected;
    
    public bool disabled;
    
    private tk2dBaseSprite baseSprite;
    
    private int normalId;
    private int selectedId;
    private int disabledId;
    private int upgrSelectedId;
    private int upgrNormalId;
    private tk2dTextMesh label;
    private int groupIndex;
    private bool selected;
    private int fingerId;
    private RadioGroup containerScript;
    /// <summary>
    /// Optional hint object set through SetHand and destroyed on the first tap.
    /// </summary>
    private Transform handSprite;
    
    //-1 for undefined
    public Radio()
    {
        this.disabled = true;
        this.normalId = -1;
        this.selectedId = -1;
        this.disabledId = -1;
        this.upgrSelectedId = -1;
        this.upgrNormalId = -1;
    }
    
    public virtual void Awake()
    {
        this.handSprite = null;
        this.baseSprite = (tk2dBaseSprite)this.GetComponent(typeof(tk2dBaseSprite));
        this.normalId = radioNormal.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioNormal) : -1;
        this.selectedId = radioSelected.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioSelected) : -1;
        this.disabledId = radioDisabled.Length > 0 ? baseSprite.GetSpriteIdByName(this.radioDisabled) : -1;
        this.upgrNormalId = upgradedNormal.Length > 0 ? baseSprite.GetSpriteIdByName(upgradedNormal) : -1;
        this.upgrSelectedId = upgradedSelected.Length > 0 ? baseSprite.GetSpriteIdByName(upgradedSelected) : -1;
        // First tk2dTextMesh on this object or its children; SetLabel and LabelColor rely on it.
        this.label = (tk2dTextMesh)this.GetComponentInChildren(typeof(tk2dTextMesh));
        
        if (this.disabled && this.disabledId != -1)
            this.baseSprite.spriteId = this.disabledId;
            
        fingerId = -1;    
    }
    
    public virtual void Start()
    {
        this.containerScript      = (RadioGroup)this.gameObject.transform.parent.GetComponent(typeof(RadioGroup));
        if(this.collider == null)
        {
          BoxCollider box = (BoxCollider)this.gameObject.AddComponent(typeof(BoxCollider));
          Vector3 tempExtents = box.extents;
          // Extents are half sizes, so this fallback box is 234 by 175 by 16 units.
          tempExtents.x = 117;
          tempExtents.y = 87.5f;
          tempExtents.z = 8;
          box.extents = tempExtents;
        }
        
        // The callback ignores the touch arguments and just runs OnMouseDownHandler; OnDestroy
        // unregisters it under the same name.
        TouchManager.GetInstance().RegisterCollider(this.gameObject.name, this.collider, new DelegateCallable((args) => OnMouseDownHandler()));
    }
    
    public virtual void SetGroupIndex(int i)
    {
        this.groupIndex = i;
    }
    
    public virtual void SetLabel(string labelText)
    {
        this.label.text = labelText;
        // Commit applies the new text to the mesh.
        this.label.Commit();
    }
    
    public virtual void SetLabel(int amount)
    {
        // Counts of 5 or below show in red and higher counts in white; for example, 5 is red and 6
        // is white.
        Color tempColor = amount <= 5 ? new Color(1.0f, 0.2f, 0.2f, 1.0f ) : new Color(1.0f, 1.0f, 1.0f, 1.0f );
        this.label.text = amount.ToString();
        this.label.color = tempColor;
        this.label.Commit();
    }
    
    public virtual void LabelColor(Color labelColor)
    {
        this.label.color = labelColor;
        this.label.Commit();
    }
    
    public virtual void Select()
    {
        if (!this.disabled && !this.selected)
        {
            this.selected = true;
            this.baseSprite.spriteId = this.selectedId;
        }
    }
    
    public virtual void Deselect()
    {
        if (!this.disabled && this.selected)
        {
            this.selected = false;
            this.baseSprite.spriteId = this.normalId;
        }
    }
    
    public virtual void Disable()
    {
        this.disabled = true;
        this.baseSprite.spriteId = this.disabledId;
    }
    
    public virtual void Enable()
    {
        // A selected radio is left alone, so Enable changes neither its sprite nor its disabled
        // flag.
        if(!this.selected)
        {
            this.disabled = false;
            this.baseSprite.spriteId = this.normalId;
        }
    }
    
    public virtual bool IsSelected()
    {
        return this.selected;
    }

    public virtual void OnMouseDown()
    {
    }
    
    public virtual void OnMouseDownHandler()
    {
        // groupIndex also indexes GameManager's ammunition, so radio order must match that array;
        // a count of zero blocks the click.
        if (!this.disabled && GameManager.GetInstance().ammunition[groupIndex] > 0 && GameManager.GetInstance().State != GameManager.GameState.PAUSED )
        {
            containerScript.Clicked(this.groupIndex);
        }
        // The hand is removed even when the click is rejected.
        if ( this.handSprite != null )
        {
            Destroy( this.handSprite.gameObject );
            this.handSprite = null;
        }
    }
    
    public virtual void SetHand( Transform hand )
    {
        this.handSprite = hand;
    }
    
    public virtual Vector3 GetPosition()
    {
        return this.transform.position;
    }
    
    public virtual Transform GetTransform()
    {
        return this.transform;
    }
    
    public virtual void SetUpgrade()
    {
        // The upgraded ids replace the base ones for good; they are -1 if the upgraded names were
        // empty.
        normalId = upgrNormalId;
        selectedId = upgrSelectedId;
        
        // A disabled radio keeps its disabled sprite; the upgraded look appears when Enable or
        // Select next changes the sprite.
        if (!this.disabled)
        {
            if (this.selected)
            {
                this.baseSprite.spriteId = this.selectedId;
            }
            else
            {
                this.baseSprite.spriteId = this.normalId;
            }        
        }
    }
    
    public virtual void OnDestroy()
    {
        TouchManager.GetInstance().UnregisterCollider(gameObject.name);
    }
}
