using UnityEngine;

public class random : MonoBehaviour
{
   
    
    private float den;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnMouseDown()
    {
    den = Random.Range(-1f, 1f);
        Debug.Log(den);
        // The same offset is used on both axes, giving a diagonal jump of up to one unit.
        transform.Translate(den, den, 0);
    }
    
}
