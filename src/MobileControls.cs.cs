/*
 * Reads touch input on mobile builds, turns it into static movement and look values and draws an
 * on-screen stick. Update tracks at most two fingers. The finger claimed by the pad rectangle
 * drives moveX/moveY and the stick offset. A finger elsewhere feeds touchDeltaX/Y and, while the
 * pad is held, raycasts to press scene objects. Start fixes the pad geometry in screen pixels from
 * the widthLimit scale, and OnGUI draws the stick in canvas units from the offsets that Update
 * stored.
 */
using System;
using UnityEngine;

public class MobileControls : MonoBehaviour
{
    public Texture2D stickBase, stickHead;
    public GUISkin skinRest;
    public AudioClip clickSound;

    bool isMobile;
    Rect padRect;
    /// <summary>
    /// Finger ids that own the pad and the slide; -1 means the role is free.
    /// </summary>
    int padTouchNum = -1, slideTouchNum = -1;
    Vector2 joyCenter;
    float maxMove;
    /// <summary>
    /// Converts screen pixels back to canvas units; at scale 0.5 it is 2.
    /// </summary>
    float invScale;
    int maxwidth, maxheight;
    float deltaX, deltaY;
    /// <summary>
    /// Digital stick direction, each -1, 0 or 1.
    /// </summary>
    public static int moveX, moveY;
    /// <summary>
    /// Last non-zero drag delta of the slide finger in pixels. It is reset to 0 when that finger
    /// lifts or no finger is down.
    /// </summary>
    public static float touchDeltaX, touchDeltaY;

    AudioSource myAudio;

    GameObject objGrab;

    public void Start()
    {
        objGrab = null;
        myAudio = (AudioSource)transform.gameObject.GetComponent(typeof(AudioSource));
        float scalemat = 1f * Screen.width / GUISettingss.widthLimit;
        invScale = 1 / scalemat;

        // Pad area, stick centre and the 70-unit travel radius are stored in screen pixels so they
        // compare directly with touch positions.
        padRect = new Rect(0, Screen.height - 240 * scalemat, 240 * scalemat, 240 * scalemat);
        joyCenter = new Vector2(140 * scalemat, Screen.height - 140 * scalemat);
        maxMove = 70 * scalemat;

        deltaX = 0;
        deltaY = 0;

        moveX = 0;
        moveY = 0;
    }

