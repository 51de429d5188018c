/*
 * Fades a text out over 0.7 seconds and destroys it when the fade ends.
 */
using UnityEngine;

public class IncreaseText : MonoBehaviour
{
    RectTransform rt;

    private void Awake()
    {
        rt = GetComponent<RectTransform>();
        LeanTween.moveY(rt, rt.position.y, .7f);
        LeanTween.alphaText(rt, 0f, .7f).setOnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

}
