using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.position;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            // Magnitude scales the offset around the start x. Original x 2 with magnitude 0.5
            // gives 1.6 to 2.4.
            float x = originalPos.x + Random.Range(-0.8f, 0.8f) * magnitude;

            transform.position = new Vector3(x, originalPos.y, originalPos.z);
            
            elapsed += Time.deltaTime;

            yield return null;
        }
        // Restores the exact start position after the last jittered frame.
        transform.position = originalPos;
    }


}
