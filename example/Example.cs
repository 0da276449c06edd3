// Does Unity's part: builds the scene, runs the frames, hands on touches and button presses.
using Prime31;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Example
{
    /// <summary>
    /// Every frame advances Time.time by this step, and Run turns a wait into frames with it, so
    /// wait 0.5 gives Math.Round(0.5 times 60) = 30 frames.
    /// </summary>
    public const float FrameTime = 1 / 60f;

    public Deck Deck;
    public DeckControl DeckControl;
    public Camera Camera;
    public Orbit Orbit;
    public TouchVisualizer TouchVisualizer;
    public TouchHelp TouchHelp;

    /// <summary>
    /// This is the last point given by down or move. An up line reuses it, so an up before any down
    /// ends a touch at (0, 0).
    /// </summary>
    private Vector2 FingerPosition;

    /// <summary>
    /// NewScene first clears the behaviours, coroutines and time of any earlier scene. Awake and
    /// Start wait for the closing frame, so TouchKitLite, though added last, sets its instance
    /// before any detector or Orbit Update reads it.
    /// </summary>
    public static Example Build()
    {
        Engine.NewScene();
        // Camera rays divide by the screen size, so it has to be set before the first touch; (500,
        // 400) is then the centre.
        Screen.width = 1000;
        Screen.height = 800;
        Example scene = new Example();
        scene.Camera = new GameObject("Camera").AddComponent<Camera>();
        // The camera looks along +z at the deck, which stays at the origin, so Orbit keeps a
        // distance of 10.
        scene.Camera.transform.position = new Vector3(0, 0, -10);
        scene.Deck = new GameObject("Deck").AddComponent<Deck>();
        scene.Orbit = scene.Camera.gameObject.AddComponent<Orbit>();
        scene.Orbit.Target = scene.Deck.transform;
        scene.Orbit.enabled = false;
        // All five cards stay at the origin with the same 4 by 6 box, so the touch area is the
        // same whichever card is active. ToString and the tests follow the order by these names.
        foreach (string name in new[] { "Ace", "Two", "Three", "Four", "Five" })
        {
            Card card = new GameObject(name).AddComponent<Card>();
            card.Colider = card.gameObject.AddComponent<Collider>();
            card.Colider.size = new Vector3(4, 6, .01f);
            scene.Deck.AllCards.Add(card);
        }
        GameObject control = new GameObject("DeckControl");
        scene.DeckControl = control.AddComponent<DeckControl>();
        scene.DeckControl.Deck = scene.Deck;
        scene.DeckControl.Camera = scene.Camera;
        scene.DeckControl.Orbit = scene.Orbit;
        scene.DeckControl.SwipeDetector = control.AddComponent<TLKSwipeDetector>();
        scene.DeckControl.TapDetector = control.AddComponent<TLKTapDetector>();
        GameObject canvas = new GameObject("Canvas");
        TouchVisualizer visualizer = scene.TouchVisualizer = canvas.AddComponent<TouchVisualizer>();
        visualizer.Finger = new GameObject("Finger").AddComponent<Image>();
        visualizer.Hold = new GameObject("Hold").AddComponent<Image>();
        visualizer.Cursor = new GameObject("Cursor").AddComponent<Image>();
        // The fade group sits on the finger image's object and starts fully transparent.
        visualizer.CanvasGroup = visualizer.Finger.gameObject.AddComponent<CanvasGroup>();
        visualizer.CanvasGroup.alpha = 0;
        visualizer.NonTouchVisualizeTime = 2;
        scene.TouchHelp = canvas.AddComponent<TouchHelp>();
        scene.TouchHelp.TouchVisualizer = visualizer;
        scene.TouchHelp.Finger = visualizer.Finger;
        new GameObject("TouchKit").AddComponent<TouchKitLite>();
        // This frame runs every Awake and Start, so the first printed time is already one step,
        // 0.02.
        Engine.Frame(FrameTime);
        return scene;
    }

    // One line of input: a touch, a wait or a button, then its frames.
    public void Run(string line)
    {
        // An empty or all-space line leaves no words, and words[0] then throws
        // IndexOutOfRangeException, which Main reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // Touches are cleared on every line, so a down or move lasts only its one frame, and waits
        // and buttons run with no touch.
        Input.touches = new Touch[0];
        switch (words[0])
        {
            case "down":
            case "move":
                FingerPosition = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                // fingerId stays 0, so TouchKitLite keeps one TKLTouch for all lines and measures
                // each move from the previous point.
                Input.touches = new[] { new Touch { position = FingerPosition, phase = words[0] == "down" ? TouchPhase.Began : TouchPhase.Moved } };
                break;
            case "up":
                Input.touches = new[] { new Touch { position = FingerPosition, phase = TouchPhase.Ended } };
                break;
            case "wait":
                // Wait 0.5 gives 30 frames, while wait 0.008 rounds to 0 and runs none; a negative
                // wait also runs none.
                frames = (int)Math.Round(float.Parse(words[1]) / FrameTime);
                break;
            case "Shuffle":
                DeckControl.Shuffle();
                break;
            case "ToStart":
                DeckControl.ToStart();
                break;
            case "SetDeckPosition":
                DeckControl.SetDeckPosition(int.Parse(words[1]));
                break;
            case "ShowNextCardHelp":
                TouchHelp.ShowNextCardHelp();
                break;
            case "State":
                // An unknown name makes Enum.Parse throw ArgumentException, which Main catches.
                TouchHelp.State = Enum.Parse<TouchHelp.EState>(words[1]);
                break;
            case "StartVisualizeTouch":
                TouchVisualizer.StartVisualizeTouch();
                break;
            case "EndVisualizeTouch":
                TouchVisualizer.EndVisualizeTouch();
                break;
            default:
                throw new FormatException();
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Printed after Build and after each line. ActiveCard needs a non-empty deck, which Build
    /// provides.
    /// </summary>
    public override string ToString()
    {
        TouchVisualizer v = TouchVisualizer;
        return string.Format("t {0:F2} | {1} | card {2} {3} | deck {4} | card at {5} | camera {6} orbit {7} | finger {8} hold {9} cursor {10} alpha {11:F2} cursor at {12}",
            Time.time, DeckControl.ControlState, Deck.ActiveCardIndex, Deck.ActiveCard.gameObject.name, string.Join(" ", Deck.AllCards.Select(card => card.gameObject.name)),
            Deck.ActiveCard.transform.position, Camera.transform.position, On(Orbit.enabled), On(v.Finger.enabled), On(v.Hold.enabled), On(v.Cursor.enabled), v.CanvasGroup.alpha, v.Cursor.rectTransform.position);
    }

    private static string On(bool on)
    {
        return on ? "on" : "off";
    }

    public static void Main()
    {
        Example scene = Build();
        Console.WriteLine(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                scene.Run(line);
                Console.WriteLine(scene);
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException or OverflowException)
            {
                // Only these four exception types are caught, and any other ends the program. A
                // failed line runs no frame, but whatever it changed stays, such as the cleared
                // touches.
                Console.WriteLine("cannot read: " + line);
            }
        }
    }
}
