/*
 * Logs "hello" every 3 seconds from start. It can also run a coroutine that logs numbered steps.
 */
using UnityEngine;
using System.Collections;

public class NewBehaviourScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Bla2", 0.0f, 3.0f);
    }

    public void Stop()
    {
        StopCoroutine(Blabla());
        // This stops coroutines started on this behaviour but not the InvokeRepeating timer, so
        // "hello" keeps printing.
        StopAllCoroutines();
    }
    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator Blabla()
    {
        // The waits total 17.4 seconds, from "start" to "5".
        print("start");
        yield return new WaitForSeconds(5f);
        print("1");
        yield return new WaitForSeconds(5f);
        print("2");
        yield return new WaitForSeconds(5f);
        print("3");
        yield return new WaitForSeconds(0.4f);
        print("4");
        yield return new WaitForSeconds(2f);
        print("5");
    }

    public void Bla2()
    {
        print ("hello");
    }

}
