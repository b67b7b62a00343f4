/*
 * Gives the rest of the game one touch interface on desktop and mobile. On Windows and macOS
 * players and editors, Update turns the left or right mouse button into a single synthetic Touch
 * held in static fields. It moves that touch through Began, Moved or Stationary and back to Ended
 * on release. On iPhone and Android, Update copies the first real touch instead. The static
 * GetTouch and TouchCount read this state, or Input directly on mobile, so callers need no
 * platform checks; other platforms report no touches.
 */
using UnityEngine;

public class TapHandler : MonoBehaviour
{
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;

        /// <summary>
        /// Leaves deltaTime at the current frame time rather than zero, and phase at Ended so that
        /// a reset touch reads as released.
        /// </summary>
        public void Reset()
        {
            fingerId = 0;
            position = Vector2.zero;
            deltaPosition = Vector2.zero;
            deltaTime = Time.deltaTime;
            tapCount = 0;
            phase = TouchPhase.Ended;
        }

        public void Copy(UnityEngine.Touch touch)
        {
            fingerId = touch.fingerId;
            position = touch.position;
            deltaPosition = touch.deltaPosition;
            deltaTime = touch.deltaTime;
            tapCount = touch.tapCount;
            phase = touch.phase;
        }
    }
    /// <summary>
    /// Mouse position at the last press or move, used as the origin for the next Moved delta.
    /// </summary>
    private static Vector2 s_oldPosition = Vector2.zero;
    /// <summary>
    /// True only on desktop frames with a press, hold or release of either button; it makes
    /// TouchCount report one touch.
    /// </summary>
    private static bool s_isTapped = false;
    private static Touch s_touch;

    private void Start()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                {
                    // Starts the synthetic touch in the released state at the current mouse
                    // position, before any button is pressed.
                    s_touch.Reset();
                    s_oldPosition = Input.mousePosition;
                    s_touch.position = Input.mousePosition;
                }
                break;
        }
    }

    private void Update()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                {
                    s_isTapped = false;
                    if (Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width ||
                        Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
                    {
                        // With the cursor outside the window, the touch ends and s_isTapped stays
                        // false, so TouchCount is zero; position keeps its last in-window value.
                        s_touch.phase = TouchPhase.Ended;
                        break;
                    }

                    s_touch.position = Input.mousePosition;
                    s_touch.deltaTime = Time.deltaTime;

                    if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                    {
                        s_isTapped = true;
                        // A press that follows any other phase starts with zero elapsed time; only
                        // a press that follows a frame already in Began keeps the frame time.
                        if (s_touch.phase != TouchPhase.Began)
                        {
                            s_touch.deltaTime = 0f;
                        }
                        else
                        {
                            s_touch.deltaTime = Time.deltaTime;
                        }

                        s_touch.phase = TouchPhase.Began;
                        s_touch.deltaPosition = Vector2.zero;
                        s_oldPosition = s_touch.position;
                    }
                    else if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                    {
                        s_isTapped = true;
                        if (s_touch.position != s_oldPosition)
                        {
                            s_touch.phase = TouchPhase.Moved;
                            // For example, an origin of (100, 200) and a current position of (110,
                            // 195) give a delta of (10, -5). The origin then moves to (110, 195),
                            // so the next delta covers only the next frame.
                            s_touch.deltaPosition = (s_touch.position - s_oldPosition);
                            s_oldPosition = s_touch.position;
                        }
                        else
                        {
                            s_touch.phase = TouchPhase.Stationary;
                            s_touch.deltaPosition = Vector2.zero;
                        }
                    }
                    else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
                    {
                        s_isTapped = true;
                        // The release frame still counts as a tap; it reports phase Ended at the
                        // release position with zero deltaPosition.
                        s_touch.Reset();
                        s_touch.position = Input.mousePosition;
                        s_oldPosition = Input.mousePosition;
                    }
                }
                break;

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    if (Input.touchCount == 0)
                    {
                        // With no touches, the previous frame's s_touch is left as it was.
                        return;
                    }

                    s_touch.Copy(Input.GetTouch(0));

                    switch (s_touch.phase)
                    {
                        case TouchPhase.Began:
                        case TouchPhase.Stationary:
                            break;

                        case TouchPhase.Moved:
                            if (s_touch.deltaTime != 0)
                            {
                                // Rescales the movement from the interval the touch reports to the
                                // length of the current frame: a delta of (12, 0) over 0.033 s in
                                // a 0.0167 s frame becomes about (6.07, 0). The zero check avoids
                                // dividing by zero.
                                s_touch.deltaPosition *= (Time.deltaTime / s_touch.deltaTime);
                            }
                            break;

                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            break;
                    }
                }
                break;
        }
    }

    private Vector2 _NormalizeScreenDim(Vector3 mousePos)
    {
        // Maps a pixel position to fractions of the screen size; for example, (640, 400) on a
        // 1280x800 screen gives (0.5, 0.5).
        float posX = mousePos.x / Screen.width;
        float posY = mousePos.y / Screen.height;
        Vector2 retPos = new Vector2(posX, posY);

        return retPos;
    }

    public static Touch GetTouch(int touchId)
    {
        Touch retData;
        retData = new Touch();

        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                {
                    // Desktop has only the one synthetic touch, so touchId is ignored.
                    return s_touch;
                }

            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                {
                    // Reads Input directly rather than s_touch, applying the same frame-time
                    // rescaling of deltaPosition as Update.
                    retData.Copy(Input.GetTouch(touchId));

                    if (retData.deltaTime != 0)
                    {
                        retData.deltaPosition *= (Time.deltaTime / retData.deltaTime);
                    }
                    return retData;
                }
        }

        // Other platforms get a Touch with every field at its default zero value.
        return retData;
    }

    public static int TouchCount
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                    {
                        if (s_isTapped)
                        {
                            return 1;
                        }

                        return 0;
                    }

                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                    {
                        return Input.touchCount;
                    }
            }

            return 0;
        }
    }
};
