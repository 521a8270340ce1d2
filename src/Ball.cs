/*
 * Moves a ball sideways each frame, in a random direction and at a random step. It destroys itself
 * when it enters an "Ambrella" or "Ground" trigger. When it enters a "Persone1" trigger, it turns
 * off that walker's myTrig and speeds the walker up.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    Rigidbody2D body;

    private float BallSpeed;

    private int RandDirection;

    private float ForceOfThrow=0.01f;

    // Use this for initialization
    void Start()
    {
        // The integer Range excludes its maximum, so this yields only 0 (move right) or 1 (move
        // left).
        RandDirection = Random.Range(0, 2);
        // The step is applied per frame without scaling by time. For example, 0.03 at 60 frames
        // per second moves about 1.8 units per second.
        ForceOfThrow = Random.Range(0.01f, 0.05f);
       print("FORCE = " + ForceOfThrow);

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Ambrella")
        {
            Destroy(gameObject);
        }
        if (coll.tag == "Persone1")
        {
            MoveDama control = coll.GetComponent<MoveDama>();
            
            control.myTrig.enabled = false;
            // This replaces the walker's default step of 0.01, so it now moves ten times faster.
            control.speed = 0.1f;
            Debug.Log("Persone1");
        }
        if (coll.tag == "Ground")
        {
            Destroy(gameObject);
        }
    }

    public Collider2D animalTrig;

    // Update is called once per frame
    void Update()
    {
        if (RandDirection == 0)
        {
            transform.Translate(ForceOfThrow, BallSpeed, 0);
        }

        if (RandDirection == 1)
        {
            transform.Translate(-ForceOfThrow, BallSpeed, 0);
        }
    }
}
