using UnityEngine;

public class random : MonoBehaviour
{
   
    
    private float offset;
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
    offset = Random.Range(-1f, 1f);
        Debug.Log(offset);
        // The same offset is used on both axes, giving a diagonal jump of up to one unit.
        transform.Translate(offset, offset, 0);
    }
    
}
