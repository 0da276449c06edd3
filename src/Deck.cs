/*
 * Holds the cards in order and the index of the active one, and clamps every index change to the
 * deck. Restart waits one step, shuffles the cards in place, returns to the first card and raises
 * OnRestarted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour
{
    public IList<Card> AllCards = new List<Card>();
    public int ActiveCardIndex;

    public event Action OnRestarted;

    private System.Random Random = new System.Random();

    public Card ActiveCard
    {
        get { return AllCards[ActiveCardIndex]; }
    }

    public void Next()
    {
        SetActiveCardIndex(ActiveCardIndex + 1);
    }

    public void Previous()
    {
        SetActiveCardIndex(ActiveCardIndex - 1);
    }

    public void ToStart()
    {
        SetActiveCardIndex(0);
    }

    public void SetActiveCardIndex(int index)
    {
        // With five cards, 9 gives 4 and -1 gives 0.
        ActiveCardIndex = Mathf.Clamp(index, 0, AllCards.Count - 1);
    }

    public IEnumerator Restart()
    {
        yield return null;
        // Each i, from the last down to 1, swaps with a random j in 0..i, so no card is lost or
        // doubled.
        for (int i = AllCards.Count - 1; i > 0; i--)
        {
            int j = Random.Next(i + 1);
            Card card = AllCards[i];
            AllCards[i] = AllCards[j];
            AllCards[j] = card;
        }
        ToStart();
        OnRestarted?.Invoke();
    }
}
