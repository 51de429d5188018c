/*
 * Drives endless menu animations with LeanTween: a fading loading label, a swinging hint finger
 * and a pulsing heart. Awake looks up MenuManager first so that the tweens started in Start can
 * reach its finger.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnimations : MonoBehaviour
{
    MenuManager menuManScr;
    public Image heart_SecondChance;
    public Text loadingText;

    private void Awake()
    {
        menuManScr = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    }
    void Start()
    {
        // With a loop count of -1, the label fades to zero alpha and back forever.
        LeanTween.alphaText(loadingText.GetComponent<RectTransform>(), 0f, .5f).setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1);
        MoveHand();
        Heart();
    }

    void MoveHand()
    {
        LeanTween.moveX(menuManScr.playFinger.GetComponent<RectTransform>(), 135f,1.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
            delegate() { 
            // Finishing this leg calls MoveHand again, so the swing repeats indefinitely.
            LeanTween.moveX(menuManScr.playFinger.GetComponent<RectTransform>(), -100f, 1.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(delegate() { MoveHand(); });
            }
            );
    }

    void Heart()
    {
        LeanTween.scale(heart_SecondChance.GetComponent<RectTransform>(),new Vector3(1.13f,1.13f,1f),0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(delegate () {
            // A 0.4 s grow followed by a 0.15 s shrink gives a heartbeat rhythm.
            LeanTween.scale(heart_SecondChance.GetComponent<RectTransform>(), new Vector3(1f, 1f, 1f), 0.15f).setOnComplete(delegate () { Heart(); });
        }
            );
    }
}
