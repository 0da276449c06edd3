using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Visilize the touch event
/// </summary>
public class TouchVisualizer : MonoBehaviour
{

    /// <summary>
    /// The finger Image
    /// </summary>
	public Image Finger;
    /// <summary>
    /// The hold Image
    /// </summary>
    public Image Hold;
    /// <summary>
    /// The cursor Image
    /// </summary>
    public Image Cursor;
    /// <summary>
    /// If wait timeout, fingger would be not visible
    /// </summary>
    public float NonTouchVisualizeTime;
    /// <summary>
    /// Whethe visualize the touch event
    /// </summary>
    public bool Visualize;

    /// <summary>
    /// The CanvasGroup of finger.
    /// </summary>
    public CanvasGroup CanvasGroup;

    /// <summary>
    /// The data provider.
    /// </summary>
    Prime31.TouchKitLite TouchKit;
    /// <summary>
    /// The current state
    /// </summary>
    public Estate State;

    /// <summary>
    /// The state of the finger's visualization
    /// </summary>
    public enum Estate
    {
        None,
        ShowFinger,
        HideFinger
    }

    void Start()
    {
        TouchKit = Prime31.TouchKitLite.instance;
    }

    /// <summary>
    /// Set the "Visualize" flag to true.
    /// </summary>
    public void StartVisualizeTouch()
    {
        VisualizeTouch(true);
    }

    /// <summary>
    /// Set the "Visualize" flag to false.
    /// </summary>
    public void EndVisualizeTouch()
    {
        VisualizeTouch(false);
    }

    /// <summary>
    /// Set the Visualize flag and the visibility of UI image.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enable the visualization.</param>
    public void VisualizeTouch(bool enabled)
    {
        Visualize = enabled;
        // Alpha and State are left as they are.
        Finger.enabled = enabled;
        Hold.enabled = enabled;
        Cursor.enabled = enabled;
    }

    private float LastTouchTime;
    
    void LateUpdate()
    {
        if (Visualize)
        {
        if (TouchKit.liveTouches.Count > 0)
        {
            // Only the first live touch moves the cursor and drives the hold marker.
            var touch = TouchKit.liveTouches[0];
            Cursor.rectTransform.position = touch.position;
            LastTouchTime = Time.time;
            StartCoroutine(ShowFinger());
            {
                switch (touch.phase)
                {
                    // The cursor position was already set above, so these phases need nothing
                    // more.
                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:
                        {
                        } break;
                    case TouchPhase.Began:
                        {
                            StartCoroutine(ShowHold());
                        } break;
                    case TouchPhase.Ended:
                        {
                            StartCoroutine(HideHold());
                        } break;
                    case TouchPhase.Canceled:
                        {
                            StartCoroutine(HideHold());
                        } break;
                }
            }
        }else
                if (Time.time - NonTouchVisualizeTime > LastTouchTime)
                {
                    StartCoroutine(HideFinger());
                }
        }
    }

    /// <summary>
    /// Shows hold immediately
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowHold()
    {
        Hold.enabled = true;
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Hides hold immediately
    /// </summary>
    /// <returns></returns>
    public IEnumerator HideHold()
    {
        Hold.enabled = false;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Hides the finger gradually
    /// </summary>
    /// <returns>The finger.</returns>
    public IEnumerator HideFinger()
    {
        if (State == Estate.HideFinger) yield break;
        State = Estate.HideFinger;
        while (CanvasGroup.alpha > 0 && State == Estate.HideFinger)
        {
            // Alpha changes by frame time, so a full fade takes about one second at any frame
            // rate.
            CanvasGroup.alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Disables the finger only if no touch started a fade-in, which ends this fade-out.
        if (State == Estate.HideFinger) 
        {
            State = Estate.None;
			Finger.enabled = false;
        }
    }

    /// <summary>
    /// Shows the finger gradually
    /// </summary>
    /// <returns>The finger.</returns>
    public IEnumerator ShowFinger()
    {
        // Returns at once while a fade-in is already running, because LateUpdate starts this
        // coroutine on every frame with a touch.
        if (State == Estate.ShowFinger) yield break;
        State = Estate.ShowFinger;
        Finger.enabled = true;
        while (CanvasGroup.alpha < 1 && State == Estate.ShowFinger)
        {
            CanvasGroup.alpha += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Clears the state only if no fade-out took over, which ends this fade-in.
        if (State == Estate.ShowFinger)
        {
            State = Estate.None;
        }
    }
}
