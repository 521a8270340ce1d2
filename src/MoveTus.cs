/*
 * Moves an object horizontally by speed and vertically by speedup each frame, reversing on "card"
 * collisions. It also spawns a Ball clone every second at the "BulletSpawnPoint" object. Trigger
 * tags TR0 to TR3 tilt its path up or down according to its direction, and leaving them flattens
 * the path again. TriggersBehaviour also writes speedup and isUp.
 */
using UnityEngine;

public class MoveTus : MonoBehaviour
{
    Rigidbody2D body;
    public Transform Ball;
    public int MuchOfBalls = 10;
    public float speed = 0.04f;
    public float speedup;
    bool flag = false;
    public bool isUp = false;
    public Renderer rend;

    float CornerUp;
    float CornerDown;

    int RoofTriggers;

    int RandomForDracon;

    public Collider2D coll;
    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
        // With speed 0.04 the slope step is 0.008 per frame. It is computed once here, so later
        // changes to speed do not update it.
        CornerUp = speed / 5;
        CornerDown = - speed / 5;

        // Bla2 is looked up by name, so renaming the method requires changing this string. The
        // first spawn happens immediately.
        InvokeRepeating("Bla2", 0.0f, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (flag)
        {
            transform.Translate(speed, speedup, 0);
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (!flag)
        {
            transform.Translate(-speed, speedup, 0);
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void Bla2()
    {
        // Find searches the scene on every spawn. If no object has that name it returns null, and
        // reading transform throws.
        Instantiate(Ball, GameObject.Find("BulletSpawnPoint").transform.position, Quaternion.identity);
        print("CYCLE TIMER");
    }

    public void OnMouseDown()
    {

    }

    void OnCollisionEnter2D(Collision2D coll) //при коллизии с сardом объект отражается
    {
        if (coll.gameObject.tag == "card")
        {
            flag = !flag;
        }
    }


    void OnTriggerEnter2D(Collider2D coll)
    {
        // Moving right, TR0 lifts the path and TR2 lowers it. Moving left, TR1 lowers it and TR3
        // lifts it.
        if (coll.tag == "TR0" && flag == true)
        {
            speedup = CornerUp;
        }
        if (coll.tag == "TR1" && flag == false)
        {
            speedup = CornerDown;
        }
        if (coll.tag == "TR2" && flag == true)
        {
            speedup = CornerDown;
        }
        if (coll.tag == "TR3" && flag == false)
        {
            speedup = CornerUp;
        }
    }

    void OnTriggerExit2D(Collider2D coll) //обнуление ускорения
    {
        // The reset needs the same direction as on entry, so reversing inside a trigger leaves
        // speedup as it was.
        if (coll.tag == "TR0" && flag == true)
        {
            speedup = 0;
        }
        if (coll.tag == "TR1" && flag == false)
        {
            speedup = 0;
        }
        if (coll.tag == "TR2" && flag == true)
        {
            speedup = 0;
        }
        if (coll.tag == "TR3" && flag == false)
        {
            speedup = 0;
        }
    }
}
