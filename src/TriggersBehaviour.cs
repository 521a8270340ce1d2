/*
 * A trigger zone that switches each MoveTus tagged "obj" between rising and falling on every
 * entry. Leaving the zone flattens the object's path.
 */
using UnityEngine;

public class TriggersBehaviour : MonoBehaviour
{
    public float yToSetUp;
    public float yToSetDown;
    public Collider2D upper;

    void OnTriggerEnter2D(Collider2D coll)
    {
        print("Jordan");
        // This runs for any entering collider, whatever its tag.
        upper.enabled = false;
        if (coll.tag == "obj")
        {
            MoveTus control = coll.GetComponent<MoveTus>();
            // The state alternates on each entry: the first pass sets yToSetUp, the second sets
            // yToSetDown, and so on.
            if (control.isUp == false)
            {

                control.isUp = true;
                control.speedup = yToSetUp;

            }
            else
            {
                control.isUp = false;
                control.speedup = yToSetDown;
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "obj")
        {
            // This clears the slope but leaves isUp alone, so the next entry still alternates.
            coll.GetComponent<MoveTus>().speedup = 0;
        }
    }
}
