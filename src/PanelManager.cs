/*
 * Keeps a stack of UI panels instantiated from Resources/Panels, plus one separate confirm dialog.
 * ShowPanel pauses the game, hides the current top panel, creates the new one under its configured
 * anchor and shows it. RemovePanel hides and pops the top panel; it then either reshows the next
 * one or, when the stack is empty, resumes the game and runs a callback. Depth comes from the
 * stack size, 20 units more negative per level. A single instance survives scene loads and is
 * reached through GetInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
[Serializable]
public class PanelPrefab {
    public string id;
    public string targetAnchor;
    public PanelPrefab() {
    }
}
[Serializable]
public class StackItem {
    public string panelId;
    public Transform panelTransform;
    public StackItem(string id, Transform panel) {
        panelId = id;
        panelTransform = panel;
    }
}
[Serializable]
public class PanelManager : MonoBehaviour {
    public PanelPrefab[] panels;
    public float panelSizeRatio = 1f;
    [NonSerialized()]
    static PanelManager Instance;
    public Transform theHand;
    System.Collections.Generic.List<StackItem> windowStack = new System.Collections.Generic.List<StackItem>();
    GameManager Manager;
    string lastPanelId;
    /// <summary>
    /// Set to 1 by RemovePanel, which pushes the next ShowPanel depth 20 units further. ShowPanel
    /// clears it.
    /// </summary>
    int hadPrevPanel;
    /// <summary>
    /// -1 means no answer yet. HideConfirmPanel stores the caller's status here.
    /// </summary>
    int confirmStatus = -1;
    bool confirmPanelActive;
    GameObject confirmPanel;
    /// <summary>
    /// Raised by ShowConfirmPanelWithMask and cleared when the confirm panel hides.
    /// </summary>
    bool maskNeeded;
    public static PanelManager GetInstance() {
        return Instance;
    }
    public virtual void Awake() {
        // DontDestroyOnLoad keeps the stack list alive across scene changes.
        DontDestroyOnLoad(this);
        Instance = this;
    }
    public virtual void Start() {
        Manager = GameManager.GetInstance();
        lastPanelId = string.Empty;
        // Same ratio as the intro: screen height over the 4:3 height at this width, for example
        // 0.75 on 1920x1080.
        panelSizeRatio = Screen.height * 1f / (Screen.width * 1f / 2048 * 1536);
        confirmStatus = -1;
        confirmPanelActive = false;
        maskNeeded = false;
    }
    public virtual void ShowConfirmPanel(string panelID) {
        ShowConfirmPanel(panelID, string.Empty, 0);
    }
    public virtual void ShowConfirmPanelWithMask(string panelID) {
        // The mask flag is raised only while no confirm panel is open, because ShowConfirmPanel
        // ignores the request in that case.
        if (!confirmPanelActive) {
            maskNeeded = true;
        }
        ShowConfirmPanel(panelID, string.Empty, 0);
    }
    public virtual void ShowConfirmPanel(string panelID, string message) {
        ShowConfirmPanel(panelID, message, 0);
    }
    public virtual void ShowConfirmPanel(string panelID, string message, float xPos) {
        // Only one confirm panel exists at a time. Further calls while one is open are ignored and
        // do not reset the status.
        if (confirmPanelActive) {
            return;
        }
        confirmStatus = -1;
        confirmPanelActive = true;
        // Confirm panels always go under Anchor_MC, not under a configured anchor.
        Transform anchorMC = GameObject.Find("Anchor_MC").transform;
        confirmPanel = (GameObject)GameObject.Instantiate(Resources.Load("Panels/" + panelID), anchorMC.position, Quaternion.identity);
        ((ConfirmPanel)confirmPanel.transform.GetComponent(typeof(ConfirmPanel))).SetHorizontalPos(xPos);
        // The label is replaced only when a message is given; the shorter overloads pass an empty
        // one.
        if (message != string.Empty) {
            ((ConfirmPanel)confirmPanel.transform.GetComponent(typeof(ConfirmPanel))).SetLabel(message);
        }
        confirmPanel.transform.parent = anchorMC;
        // Depth is 60 units more negative than the stacked panel base of -260 - 20n: -320 with no
        // panels, -360 with two. The mask goes at -305 - 20n, between the two.
        float z = -320f - windowStack.Count * 20;
        confirmPanel.transform.position = new Vector3() {x = confirmPanel.transform.position.x, y = confirmPanel.transform.position.y, z = z};
        // The panel starts at its own hiddenDestPos before ShowPanel is called with the target
        // depth.
        confirmPanel.transform.localPosition = ((PanelsBase)confirmPanel.GetComponent(typeof(PanelsBase))).hiddenDestPos;
        if (maskNeeded) {
            GameManager.GetInstance().DisplaySecondaryMask(-305f - windowStack.Count * 20);
        }
        ((PanelsBase)confirmPanel.transform.GetComponent(typeof(PanelsBase))).ShowPanel(-320f - windowStack.Count * 20);
    }
    public virtual void HideConfirmPanel(int status) {
        // The status is stored before hiding, so GetConfirmStatus reports the answer at once.
        // confirmPanelActive stays true until the hide callback runs, which blocks a new confirm
        // panel in the meantime.
        confirmStatus = status;
        ((PanelsBase)confirmPanel.transform.GetComponent(typeof(PanelsBase))).HidePanel(new BooCallable(()=>{
            ConfirmPanelHidden();
        }));
        if (maskNeeded) {
            GameManager.GetInstance().HideSecondaryMask();
            maskNeeded = false;
        }
    }
    public virtual void ConfirmPanelHidden() {
        // Runs from the hide callback; only after this can another confirm panel open.
        confirmPanelActive = false;
        confirmPanel = null;
    }
    public virtual void SetConfirmStatus(int status) {
        confirmStatus = status;
    }
    public virtual int GetConfirmStatus() {
        return confirmStatus;
    }
    public virtual bool IsConfirmPanelActive() {
        return confirmPanelActive;
    }
    public virtual void ShowPanel(string panelID) {
        // An id that is already stacked is never shown twice, and the early return also skips
        // pausing.
        if (IsInTheStackAlready(panelID)) {
            return;
        }
        Manager.PauseGame();
        StackItem topmost = GetTopmostWindow();
        if (!RuntimeServices.EqualityOperator(topmost, null)) {
            ((PanelsBase)topmost.panelTransform.GetComponent(typeof(PanelsBase))).HidePanel(false);
        }
        StackItem newPanel = CreateNewPanel(panelID);
        // ShowPanel's depth uses the count after the push. With one panel already stacked, the new
        // one gets -260 - 40 = -300, or -320 right after a removal.
        windowStack.Add(newPanel);
        ((PanelsBase)newPanel.panelTransform.GetComponent(typeof(PanelsBase))).ShowPanel(-260f - windowStack.Count * 20 - hadPrevPanel * 20);
        hadPrevPanel = 0;
    }
    public virtual void RemovePanel() {
        RemovePanel(null, false);
    }
    public virtual void RemovePanel(ICallable callbackFn) {
        RemovePanel(callbackFn, false);
    }
    public virtual void RemovePanel(ICallable callbackFn, bool toTransition) {
        // With an empty stack nothing is hidden, the game is not resumed and the callback does not
        // run.
        StackItem topmost = GetTopmostWindow();
        if (!RuntimeServices.EqualityOperator(topmost, null)) {
            ((PanelsBase)topmost.panelTransform.GetComponent(typeof(PanelsBase))).HidePanel(true);
            hadPrevPanel = 1;
        } else {
            return;
        }
        windowStack.RemoveAt(windowStack.Count - 1);
        // While panels remain, the new top is reshown at -260 - 20n for the reduced count and the
        // game stays paused. Only the last removal resumes the game and calls back.
        if (windowStack.Count > 0) {
            topmost = GetTopmostWindow();
            if (!RuntimeServices.EqualityOperator(topmost, null)) {
                ((PanelsBase)topmost.panelTransform.GetComponent(typeof(PanelsBase))).ShowPanel(-260f - windowStack.Count * 20);
            }
        } else {
            // toTransition resumes into the TRANSITION state instead of the manager's default.
            if (toTransition) {
                Manager.ResumeGame(GameManager.GameState.TRANSITION);
            } else {
                Manager.ResumeGame();
            }
            if (!RuntimeServices.EqualityOperator(callbackFn, null)) {
                callbackFn.Call(new object[] {});
            }
        }
    }
    public virtual StackItem CreateNewPanel(string panelID) {
        // An unknown or empty id gives null.
        if (!WeHaveThisPanel(panelID)) {
            return null;
        }
        PanelPrefab prefab = GetPanel(panelID);
        // The anchor is found by name in the current scene on every call.
        Transform anchor = GameObject.Find(prefab.targetAnchor).transform;
        GameObject newPanel = (GameObject)GameObject.Instantiate(Resources.Load("Panels/" + prefab.id), anchor.position, Quaternion.identity);
        newPanel.transform.parent = anchor;
        // The initial depth uses the count before the push; ShowPanel then applies its own depth.
        float z = -260f - windowStack.Count * 20;
        newPanel.transform.position = new Vector3() {x = newPanel.transform.position.x, y = newPanel.transform.position.y, z = z};
        newPanel.transform.localPosition = ((PanelsBase)newPanel.GetComponent(typeof(PanelsBase))).hiddenDestPos;
        return new StackItem(panelID, newPanel.transform);
    }
    /// <summary>
    /// zPos is unboxed as a float. Ids that are not in the stack are ignored.
    /// </summary>
    public virtual void SetPanelZposInTheStack(string panelID, object zPos) {
        Transform panel = GetPanelFromTheStack(panelID);
        if (panel != null) {
            panel.localPosition = new Vector3() {x = panel.localPosition.x, y = panel.localPosition.y, z = RuntimeServices.UnboxSingle(zPos)};
        }
    }
    public virtual PanelPrefab GetPanel(string id) {
        // Linear search where the first matching entry wins; an empty id returns null without
        // searching. WeHaveThisPanel applies the same rule.
        if (id != string.Empty) {
            for (int i = 0; i < panels.Length; i++) {
                if (id == panels[i].id) {
                    return panels[i];
                }
            }
        }
        return null;
    }
    public virtual bool WeHaveThisPanel(string id) {
        if (id != string.Empty) {
            for (int i = 0; i < panels.Length; i++) {
                if (id == panels[i].id) {
                    return true;
                }
            }
        }
        return false;
    }
    public virtual StackItem GetTopmostWindow() {
        // The top is the last list element, or null when the stack is empty.
        return windowStack.Count > 0 ? windowStack[windowStack.Count - 1] : null;
    }
    public virtual string GetTopmostWindowId() {
        return windowStack.Count > 0 ? windowStack[windowStack.Count - 1].panelId : null;
    }
    public virtual bool IsInTheStackAlready(string id) {
        // Matches by id, scanning from the bottom of the stack.
        for (int i = 0; i < windowStack.Count; i++) {
            if (windowStack[i].panelId == id) {
                return true;
            }
        }
        return false;
    }
    public virtual Transform GetPanelFromTheStack(string id) {
        for (int i = 0; i < windowStack.Count; i++) {
            if (windowStack[i].panelId == id) {
                return windowStack[i].panelTransform;
            }
        }
        return null;
    }
    public virtual bool HasActivePanels() {
        return windowStack.Count > 0;
    }
    public virtual void Reset() {
        // Only the entries are forgotten; the panel objects are neither hidden nor destroyed.
        windowStack.Clear();
    }
    public virtual void ShowTopWindow() {
        // Shows the top panel again without changing the stack or resuming the game.
        StackItem topmost = GetTopmostWindow();
        if (!RuntimeServices.EqualityOperator(topmost, null)) {
            ((PanelsBase)topmost.panelTransform.GetComponent(typeof(PanelsBase))).ShowPanel();
        }
    }
    public virtual void HideTopWindow() {
        // Hides the top panel but leaves it in the stack, unlike RemovePanel.
        StackItem topmost = GetTopmostWindow();
        if (!RuntimeServices.EqualityOperator(topmost, null)) {
            ((PanelsBase)topmost.panelTransform.GetComponent(typeof(PanelsBase))).HidePanel(false);
        }
    }
    public virtual int GetWindowsStackSize() {
        return windowStack.Count;
    }
    /// <summary>
    /// Clones the hand prefab. With a named parent, deltaPos is a local offset from that object;
    /// with an empty name, it is a world position. Returns null when no hand prefab is assigned.
    /// </summary>
    public virtual Transform InitHand(string parentName, HandDirections direction, Vector3 deltaPos, float delay) {
        if (theHand == null) {
            return null;
        }
        Transform parentTransform = null;
        if (parentName != string.Empty) {
            parentTransform = GameObject.Find(parentName).transform;
        }
        Transform newHand = (Transform)GameObject.Instantiate(theHand, new Vector3() {x = 0, y = 0, z = -10}, Quaternion.identity);
        if (parentTransform != null) {
            newHand.position = parentTransform.position;
            newHand.parent = parentTransform;
            newHand.localPosition = deltaPos;
        } else {
            newHand.position = deltaPos;
        }
        PointingHand componentHand = (PointingHand)newHand.GetComponent(typeof(PointingHand));
        if (componentHand != null) {
            // The direction is set before the action is started after the given delay.
            componentHand.SetupHand(direction);
            componentHand.StartTheAction(delay);
        }
        return newHand;
    }
}