    public void Update()
    {
        if (PlayIntroSound.mobile)
        {
            int i;
            int numTouches = Input.touchCount;

            if (numTouches > 0)
            {
                // checking all touches
                for (i = 0; i < Mathf.Min(numTouches, 2); i++)
                {
                    Touch touch = Input.GetTouch(i);

                    // && binds tighter than ||. A finger is therefore taken when the pad is free
                    // and a new touch begins inside padRect, or when it is the finger already
                    // holding the pad, even if it has moved outside the rectangle.
                    if (padTouchNum == -1 && touch.phase == TouchPhase.Began && padRect.Contains(touch.position) || touch.fingerId == padTouchNum)
                    {
                        padTouchNum = touch.fingerId;
                        Vector2 posDif = touch.position - joyCenter;
                        // The offset is limited to the stick radius. At scale 0.5 that radius is
                        // 35 pixels, which becomes 70 canvas units after multiplying by invScale.
                        posDif = Vector2.ClampMagnitude(posDif, maxMove);
                        // deltaY is negated because touch y grows upward while GUI y grows
                        // downward.
                        deltaX = posDif.x * invScale;
                        deltaY = -posDif.y * invScale;

                        // The dead zone is 30% of the radius: 70 canvas units gives 21, so deltaX
                        // 30 sets moveX to 1, and deltaY above 21 sets moveY to -1. Inside the
                        // dead zone nothing is assigned, so a direction stays set until the finger
                        // lifts.
                        if (deltaX > maxMove * invScale * 0.3f)
                            moveX = 1;
                        if (deltaX < -maxMove * invScale * 0.3f)
                            moveX = -1;
                        if (deltaY > maxMove * invScale * 0.3f)
                            moveY = -1;
                        if (deltaY < -maxMove * invScale * 0.3f)
                            moveY = 1;
                    }

                    // handling touch-up
                    if (touch.fingerId == padTouchNum && touch.phase == TouchPhase.Ended)
                    {
                        moveX = 0;
                        moveY = 0;
                        deltaX = 0;
                        deltaY = 0;

                        padTouchNum = -1;
                    }

                    // A new touch outside the pad becomes the slide finger. It raycasts up to 50
                    // units into the scene only when the pad is already held.
                    if (slideTouchNum == -1 && touch.phase == TouchPhase.Began && !padRect.Contains(touch.position))
                    {
                        slideTouchNum = touch.fingerId;

                        if (padTouchNum > -1)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(touch.position);
                            RaycastHit hit = new RaycastHit();
                            if (Physics.Raycast(ray, out hit, 50))
                            {
                                // A hit on the item to find or on one of the listed object names
                                // receives OnMouseDown and is kept in objGrab for the matching
                                // OnMouseUp. Any other hit costs one point, floored at 0, and
                                // plays the click sound with a pitch between 0.9 and 1.11.
                                if (hit.transform.name == GameControl.toFind || hit.transform.name == "FlareGun" || hit.transform.name == "FlareRound" || hit.transform.name == "Switch1" || hit.transform.name == "Switch2" || hit.transform.name == "FlashLight" || hit.transform.name == "Puerta 1" || hit.transform.name == "Puerta 3" || hit.transform.name == "Puerta 4")
                                {
                                    hit.transform.gameObject.SendMessage("OnMouseDown");
                                    objGrab = hit.transform.gameObject;
                                }
                                else
                                {
                                    GUISettingss.score--;
                                    if (GUISettingss.score < 0)
                                        GUISettingss.score = 0;

                                    myAudio.clip = clickSound;
                                    myAudio.pitch = UnityEngine.Random.Range(.9f, 1.11f);
                                    myAudio.volume = GUISettingss.volumeFX;
                                    myAudio.Play();
                                }
                            }
                        }
                    }

                    if (touch.fingerId == slideTouchNum && touch.phase == TouchPhase.Moved)
                    {
                        Vector2 delta = touch.deltaPosition;

                        // Zero deltas are skipped, so the last movement stays in place while the
                        // finger rests.
                        if (delta != Vector2.zero)
                        {
                            touchDeltaX = delta.x;
                            touchDeltaY = delta.y;
                        }
                    }

                    if (touch.fingerId == slideTouchNum && touch.phase == TouchPhase.Ended)
                    {
                        if (objGrab) objGrab.SendMessage("OnMouseUp");

                        touchDeltaX = 0;
                        touchDeltaY = 0;
                        slideTouchNum = -1;
                        objGrab = null;
                    }
                }
            }
            else // no touches
            {
                // With no finger down every value is cleared. This also frees fingers whose
                // touches ended in a phase other than Ended.
                moveX = 0;
                moveY = 0;
                padTouchNum = -1;
                slideTouchNum = -1;
                deltaX = 0;
                deltaY = 0;
                touchDeltaX = 0;
                touchDeltaY = 0;
            }
        }
    }

    void OnGUI()
    {
        if (PlayIntroSound.mobile)
        {
            maxwidth = Screen.width;
            maxheight = Screen.height;

            if (Screen.width < GUISettingss.widthLimit || PlayIntroSound.mobile)
            {
                GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
                maxwidth = GUISettingss.widthLimit;
                maxheight = (GUISettingss.widthLimit * Screen.height) / Screen.width;
            }
            GUI.skin = skinRest;

            // Both boxes are placed in canvas units; the head is offset by the clamped stick
            // delta, up to 70 units.
            GUI.Box(new Rect(40, 40, 200, 200), stickBase);
            GUI.Box(new Rect(40 + deltaX, 40 + deltaY, 200, 200), stickHead);
        }
    }
}
