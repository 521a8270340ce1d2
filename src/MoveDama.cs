/*
 * Walks a character left and right, flipping its sprite by the sign of the x scale and reversing
 * on each collision with a "card"-tagged object. A click starts a coroutine that opens the
 * umbrella after 2 seconds by swapping the closed and open renderers and enabling the upper
 * collider. It closes the umbrella again 3 seconds later. flagMouseEnable blocks further clicks
 * until the cycle ends. Ball can change speed and myTrig from outside.
 */
using UnityEngine;
using System.Collections;

public class MoveDama : MonoBehaviour
{
    Rigidbody2D body;
    public Renderer TriggerOfAmbrella;
    public Collider2D upper;
    public Collider2D myTrig;

    bool flag = false;
    public float speed = 0.01f;

    private Renderer RendThisPerson;
    public Renderer RendAmbrClose;
    public Renderer RendAmbrOpen;

    private int rand;

    private bool flagMouseEnable = true;

    // Use this for initialization
    void Start()
    {
        TriggerOfAmbrella.enabled = false;
        body = GetComponent<Rigidbody2D>();
        RendThisPerson = GetComponent<Renderer>();
        // The open renderer starts hidden. Every swap toggles the two renderers together, so they
        // stay opposite only if the closed one starts visible.
        RendAmbrOpen.enabled = false;
        upper.enabled = false;
    }
    
    // Update is called once per frame
    void Update()
    {
        // flag starts false, so the character first walks left.
        if (flag)
        {
            transform.Translate(speed, 0, 0);
            transform.localScale = new Vector3(1, 1, 1); // если флаг правда - объект смотрит вправо
        }
        else if (!flag)
        {
            transform.Translate(-speed, 0, 0);
            transform.localScale = new Vector3(-1, 1, 1); // если флаг ложь - объект смотрит влево
        }
    }

    void OnMouseDown() // при нажатии на коллайдер дама открывает зонт
    {
        if (flagMouseEnable)
        {
            StartCoroutine(OpenAndCloseAmbrella());
            // This blocks overlapping coroutines, which would toggle the renderers out of step
            // with each other.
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
        // The umbrella trigger renderer is switched off at both stages, so it stays hidden
        // throughout.
        TriggerOfAmbrella.enabled = false;
        upper.enabled = true;
        print("Ambrella Open");

        yield return new WaitForSeconds(3f);
        flagMouseEnable = true;
        RendAmbrClose.enabled = !RendAmbrClose.enabled;
        RendAmbrOpen.enabled = !RendAmbrOpen.enabled;
        TriggerOfAmbrella.enabled = false;
        upper.enabled = false;
        print("Ambrella Close");
    }

    void OnCollisionEnter2D(Collision2D coll) //при коллизии с сardом она отражается
    {
        if (coll.gameObject.tag == "card")
        {
            flag = !flag;
        }
    }
}
