/*
 * A two-state toggle for a sprite. Awake looks up the sprite ids for the normal and selected
 * images, Start makes sure a collider exists, and Update raycasts single-touch begin and end
 * events against that collider. A touch that ends on the switch flips the sprite and the switched
 * flag, then calls OnButtonPress for subclasses. SetState sets both directly, without any input.
 */
using UnityEngine;[System.Serializable]
public class BasicSwitch:MonoBehaviour
{
public string imageNormal;
public string imageSelected;
public bool buttonEnabled = true;
public bool isInteractive = true;
private tk2dBaseSprite baseSprite;
private int normalId = -1;
private int selectedId = -1;
protected bool switched = false;
protected Boo.Lang.ICallable callbackFn;
public virtual void  Awake (){
baseSprite = ((tk2dBaseSprite)GetComponent(typeof(tk2dBaseSprite)));
// An empty image name gives -1, and that -1 is later assigned as spriteId whenever that state is
// shown.
normalId = ((imageNormal.Length > 0) ? baseSprite.GetSpriteIdByName(imageNormal) : -1);
selectedId = ((imageSelected.Length > 0) ? baseSprite.GetSpriteIdByName(imageSelected) : -1);
}
public virtual void  Start (){
if(GetComponent<Collider>() == null){
// A box collider is added only when none exists. Its z extent is set to 0.2, giving depth 0.4, so
// camera rays can hit the flat sprite.
BoxCollider  col = ((BoxCollider)(gameObject.AddComponent(typeof(BoxCollider))));
Vector3  size = col.extents;
size.z = 0.2f;
col.extents = size;
}
}
public virtual void  Update (){
// Only single-finger input counts; with two or more touches nothing fires.
if(Input.touchCount == 1){
Ray  ray;
RaycastHit  hit;
if(Input.GetTouch(0).phase == TouchPhase.Began){
ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(0).position);
hit = new RaycastHit ();
if(GetComponent<Collider>() && GetComponent<Collider>().Raycast(ray, out hit, 1000.0f))
OnMouseDownHandler();
}
if(Input.GetTouch(0).phase == TouchPhase.Ended){
ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(0).position);
if(GetComponent<Collider>() && GetComponent<Collider>().Raycast(ray, out hit, 1000.0f))
OnMouseUpHandler();
}
}
}
public virtual void OnMouseDown (){
 
}
public virtual void OnMouseDownHandler (){
if(!buttonEnabled || !isInteractive)
return;
GameAudioManager.GetInstance().PlaySound("BUTTONCLICK", false);
}
public virtual void OnMouseUp (){

}
public virtual void OnMouseUpHandler (){
if(!buttonEnabled || !isInteractive)
return;
if(switched){
baseSprite.spriteId = normalId;
switched = false;
}else{
baseSprite.spriteId = selectedId;
switched = true;
}
OnButtonPress();
}
public virtual void OnButtonPress (){
}
public virtual void SetCallback (Boo.Lang.ICallable callbackFunction){
callbackFn = callbackFunction;
}
public virtual void SetState (bool switchedOn){
if(switchedOn){	
baseSprite.spriteId = selectedId;
switched = true;
}else{
baseSprite.spriteId = normalId;
switched = false;
}
}
}
