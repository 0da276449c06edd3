/*
 * Drives command lines through Example.Build and Run and checks the deck, the camera and the touch
 * visualizer afterwards. Each test builds its own scene, but the engine keeps its lists and time
 * in static fields, so the assembly attribute makes the tests run one at a time. Positions are
 * compared exactly against the home spot at the origin and the out spot at x 20.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Cards are never moved before Awake, so each one records the origin as its home.
    /// </summary>
    private static readonly Vector3 Home = new Vector3(0, 0);
    private static readonly Vector3 Out = new Vector3(20, 0);

    private static Example Play(params string[] lines)
    {
        return Continue(Example.Build(), lines);
    }

    private static Example Continue(Example scene, params string[] lines)
    {
        foreach (string line in lines)
        {
            scene.Run(line);
        }
        return scene;
    }

    private static string[] Names(Example scene)
    {
        return scene.Deck.AllCards.Select(card => card.gameObject.name).ToArray();
    }

    [Fact]
    public void ThrowingTheTopCardBringsTheNextOnTop()
    {
        // The drag starts at the screen centre, which is on the card, and moves 100 pixels
        // diagonally. 0.5 s is 30 frames, more than the 24 a card needs to travel 20 units.
        Example scene = Play("down 500 400", "move 550 450", "move 600 500", "up", "wait 0.5");
        Assert.Equal(1, scene.Deck.ActiveCardIndex);
        Assert.Equal(Out, scene.Deck.AllCards[0].transform.position);
        Assert.Equal(Home, scene.Deck.ActiveCard.transform.position);
    }

    [Fact]
    public void DragAlongOneAxisSnapsBack()
    {
        // A 100-pixel drag straight along x is expected to leave the first card active and at
        // home.
        Example scene = Play("down 500 400", "move 600 400", "up", "wait 0.5");
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
        Assert.Equal(Home, scene.Deck.ActiveCard.transform.position);
    }

    [Fact]
    public void TapGoesBackOneCardAndStaysAtTheFirst()
    {
        // (100, 100) is off the card: at depth 10, x maps to (0.2 - 1) times tan 30° times 10
        // times 1.25, about -5.8, outside the card's half-width of 2. The 0.5 s wait passes the
        // 0.3 s a single tap is held before it is reported.
        Example scene = Play("SetDeckPosition 2", "down 100 100", "up", "wait 0.5");
        Assert.Equal(1, scene.Deck.ActiveCardIndex);
        // (500, 400) is on the card, and going back from index 0 clamps to 0.
        Continue(scene, "ToStart", "down 500 400", "up", "wait 0.5");
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
    }

    [Theory]
    [InlineData("500 400", 0)]
    [InlineData("100 100", 3)]
    public void DoubleTapGoesToTheStartOnlyOnTheCard(string point, int index)
    {
        // The second tap lands within 40 pixels of the held one and within 0.3 s, so it arrives
        // only as a double tap and no single tap is reported.
        Example scene = Play("SetDeckPosition 3", "down " + point, "up", "down " + point, "up", "wait 0.5");
        Assert.Equal(index, scene.Deck.ActiveCardIndex);
    }

    [Fact]
    public void TouchOffTheCardOrbitsTheCameraUntilADragOnTheCard()
    {
        // Even one 100-pixel move turns Yaw by 10 degrees and puts the camera x at about -10 times
        // sin 10°, or -1.7.
        Example scene = Play("down 100 400", "move 200 400", "move 300 450");
        Transform camera = scene.Camera.transform;
        Assert.True(scene.Orbit.enabled);
        Assert.True(camera.position.x < -1);
        Assert.Equal(10, camera.position.magnitude, 3);
        // A step of 10 units along the camera's forward axis lands on the origin, so the deck
        // stays straight ahead.
        Assert.True((camera.position + camera.rotation * new Vector3(0, 0, 10)).magnitude < .001f);
        // A drag that starts on the card is expected to switch orbiting off.
        Continue(scene, "up", "down 500 400", "move 510 410", "move 520 420");
        Assert.False(scene.Orbit.enabled);
    }

    [Fact]
    public void ShuffleKeepsTheCardsInANewOrderWithTheFirstOnTop()
    {
        // Shuffle is called between frames, so the state is still Restart until frames run; 0.1 s
        // is 6 frames.
        Example scene = Play("SetDeckPosition 2");
        string[] names = Names(scene);
        scene.DeckControl.Shuffle();
        Assert.Equal(DeckControl.EState.Restart, scene.DeckControl.ControlState);
        scene.Run("wait 0.1");
        Assert.Equal(DeckControl.EState.None, scene.DeckControl.ControlState);
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
        // Sorting both name lists checks that the same five cards are still there.
        Assert.Equal(names.OrderBy(name => name), Names(scene).OrderBy(name => name));
        bool reordered = false;
        // A shuffle of five cards gives the same order 1 time in 120, so up to ten shuffles are
        // checked before reordering is required.
        for (int i = 0; i < 10; i++)
        {
            reordered |= !Names(scene).SequenceEqual(names);
            scene.Run("Shuffle");
        }
        Assert.True(reordered);
    }

    [Fact]
    public void ToStartPutsTheFirstCardOnTop()
    {
        Example scene = Play("SetDeckPosition 3", "ToStart");
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
    }

    [Fact]
    public void DeckPositionPutsThatCardOnTopWithinTheDeck()
    {
        Example scene = Play("SetDeckPosition 2", "wait 0.5");
        Assert.Equal(2, scene.Deck.ActiveCardIndex);
        // The two cards before the active one are expected at the out spot, and the rest at home.
        Assert.All(scene.Deck.AllCards.Take(2), card => Assert.Equal(Out, card.transform.position));
        Assert.All(scene.Deck.AllCards.Skip(2), card => Assert.Equal(Home, card.transform.position));
        // Positions outside the deck clamp: 9 gives 4 and -1 gives 0.
        scene.Run("SetDeckPosition 9");
        Assert.Equal(4, scene.Deck.ActiveCardIndex);
        scene.Run("SetDeckPosition -1");
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
    }

    [Fact]
    public void HelpDemoDrivesTheDeckAndCamera()
    {
        Example scene = Play("ShowNextCardHelp", "wait 1");
        TouchVisualizer visualizer = scene.TouchVisualizer;
        Assert.True(visualizer.Visualize);
        // One second into the help demo, the finger image is expected at the fake touch position.
        Assert.Equal((Vector3)scene.TouchHelp.FakeTouch.position, visualizer.Finger.rectTransform.position);
        int furthest = 0;
        // Runs up to 10 more seconds in 0.1 s steps. The demo is expected to reach card 2, return
        // to card 0, leave the camera orbited to the left and switch the visualizer off.
        for (int i = 0; i < 100; i++)
        {
            scene.Run("wait 0.1");
            furthest = Math.Max(furthest, scene.Deck.ActiveCardIndex);
        }
        Assert.Equal(2, furthest);
        Assert.Equal(0, scene.Deck.ActiveCardIndex);
        Assert.True(scene.Camera.transform.position.x < -1);
        Assert.False(visualizer.Visualize || visualizer.Finger.enabled || visualizer.Hold.enabled || visualizer.Cursor.enabled);
    }

    [Fact]
    public void PreviousCardDemoGoesBackOneCard()
    {
        // The state name has to match the enum member PrevoiusCard as spelled there, or Enum.Parse
        // throws.
        Example scene = Play("SetDeckPosition 2", "State PrevoiusCard", "wait 2");
        Assert.Equal(1, scene.Deck.ActiveCardIndex);
    }

    [Fact]
    public void VisualizerFollowsTheTouchAndFadesTheFinger()
    {
        // Each touch line lasts one frame, so the cursor is at the last move point, (320, 220).
        Example scene = Play("StartVisualizeTouch", "down 300 200", "move 320 220");
        TouchVisualizer visualizer = scene.TouchVisualizer;
        Assert.Equal(new Vector3(320, 220), visualizer.Cursor.rectTransform.position);
        Assert.True(visualizer.Finger.enabled && visualizer.Hold.enabled);
        scene.Run("up");
        Assert.False(visualizer.Hold.enabled);
        // 1.5 s after the touch ends, alpha is still 1, and a fresh tap keeps it there. Only after
        // 2.5 s more without touches does the finger switch off at alpha 0.
        scene.Run("wait 1.5");
        Assert.Equal(1, visualizer.CanvasGroup.alpha);
        Assert.True(visualizer.Finger.enabled);
        Continue(scene, "wait 1", "down 300 200", "up", "wait 1");
        Assert.Equal(1, visualizer.CanvasGroup.alpha);
        scene.Run("wait 2.5");
        Assert.False(visualizer.Finger.enabled);
        Assert.Equal(0, visualizer.CanvasGroup.alpha);
        // Ending right after starting is expected to switch all three images off.
        Continue(scene, "StartVisualizeTouch", "EndVisualizeTouch");
        Assert.False(visualizer.Finger.enabled || visualizer.Hold.enabled || visualizer.Cursor.enabled);
    }
}
