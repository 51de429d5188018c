/*
 * Steers the ball sideways by drag. TouchDown records the start point and, before play, starts the
 * game through the menu. Update shifts the ball by the world-space x change since the last frame,
 * and TouchUp ends the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Control : MonoBehaviour
{
    GameManager gameManScr;

    public Camera cameraToGetPos;
    public GameObject ball;

    bool isTouched;

    Vector3 firstPos;
    Vector3 lastPos;

    float fingerSens = 1.6f;

    float timer = 0.2f;
    float diff;

    private void Awake()
    {
        gameManScr = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Update()
    {

        if (isTouched)
        {
            lastPos = cameraToGetPos.ScreenToWorldPoint(Input.mousePosition);

            Vector3 ballPos = ball.transform.localPosition;
            diff = lastPos.x - firstPos.x;

            // Beyond local x ±2.1, further outward movement is dropped, but inward drags still
            // work.
            if ((ballPos.x < -2.1f && diff < 0) || (ballPos.x > 2.1f && diff > 0))
            {
                diff = 0f;
            }

            ball.transform.position += new Vector3(diff * fingerSens, 0, 0);

            // Resetting firstPos each frame makes diff a per-frame delta: a 0.1 unit drag moves
            // the ball 0.16.
            firstPos = cameraToGetPos.ScreenToWorldPoint(Input.mousePosition);
        }

        
        // The drag is cancelled whenever play stops.
        if (!gameManScr.gameStarted)
        {
            isTouched = false;
        }
       
    }

    public void TouchDown()
    {
        if (!gameManScr.gameStarted)
        {
            firstPos = cameraToGetPos.ScreenToWorldPoint(Input.mousePosition);

            gameManScr.menuManScr.PlayButton();
            isTouched = true;
        }
        else
        {
            firstPos = cameraToGetPos.ScreenToWorldPoint(Input.mousePosition);
            isTouched = true;
        }
    }

    public void TouchUp()
    {
        diff = 0;
        isTouched = false;
    }

}
