/*
 * Drives a Unity card deck from touch input. Each frame Update reads the first live TouchKitLite
 * touch: a touch that begins on the active card's collider starts a drag, and any other new touch
 * enables the Orbit component. When the drag ends, Deck.Next may be called, depending on where the
 * card was left. Taps call Deck.Previous, and a double tap on the card calls Deck.ToStart.
 * ControlState is shared by the tap handlers, Shuffle, the Deck.OnRestarted handler and
 * AnimateCards, which moves each card in or out relative to Deck.ActiveCardIndex.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckControl : MonoBehaviour
{
    /// <summary>
    /// None waits for a new touch, Move follows the finger with the active card, and Restart, set
    /// by Shuffle, makes Update ignore touches until the deck reports it has restarted.
    /// </summary>
    public enum EState
    {
        None,
        Restart,
        Control,
        Move
    }

    public Deck Deck;

    //touchkitlite components
    public TLKSwipeDetector SwipeDetector;

    public TLKTapDetector TapDetector;

    private int TapCount;

    public Camera Camera;
    public Orbit Orbit;

    public EState ControlState = EState.None;
    /// <summary>
    /// Offset from the grab point to the card's position, kept so the card does not jump to centre
    /// under the finger.
    /// </summary>
    public Vector3 StartDelta;
    public Vector3 StartPos;

    private Card ActiveCard;

    private void Awake()
    {
        Deck.OnRestarted += Deck_OnRestarted;
    }

    private void Start()
    {
        SwipeDetector.onSwipeDeteced += Detector_onSwipeDeteced;
        TapDetector.onTapDetected += TapDetector_onTapDetected;
        TapDetector.onDoubleTapDetected += TapDetector_onDoubleTapDetected;
    }

    private void Deck_OnRestarted()
    {
        // Returning to None lets Update accept touches again after Shuffle left the state at
        // Restart.
        ControlState = EState.None;
    }

    private void TapDetector_onDoubleTapDetected(TapInfo tapInfo)
    {
        Ray Ray = Camera.main.ScreenPointToRay(new Vector3(tapInfo.Position.x, tapInfo.Position.y));
        RaycastHit HitInfo;
        // Only a double tap whose ray hits the active card's collider within 100 units restarts
        // the deck.
        if (Deck.ActiveCard.Colider.Raycast(Ray, out HitInfo, 100))
        {
            //restart
            Deck.ToStart();
            ControlState = EState.None;
        }
        Debug.Log("tpc2" + TapCount);
    }

    private void TapDetector_onTapDetected(TapInfo tapInfo)
    {
        Ray Ray = Camera.main.ScreenPointToRay(new Vector3(tapInfo.Position.x, tapInfo.Position.y));
        Debug.Log("hit + previous");
        // A single tap anywhere on screen steps back one card and cancels any drag in progress.
        Deck.Previous();
        ControlState = EState.None;
        Debug.Log("tpc1:" + tapInfo.Position);
    }

    public void SetDeckPosition(int pos)
    {
        Deck.SetActiveCardIndex(pos);
    }

    private void Detector_onSwipeDeteced(SwipeDirection swipeDir)
    {
        switch (swipeDir)
        {
            case SwipeDirection.Left:
            case SwipeDirection.Right:
            case SwipeDirection.Horizontal:
            case SwipeDirection.Up:
            case SwipeDirection.Vertical:
                break;
        }
    }

    public void Shuffle()
    {
        // The deck restart runs as a coroutine over several frames, and the Restart state stays
        // until Deck_OnRestarted clears it.
        StartCoroutine(Deck.Restart());
        ControlState = EState.Restart;
    }

    public void ToStart()
    {
        Deck.ToStart();
    }

    private void Update()
    {
        switch (ControlState)
        {
            case EState.None:
                if (TouchKitLite.instance.liveTouches.Count > 0)
                {
                    TKLTouch touch = TouchKitLite.instance.liveTouches[0];
                    if (touch.phase == TouchPhase.Began)
                    {
                        Ray Ray = Camera.main.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y));
                        RaycastHit HitInfo;
                        if (Deck.ActiveCard.Colider.Raycast(Ray, out HitInfo, 100))
                        {
                            // If the card is at (0,0) and the hit is at (0.2,0.1), StartDelta is
                            // (-0.2,-0.1), so a later hit at (1,0.1) places the card at (0.8,0).
                            StartDelta = Deck.ActiveCard.transform.position - HitInfo.point;
                            StartPos = Deck.ActiveCard.transform.position;
                            ActiveCard = Deck.ActiveCard;
                            ControlState = EState.Move;
                        }
                        else
                        {
                            // A touch that misses the card hands control to Orbit, and Move
                            // disables Orbit again on every frame.
                            Orbit.enabled = true;
                        }
                    }
                }
                break;
            case EState.Move:
                Vector3 WorldPoint = new Vector3();
                Orbit.enabled = false;
                if (TouchKitLite.instance.liveTouches.Count > 0)
                {
                    TKLTouch touch = TouchKitLite.instance.liveTouches[0];

                    WorldPoint = Camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, Camera.transform.position.z - Deck.ActiveCard.transform.position.z));

                    Ray Ray = Camera.main.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y));
                    RaycastHit HitInfo;
                    // The ray is cast against the card itself, so if the finger slides off its
                    // collider the card stays still for that frame.
                    if (Deck.ActiveCard.Colider.Raycast(Ray, out HitInfo, 100))
                    {
                        Deck.ActiveCard.transform.position = new Vector3(StartDelta.x + HitInfo.point.x, StartDelta.y + HitInfo.point.y, Deck.ActiveCard.transform.position.z);
                    }
                }
                else
                {
                    // Both |x| and |y| must exceed 0.01 to advance, so a card released at (0.5, 0)
                    // fails this test and Next is not called.
                    if (Mathf.Abs(Deck.ActiveCard.transform.position.x) > .01f && Mathf.Abs(Deck.ActiveCard.transform.position.y) > .01f)
                    {
                        Debug.Log("next");
                        ControlState = EState.None;
                        Deck.Next();
                    }
                    else
                    {
                        ControlState = EState.None;                        
                    }
                }
                break;
        }

        AnimateCards();
    }

    private IEnumerator AnimateRestart()
    {
        // Counts the index down from the last card to 0, one step every 0.025 s, so 41 cards take
        // about one second.
        Deck.ActiveCardIndex = Deck.AllCards.Count-1;
        while (Deck.ActiveCardIndex > 0)
        {
            yield return new WaitForSeconds(.025f);
            Deck.ActiveCardIndex--;
        }
        ControlState = EState.None;
    }

    public void AnimateCards()
    {
        IList<Card> items = Deck.AllCards;
        foreach (Card card in items)
        {
            // IndexOf searches the list again for each card and returns the first match.
            int index = items.IndexOf(card);
            if (index == Deck.ActiveCardIndex)
            {
                // While a drag is in progress the active card is not animated, so CardIn does not
                // pull it away from the finger.
                if (ControlState == EState.None || ControlState == EState.Restart)
                {
                    card.CardIn(Time.deltaTime);
                }
            }
            else
            {
                // Cards before the active index are moved out, and cards after it are moved in.
                if (index < Deck.ActiveCardIndex)
                {
                    card.CardOut(Time.deltaTime);
                }
                else
                {
                    card.CardIn(Time.deltaTime);
                }
            }
        }
    }
}
