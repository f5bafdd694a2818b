/*
 * Coroutine, started with StartCoroutine, that jitters local x and y by random offsets shrinking
 * linearly to zero over the duration. Halfway through, offsets reach at most
 * shakeRange*magnitude*0.5. At the end the starting local position is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public float shakeRange;

    public IEnumerator CameraShake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            float x = Random.Range(-shakeRange, shakeRange) * magnitude * (1 - elapsed / duration);
            float y = Random.Range(-shakeRange, shakeRange) * magnitude * (1 - elapsed / duration);

            transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // Restoring here clears the last offset, which the loop leaves in place.
        transform.localPosition = originalPos;
    }
}
