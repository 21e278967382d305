/*
 * Plays the intro sequence. Background tables and an image holder scroll left on each fixed step.
 * Meanwhile, images loaded by id from Resources/Intro fly in one after another with HOTween. Start
 * hides the black mask, logs the first launch, computes the screen ratio and sets canRun, which
 * gates FixedUpdate. Once every image has appeared and a final wait has passed, the last image
 * zooms and fades to black, and then the _menu scene loads. The screen is kept awake only until
 * that ending starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Holoville.HOTween;
[Serializable]
public class IntroImage {
    public string id;
    public float transformDuration = 1f;
    public IntroImage() {
    }
}
[Serializable]
public class IntroScript : MonoBehaviour {
    public IntroImage[] images;
    public float scrollSpeed;
    public Transform[] tables;
    public Transform imageHolder;
    public Transform[] imgCache;
    float imageSizeRatio = 1f;
    float _timeAtCurrentFrame;
    float _timeAtLastFrame;
    float deltaTime;
    float elapsedTime;
    float nextImage;
    int imageIndex;
    bool canRun;
    bool lastImg;
    GameObject img;
    public virtual void Awake() {
        canRun = false;
        lastImg = false;
        // -1 is SleepTimeout.NeverSleep, so the device stays awake during the intro.
        Screen.sleepTimeout = -1;
    }
    public virtual void Start() {
        // The PLAYING state is set only after the mask has finished hiding.
        GameManager.GetInstance().HideBlackMask(new BooCallable(()=>{
            return GameManager.GetInstance().State = GameManager.GameState.PLAYING;
        }));
        // isFirstRun of -1 means the launch event has not been logged yet; setting it to 0 makes
        // the event fire once.
        if (GameManager.GetInstance().isFirstRun == -1) {
            FlurryAndroid.logEvent("app_launch");
            GameManager.GetInstance().isFirstRun = 0;
        }
        _timeAtCurrentFrame = Time.time;
        _timeAtLastFrame = _timeAtCurrentFrame;
        elapsedTime = 0;
        imageIndex = 0;
        nextImage = 0;
        // Screen height divided by the height a 2048x1536 layout would have at this width. For
        // example, 1920x1080 gives 1080 / 1440 = 0.75, and 2048x1536 gives 1.
        imageSizeRatio = Screen.height * 1f / (Screen.width * 1f / 2048 * 1536);
        canRun = true;
        GameAudioManager.GetInstance().PlaySound("INTROMUSIC", true);
    }
    public virtual void FixedUpdate() {
        if (!canRun) {
            return;
        }
        // Step time is measured from Time.time, so the first step after Start gets the time since
        // Start.
        _timeAtCurrentFrame = Time.time;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;
        elapsedTime += deltaTime;
        if (!lastImg) {
            for (int i = 0; i < tables.Length; i++) {
                float newX = tables[i].localPosition.x - scrollSpeed * deltaTime;
                // Tables wrap around: once past -2048 they jump 4096 to the right, so for example
                // -2050 becomes 2046.
                if (newX < -2048f) {
                    newX += 4096f;
                }
                tables[i].localPosition = new Vector3() {x = newX, y = tables[i].localPosition.y, z = tables[i].localPosition.z};
            }
            // The holder scrolls at the same speed but never wraps. Its images drift off to the
            // left and are culled below.
            float x = imageHolder.localPosition.x - scrollSpeed * deltaTime;
            imageHolder.localPosition = new Vector3() {x = x, y = imageHolder.localPosition.y, z = imageHolder.localPosition.z};
        }
        // nextImage is an elapsed-time deadline. It starts at 0, so the first image spawns on the
        // first step.
        if (elapsedTime > nextImage) {
            if (imageIndex < images.Length) {
                img = (GameObject)GameObject.Instantiate(Resources.Load("Intro/" + images[imageIndex].id), new Vector3() {x = 0, y = 0, z = 0}, Quaternion.identity);
                float dir = UnityEngine.Random.value >= 0.5f ? -1f : 1f;
                // Spawns far to the right, randomly at y = 1024 ± 2048. Z drops by 2 per index, so
                // every image gets its own depth.
                img.transform.position = new Vector3() {x = 3024, y = 1024 + 2048 * dir, z = -10 - imageIndex * 2};
                img.transform.localScale = new Vector3(2.8f, 2.8f, 1f);
                // Random final tilt in the range (-8, 8] degrees. The spawn angle itself is fixed
                // at 50.
                float rot = 8f - UnityEngine.Random.value * 16f;
                img.transform.eulerAngles = new Vector3() {x = img.transform.eulerAngles.x, y = img.transform.eulerAngles.y, z = 50};
                img.transform.parent = imageHolder;
                // Over 0.5 s the image moves to x 1624 and y 768 scaled by the screen ratio,
                // shrinks to 1.8 × ratio × 0.9, and settles at the random tilt.
                HOTween.To(img.transform, 0.5f, new TweenParms().Prop("position", new Vector3() {x = 1624, y = 768 * imageSizeRatio, z = -10 - imageIndex * 2}).Prop("localScale", new Vector3(1.8f * (imageSizeRatio * 0.9f), 1.8f * (imageSizeRatio * 0.9f), 1f)).Prop("eulerAngles", new Vector3() {x = 0, y = 0, z = rot}).Ease(EaseType.EaseInQuad).OnComplete(()=>{}));
                // The gap between images is the time it takes to scroll 750 units; for example, a
                // scrollSpeed of 250 gives 3 s.
                nextImage = elapsedTime + 750 / scrollSpeed;
                imageIndex++;
                if (imageIndex >= images.Length) {
                    // After the last image, the wait before the ending is 8 s instead.
                    nextImage = elapsedTime + 8;
                }
                {
                    // Only the oldest child is checked per spawn, so at most one image that has
                    // scrolled past x -750 is removed each time. Detaching it first drops it from
                    // the child order immediately.
                    Transform firstChild = imageHolder.GetChild(0);
                    if (firstChild != null) {
                        if (firstChild.position.x < -750f) {
                            firstChild.parent = null;
                            UnityEngine.Object.Destroy(firstChild.gameObject);
                        }
                    }
                }
            } else {
                // Ending: -2 restores the system sleep setting, and clearing canRun stops any
                // further steps.
                Screen.sleepTimeout = -2;
                lastImg = true;
                canRun = false;
                if (img != null) {
                    // The skip button is moved to z 1000 before the ending plays.
                    GameObject skipButton = GameObject.Find("ButtonSkipIntro");
                    if (skipButton != null) {
                        skipButton.transform.position = new Vector3() {x = skipButton.transform.position.x, y = skipButton.transform.position.y, z = 1000};
                    }
                    // The final image zooms over 3 s. On completion the status is reported, the
                    // music fades out and the menu loads.
                    HOTween.To(img.transform, 3f, new TweenParms().Prop("localScale", new Vector3(3f * (imageSizeRatio * 0.9f), 3f * (imageSizeRatio * 0.9f), 1f)).Prop("localRotation", new Vector3() {x = 0, y = 0, z = 0}).Ease(EaseType.EaseInQuad).OnComplete(()=>{
                        ReportStatus();
                        GameAudioManager.GetInstance().RemoveSource("INTROMUSIC", 0.8f);
                        Application.LoadLevel("_menu");
                    }));
                    tk2dSprite sprite = (tk2dSprite)img.transform.GetComponent(typeof(tk2dSprite));
                    // The darkening starts at 1.95 s and lasts 1 s, so it ends at 2.95 s, just
                    // before the zoom's completion.
                    HOTween.To(sprite, 1f, new TweenParms().Prop("color", new Color() {r = 0, g = 0, b = 0, a = 1f}).Delay(1.95f).Ease(EaseType.EaseInOutQuad));
                } else {
                    // With no images configured, the menu loads straight away through the manager.
                    GameManager.GetInstance().LoadLevel("_menu");
                }
            }
        }
    }
    /// <summary>
    /// Logs an analytics event with the number of images shown. Setting very_first_run to 1
    /// afterwards means this happens only once.
    /// </summary>
    public virtual void ReportStatus() {
        if (GameManager.GetInstance().GetHelpPanelStatus("very_first_run") == 0) {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Kepkocka: ", imageIndex.ToString());
            FlurryAndroid.logEvent("1st_intro_end", parameters);
            GameManager.GetInstance().SetHelpPanelStatus("very_first_run", 1);
        }
    }
}
