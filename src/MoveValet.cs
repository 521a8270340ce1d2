/*
 * Walks a character left and right without flipping the sprite, reversing on each "card"
 * collision. A click runs a cycle that swaps the closed umbrella for the open one after 2 seconds
 * and back after 3 more. During that cycle further clicks are ignored.
 */
using UnityEngine;
using System.Collections;

public class MoveValet : MonoBehaviour
{
    Rigidbody2D body;
    bool flag = false;
    private Renderer RendThisPerson;
    public Renderer RendAmbrClose;
    public Renderer RendAmbrOpen;
    private int rand;
    private float speed = 0.01f;
    private bool flagMouseEnable = true;

    // Use this for initialization
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        RendThisPerson = GetComponent<Renderer>();
        // Only the open renderer is hidden here, so each later paired toggle assumes the closed
        // one starts visible.
        RendAmbrOpen.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (flag)
        {
            transform.Translate(speed, 0, 0);
        }

        else if (!flag)
        {
            transform.Translate(-speed, 0, 0);
        }
    }

    public void OnMouseDown()
    {
        if(flagMouseEnable)
        {
            StartCoroutine(OpenAndCloseAmbrella());
            // This stays false until the coroutine's second wait ends, so clicks during the
            // 5-second cycle do nothing.
            flagMouseEnable = false;
        }
    }

    public void TimeOpenAmbrella()
    {
        print("Ambrella Open");
        RendAmbrClose.enabled = !RendAmbrClose.enabled;
        RendAmbrOpen.enabled = !RendAmbrOpen.enabled;

    }

    public IEnumerator OpenAndCloseAmbrella()
    {
        print("start");

        yield return new WaitForSeconds(2f);
        RendAmbrClose.enabled = !RendAmbrClose.enabled;
        RendAmbrOpen.enabled = !RendAmbrOpen.enabled;
        print("Ambrella Open");

        yield return new WaitForSeconds(3f);
        // Clicks are re-allowed before the closing swap, but both happen in the same frame.
        flagMouseEnable = true;
        RendAmbrClose.enabled = !RendAmbrClose.enabled;
        RendAmbrOpen.enabled = !RendAmbrOpen.enabled;
        print("Ambrella Close");

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "card")
        {
            flag = !flag;
        }
    }
}
