/*
 * Gathers touch and mouse input each frame and hands it to registered TouchHandler objects, which
 * are kept in two lists ordered by ascending m_fSortDepth. When any modal handler is registered,
 * touches go to every modal handler and regular handlers get none; otherwise regular handlers are
 * tried in order until one returns true. Handlers join and leave through AddTouchHandler,
 * RemoveTouchHandler, SetModalTouchHandler and ReleaseModalTouchHandler. The same component can
 * also tilt physics gravity to follow device orientation, and it keeps the listed objects alive
 * across scene loads.
 */
using UnityEngine;
using System.Collections;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and every caller reaches the manager through this field.
    /// </summary>
    public static InputManager m_Singleton = null;
    public GameObject[] m_DontDestroy;

	public float m_fAmountOfGravity = 1.0f;
    public bool m_bGravityOrientation = false;

    ArrayList m_TouchHandlers;
    ArrayList m_ModalTouchHandlers;

    float m_fLastClickTime = 0.0f;
    int m_iTapCount = 1;
    bool m_bInputEnabled = true;

    /// <summary>
    /// A second instance logs an error and requests quit, yet the assignment below still runs, so
    /// the newest instance ends up in m_Singleton.
    /// </summary>
    void Awake()
    {
        if (m_Singleton != null)
        {
            Debug.LogError("ERROR: Multiple InputManager objects");
            Application.Quit();
        }
        m_Singleton = this;

        m_TouchHandlers = new ArrayList();
        m_ModalTouchHandlers = new ArrayList();

        foreach (GameObject o in m_DontDestroy)
            DontDestroyOnLoad(o);
    }

    /// <summary>
    /// Inserts the handler before the first entry with a greater sort depth, keeping the list
    /// ascending, and a handler with equal depth goes after existing ones. For example, adding
    /// depth 2 to depths [1, 3] gives [1, 2, 3]. It returns early if the handler is met before that
    /// point, and null is ignored.
    /// </summary>
    public void AddTouchHandler(TouchHandler touchHandler)
    {
        if (touchHandler != null)
        {
            for (int i = 0; i < m_TouchHandlers.Count; ++i)
            {
                if (((TouchHandler)m_TouchHandlers[i]) == touchHandler)
                    return;
                else if (((TouchHandler)m_TouchHandlers[i]).m_fSortDepth > touchHandler.m_fSortDepth)
                {
                    m_TouchHandlers.Insert(i, touchHandler);
                    return;
                }
            }
            m_TouchHandlers.Add(touchHandler);
        }
    }

    /// <summary>
    /// Cancellation happens only on the change from enabled to disabled, and only the currently
    /// active group (modal if any, else regular) gets CancelTouch.
    /// </summary>
    public void EnableInput(bool bEnable)
    {
        if (m_bInputEnabled && !bEnable)
        {
            if (m_ModalTouchHandlers.Count > 0)
            {
                foreach (TouchHandler th in m_ModalTouchHandlers)
                    th.CancelTouch();
            }
            else
            {
                foreach (TouchHandler th in m_TouchHandlers)
                    th.CancelTouch();
            }
        }
        m_bInputEnabled = bEnable;
    }

    public bool IsModalTouchHandler(TouchHandler test)
    {
        foreach (TouchHandler th in m_ModalTouchHandlers)
        {
            if (test == th)
                return true;
        }
        return false;
    }

    void OnDestroy()
    {

    }

    public void RemoveTouchHandler(TouchHandler touchHandler)
    {
        if (touchHandler != null)
        {
            for (int i = 0; i < m_TouchHandlers.Count; ++i)
            {
                if (((TouchHandler)m_TouchHandlers[i]) == touchHandler)
                {
                    m_TouchHandlers.RemoveAt(i);
                    // Steps back so the element that shifted into slot i is checked too, which
                    // removes every copy of the handler.
                    --i;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same depth-ordered insertion as AddTouchHandler, but on the modal list.
    /// </summary>
    public void SetModalTouchHandler(TouchHandler touchHandler)
    {
        if (touchHandler != null)
        {
            for (int i = 0; i < m_ModalTouchHandlers.Count; ++i)
            {
                if (((TouchHandler)m_ModalTouchHandlers[i]) == touchHandler)
                    return;
                else if (((TouchHandler)m_ModalTouchHandlers[i]).m_fSortDepth > touchHandler.m_fSortDepth)
                {
                    m_ModalTouchHandlers.Insert(i, touchHandler);
                    return;
                }
            }
            m_ModalTouchHandlers.Add(touchHandler);
        }
    }

    public void ReleaseModalTouchHandler (TouchHandler touchHandler)
    {
        for (int i = 0; i < m_ModalTouchHandlers.Count; ++i)
        {
            // Passing null removes every modal handler, which puts routing back on the regular
            // handlers.
            if (touchHandler == null || ((TouchHandler)m_ModalTouchHandlers[i]) == touchHandler)
            {
                m_ModalTouchHandlers.RemoveAt(i);
                --i;
            }
        }
    }

    void Update()
    {
        if (m_bGravityOrientation)
        {
			// Gravity points toward the side of the device that faces down, scaled by
			// m_fAmountOfGravity. Orientations not listed here leave Physics.gravity as it was.
			switch (Input.deviceOrientation)
			{
			case DeviceOrientation.FaceDown:
			    Physics.gravity = Vector3.forward * m_fAmountOfGravity;
			    break;
			case DeviceOrientation.FaceUp:
			    Physics.gravity = Vector3.back * m_fAmountOfGravity;
			    break;
			case DeviceOrientation.LandscapeLeft:
			    Physics.gravity = Vector3.right * m_fAmountOfGravity;
			    break;
			case DeviceOrientation.LandscapeRight:
			    Physics.gravity = Vector3.left * m_fAmountOfGravity;
			    break;
			case DeviceOrientation.Portrait:
			    Physics.gravity = Vector3.down * m_fAmountOfGravity;
			    break;
			case DeviceOrientation.PortraitUpsideDown:
			    Physics.gravity = Vector3.up * m_fAmountOfGravity;
			    break;
			}
        }

        if (m_bInputEnabled)
        {
            bool bUseMouse = true;
            
            // Any real touch this frame turns off the mouse fallback below, so touch and mouse
            // events are never both sent in one frame.
            foreach (Touch touch in Input.touches)
            {
                bUseMouse = false;
                if (m_ModalTouchHandlers.Count > 0)
                {
                    // modal touch handlers
                    foreach (TouchHandler th in m_ModalTouchHandlers)
                    {
                        // Modal handlers all receive the touch whatever they return, so none can
                        // block the others.
                        th.HandleTouch(touch.fingerId, touch.phase, touch.position, touch.tapCount);
                    }
                }
                else
                {
                    // regular touch handlers hander
                    foreach (TouchHandler th in m_TouchHandlers)
                    {
                        if (th.HandleTouch(touch.fingerId, touch.phase, touch.position, touch.tapCount))
                            break;
                    }
                }
            }

            Vector3 vAcceleration = Input.acceleration;
            // Acceleration goes only to regular handlers that opt in, and stops at the first that
            // returns true; modal handlers never receive it.
            foreach (TouchHandler th in m_TouchHandlers)
            {
                if (th.m_bHandlesAcceleration && th.HandleAcceleration(vAcceleration))
                    break;
            }

            if (bUseMouse)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Presses less than 0.5 seconds apart count as repeated taps. At 1.00 s, 1.30
                    // s and 1.70 s the counts are 1, 2 and 3, and a press at 2.40 s resets the
                    // count to 1.
                    if (Time.timeSinceLevelLoad - m_fLastClickTime < 0.50f)
                        ++m_iTapCount;
                    else
                        m_iTapCount = 1;
                    m_fLastClickTime = Time.timeSinceLevelLoad;

                    if (m_ModalTouchHandlers.Count > 0)
                    {
                        // modal touch handlers
                        foreach (TouchHandler th in m_ModalTouchHandlers)
                        {
                            // Mouse input is reported as finger id 11, so handlers that track a
                            // finger id treat the mouse like any other finger.
                            th.HandleTouch(11, TouchPhase.Began, Input.mousePosition, m_iTapCount);
                        }
                    }
                    else
                    {
                        // regular touch handlers hander
                        foreach (TouchHandler th in m_TouchHandlers)
                        {
                            if (th.HandleTouch(11, TouchPhase.Began, Input.mousePosition, m_iTapCount))
                                break;
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    if (m_ModalTouchHandlers.Count > 0)
                    {
                        // modal touch handlers
                        foreach (TouchHandler th in m_ModalTouchHandlers)
                        {
                            th.HandleTouch(11, TouchPhase.Ended, Input.mousePosition, m_iTapCount);
                        }
                    }
                    else
                    {
                        // regular touch handlers hander
                        foreach (TouchHandler th in m_TouchHandlers)
                        {
                            if (th.HandleTouch(11, TouchPhase.Ended, Input.mousePosition, m_iTapCount))
                                break;
                        }
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    if (m_ModalTouchHandlers.Count > 0)
                    {
                        // modal touch handlers
                        foreach (TouchHandler th in m_ModalTouchHandlers)
                        {
                            th.HandleTouch(11, TouchPhase.Moved, Input.mousePosition, m_iTapCount);
                        }
                    }
                    else
                    {
                        // regular touch handlers hander
                        foreach (TouchHandler th in m_TouchHandlers)
                        {
                            if (th.HandleTouch(11, TouchPhase.Moved, Input.mousePosition, m_iTapCount))
                                break;
                        }
                    }
                }
            }
        }
    }
}
