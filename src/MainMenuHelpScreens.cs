/*
 * Pages through help screens by swipe. A tracked finger drags the content transform sideways, and
 * on release a HOTween tween snaps it to the page chosen by swipe distance, while a row of pager
 * dots marks the current page. Awake hides the menu button group, clones the pager dot once per
 * page and centres the row. Update picks up a finger from TouchManager, registers UpHandlerTouch
 * as its release callback, calls DownHandlerTouch, and then makes the content follow the finger.
 * Dismiss turns the button group back on and removes the panel.
 */
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using UnityEngine;

[System.Serializable]
public class MainMenuHelpScreens:PanelsBase
{
    public Transform okButton;

    public int itemNumber;

    public float screenWidth;

    public Transform content;

    public Transform pagerItem;
    private Transform[] pagerItems;

    private int normalId;
    private int activeId;

    private int currentItem;

    private float _timeAtCurrentFrame;
    private float _timeAtLastFrame;
    private float deltaTime;


    private int fingerId;
    private Vector3 touchStartPos;
    private Vector3 touchEndPos;
    private Vector3 touchCurrentPos;

    private bool inTouch;
    private Vector3 contentPositionAtTouchStart;

    private Vector3 contentPositionAtTouchEnd;
    private Vector3 targetPos;

    GameObject buttonGroup;

    Tweener contentTween;

    public MainMenuHelpScreens()
    {
        // Defaults are eleven pages, each screenWidth units wide; page rest positions in
        // UpHandlerTouch are multiples of this width.
        itemNumber = 11;

        screenWidth = 2048.0f;
    }


    public override void Awake()
    {
        animSpeed = 0.5f;

        visibleDestPos = new Vector3(0, 0, -270.0f);
        hiddenDestPos = new Vector3(0, -1100.0f, -270.0f);

        scaleToVisible = new Vector3(1.0f, 1.0f, 1.0f);
        scaleToHidden = new Vector3(1.0f, 0.1f, 0.1f);

        ((ButtonOK)okButton.GetComponent(typeof(ButtonOK))).SetCallback(new CallableAdapter(args => Dismiss()));

        currentItem = 0;

        // A value of -1 means no finger is tracked, and Update keeps polling TouchManager until it
        // gets a different id.
        fingerId = -1;
        inTouch = false;

        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        _timeAtLastFrame = _timeAtCurrentFrame;


        contentPositionAtTouchEnd = content.localPosition;
        targetPos = content.localPosition;

        // The tagged menu buttons stay off while help is open and are turned back on in Dismiss;
        // if no tagged object exists, this step is skipped.
        buttonGroup = GameObject.FindGameObjectWithTag("menubuttonholder");
        if (buttonGroup != null) buttonGroup.SetActive(false);


        //get the paging elements
        pagerItems = new Transform[itemNumber];
        pagerItems[0] = pagerItem;

        normalId = ((tk2dBaseSprite)pagerItem.GetComponent(typeof(tk2dBaseSprite))).GetSpriteIdByName("pager_n");
        activeId = ((tk2dBaseSprite)pagerItem.GetComponent(typeof(tk2dBaseSprite))).GetSpriteIdByName("pager_a");

        //instantiate needed number
        for (int i = 1; i < itemNumber; i++) {
            // Each clone sits 20 world units right of the previous one and shares the original's
            // parent, which gives itemNumber dots in a row.
            pagerItems[i] = (Transform)Instantiate(pagerItem, new Vector3(pagerItem.position.x + i * 20, pagerItem.position.y, pagerItem.position.z), Quaternion.identity);
            pagerItems[i].parent = pagerItem.parent;
        }

        //calibrate
        float center = pagerItem.parent.localPosition.x - itemNumber / 2 * 20;
        // center uses integer division: for 11 items, 11 / 2 * 20 is 100, so the parent moves 100
        // units left to roughly centre the row.
        Vector3 pagerPos = pagerItem.parent.localPosition;
        pagerPos.x = center;
        pagerItem.parent.localPosition = pagerPos;


        SetCurrentPage();

    }

    public virtual void SetCurrentPage()
    {
        for (int i = 0; i < itemNumber; i++) {
            // Only the current page's dot gets the active sprite.
            int id = (currentItem != i) ? normalId : activeId;
            ((tk2dBaseSprite)pagerItems[i].GetComponent(typeof(tk2dBaseSprite))).spriteId = id;
        }
    }

    public virtual void Update()
    {

        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;


        if (Input.GetKeyDown(KeyCode.Escape))
            ((BasicButton)okButton.GetComponent(typeof(BasicButton))).OnButtonPress();


        if (fingerId == -1) fingerId = TouchManager.GetInstance().GetGlobalFingerId();


        // On the first frame with a finger, the release handler is registered and the start point
        // is recorded before dragging begins.
        if (fingerId != -1 && !inTouch) {
            TouchManager.GetInstance().SetCallbackForTracker(fingerId, new CallableAdapter(args => UpHandlerTouch((Touch)args[0])));
            DownHandlerTouch(TouchManager.GetInstance().GetTouchForFingerId(fingerId));

            inTouch = true;
        }
        if (fingerId != -1 && inTouch) {
            Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(TouchManager.GetInstance().GetTouchForFingerId(fingerId).position);
            touchCurrentPos = ray.origin;


            Vector3 contentPos = content.localPosition;

            // Content follows the finger one to one: if the touch started at x 500 and is now at
            // 300, deltaX is 200 and the content sits 200 left of where it started.
            float deltaX = touchStartPos.x - touchCurrentPos.x;

            float finalX = contentPositionAtTouchStart.x - deltaX;

            contentPos.x = finalX;
            content.localPosition = contentPos;
        }
    }

    public virtual void UpHandlerTouch(Touch touch)
    {
        Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(touch.position);
        touchEndPos = ray.origin;

        float deltaX = touchStartPos.x - touchEndPos.x;
        float finalX = contentPositionAtTouchStart.x - deltaX;


        // Swipes longer than 150 units change the page, clamped at the first and last page;
        // shorter swipes snap back to the current page.
        if (deltaX > 150 && currentItem < itemNumber - 1) currentItem++;
        if (deltaX < -150 && currentItem > 0) currentItem--;

        contentPositionAtTouchEnd = content.localPosition;

        // Page n rests at x = -n * screenWidth, so page 2 rests at -4096.
        targetPos = new Vector3(-(currentItem * screenWidth), 0, -5);


        // Duration grows with distance at 2048 units per second: a snap of 1024 units takes 0.5 s.
        float duration = Mathf.Abs((content.localPosition.x - targetPos.x) / 2048);

        // Because the tween is time-scale independent, the snap still animates when Time.timeScale
        // is changed.
        contentTween = HOTween.To(content, duration, new TweenParms().Prop("localPosition", targetPos).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutSine));

        // Clearing these lets the next Update pick up a new finger and call DownHandlerTouch
        // again.
        fingerId = -1;
        inTouch = false;

        SetCurrentPage();
    }

    public virtual void DownHandlerTouch(Touch touch)
    {

        Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(touch.position);
        touchStartPos = ray.origin;

        // This is captured before the tween is killed, so a drag that interrupts a snap starts
        // from wherever the content stopped.
        contentPositionAtTouchStart = content.localPosition;

        inTouch = true;

        // Without this, a running snap tween would keep moving the content against the finger.
        if (contentTween != null) {
            contentTween.Kill();
            contentTween = null;
        }

    }

    public virtual void Dismiss()
    {
        if (buttonGroup != null) buttonGroup.SetActive(true);
        PanelManager.GetInstance().RemovePanel();
    }

}
