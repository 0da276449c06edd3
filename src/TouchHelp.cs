using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Prime31;
/// <summary>
/// Uses TouchKit's liveTouches list to drive a help animation with a scripted touch.
/// </summary>
public class TouchHelp : MonoBehaviour {

    private TouchKitLite TouchKit;
    public Image Finger;
    public Image Tap;
    public TKLTouch FakeTouch;
    public TouchVisualizer TouchVisualizer;

    // 0=NextCard 1=PreviousCard
    public enum EState {
        NextCard,
        PrevoiusCard,
    }
    /// <summary>
    /// Backing field for State. The setter starts a coroutine each time it is assigned, so
    /// assigning the same value twice runs two animations at once.
    /// </summary>
    EState _state;
    public EState State {
        get {
            return _state;
        }
        set {
            _state = value;
            switch (_state) {
                case EState.NextCard:
                    StartCoroutine (StartHelp ());
                    break;
                case EState.PrevoiusCard:
                    StartCoroutine ( PrevoisCardHelp () );
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the touch visualizer from the first frame. StartHelp turns it on only for the length
    /// of the walkthrough.
    /// </summary>
    void Awake () {
        TouchVisualizer.EndVisualizeTouch();
    }
    void Start () {
        // FakeTouch is reused by every coroutine, so only one sequence should run at a time or
        // their positions and phases will overwrite each other.
        TouchKit = TouchKitLite.instance;
        FakeTouch = new TKLTouch ( 0 );
    }

    public void ShowNextCardHelp () {
        State = EState.NextCard;
    }

    /// <summary>
    /// Drags from near the left edge to three quarters of the width over about two seconds (factor
    /// grows by 0.5 per second). It then drags back to the horizontal centre in about one second.
    /// On a 1920-wide screen that is x 20 to 1440, then back to 960.
    /// </summary>
    IEnumerator OrbitHelp () {
        int x = 20 ;
        float y = Screen.height / 2f;
        Vector2 startPoint = new Vector2 ( x , y );
        Vector2 endPoint = new Vector2 ( Screen.width * 0.75f , y );
        FakeTouch.position = startPoint;
        FakeTouch.phase = TouchPhase.Began;
        // Clears the list so only the fake touch is seen when the sequence begins.
        TouchKit.liveTouches.Clear();
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        float factor = 0;
        // RIGHT
        while ( factor < 1 ) {
            Vector2 p = Vector2.Lerp ( startPoint , endPoint , factor );
            // deltaPosition is taken from the previous frame's position, so it must be computed
            // before position is overwritten.
            FakeTouch.deltaPosition = p - FakeTouch.position;
            FakeTouch.position = p;
            FakeTouch.phase = TouchPhase.Moved;
            TouchKit.liveTouches.Add ( FakeTouch );
            Finger.rectTransform.position = FakeTouch.position;
            factor += Time.deltaTime * 0.5f;
            yield return null;
        }
        // RESET
        factor = 0;
        // Integer division: an odd width such as 1921 gives 960.
        startPoint.x = Screen.width / 2;
        while ( factor < 1 ) {
            Vector2 p = Vector2.Lerp ( endPoint , startPoint , factor );
            FakeTouch.deltaPosition = p - FakeTouch.position;
            FakeTouch.position = p;
            FakeTouch.phase = TouchPhase.Moved;
            TouchKit.liveTouches.Add ( FakeTouch );
            Finger.rectTransform.position = FakeTouch.position;
            factor += Time.deltaTime;
            yield return null;
        }
        FakeTouch.phase = TouchPhase.Ended;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
    }

    IEnumerator NextCardHelp () {

        float x = Screen.width / 2f;
        float y = Screen.height / 2f;
        Vector2 startPoint = new Vector2 ( x , y );
        // On a 1920x1080 screen this swipes from (960,540) to (1440,720) in about half a second,
        // because factor grows by 2 per second.
        Vector2 endPoint = new Vector2 ( x + Screen.width / 4f , y + Screen.height / 6f );
        FakeTouch.position = new Vector2 ( x , y );
        FakeTouch.phase = TouchPhase.Began;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        float factor = 0;
        while ( factor < 1 ) {
            FakeTouch.position = Vector2.Lerp ( startPoint , endPoint , factor );
            FakeTouch.phase = TouchPhase.Moved;
            TouchKit.liveTouches.Add ( FakeTouch );
            Finger.rectTransform.position = FakeTouch.position;
            factor += Time.deltaTime * 2;
            yield return null;
        }
        // The Ended phase is set before the yield but added to liveTouches only after it.
        FakeTouch.position = endPoint;
        FakeTouch.phase = TouchPhase.Ended;
        yield return null;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;

        factor = 0;
        while ( factor < 1 ) {
            // Drags back along the same line with Moved phases, then releases at the end.
            FakeTouch.position = Vector2.Lerp ( endPoint , startPoint , factor );
            FakeTouch.phase = TouchPhase.Moved;
            TouchKit.liveTouches.Add ( FakeTouch );
            Finger.rectTransform.position = FakeTouch.position;
            factor += Time.deltaTime * 2;
            yield return null;
        }
        FakeTouch.phase = TouchPhase.Ended;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
    }

    /// <summary>
    /// Each yield return StartCoroutine waits for the inner sequence to finish. The steps therefore
    /// run strictly one after another: orbit, two forward swipes, two taps, then the visualizer is
    /// hidden.
    /// </summary>
    IEnumerator StartHelp () {
        TouchVisualizer.StartVisualizeTouch();
        yield return StartCoroutine ( OrbitHelp () );
        yield return StartCoroutine ( NextCardHelp () );
        yield return StartCoroutine ( NextCardHelp () );
        yield return StartCoroutine ( PrevoisCardHelp () );
        yield return StartCoroutine ( PrevoisCardHelp () );
        TouchVisualizer.EndVisualizeTouch();
    }

    /// <summary>
    /// Simulates a tap at screen centre, held for at least 0.3 seconds of Time.time before release.
    /// It then pauses 0.9 seconds so consecutive taps stay separate.
    /// </summary>
    IEnumerator PrevoisCardHelp () {
        yield return null;
        float x = Screen.width / 2f;
        float y = Screen.height / 2f;
        FakeTouch.position = new Vector2 ( x , y );
        FakeTouch.phase = TouchPhase.Began;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        var startTime = Time.time;
        while ( Time.time - startTime < 0.3f ) {
            yield return null;
        }
        FakeTouch.position = new Vector2 ( x , y );
        FakeTouch.phase = TouchPhase.Ended;
        TouchKit.liveTouches.Add ( FakeTouch );
        yield return null;
        yield return new WaitForSeconds ( 0.9f );
    }
}
