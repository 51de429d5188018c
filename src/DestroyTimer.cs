using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    public float timer;

    // Update is called once per frame
    void Update()
    {
        // A timer of zero or less never destroys. Only a positive start counts down.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            if(timer < 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
