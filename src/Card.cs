/*
 * Moves a card toward the spot it held at Awake or toward OutPosition, by at most Speed times
 * deltaTime on each call; at 50 units a second and a 1/60 step, the 20 units out take 24 calls.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    public Collider Colider;
    public float Speed = 50;
    public Vector3 OutPosition = new Vector3(20, 0, 0);

    private Vector3 HomePosition;

    private void Awake()
    {
        HomePosition = transform.position;
    }

    public void CardIn(float deltaTime)
    {
        transform.position = Vector3.MoveTowards(transform.position, HomePosition, Speed * deltaTime);
    }

    public void CardOut(float deltaTime)
    {
        transform.position = Vector3.MoveTowards(transform.position, OutPosition, Speed * deltaTime);
    }
}
