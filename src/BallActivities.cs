/*
 * Moves the player ball down the stairs one scripted hop at a time, with gravity off. Each stair
 * landing starts a hop in BallSpacing, Update damps the rise at set heights above colReference,
 * and at the peak it pushes the ball down and forward. Collisions decide the outcome: Finish
 * starts the success state, a stair of another colour ends the run, a colour changer recolours the
 * ball, and a matching stair scores. Falling three units below the start also ends the run. Speed
 * scales both the hop forces and the camera follow rate. The two reset methods clear the shared
 * hop state (lastZ, isBounced, colReference) for a new level or a second chance.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class BallActivities : MonoBehaviour
{
    GameManager gameManScr;

    /// <summary>
    /// The renderer and property block let SetBallColor change this renderer's colour without
    /// creating a material instance.
    /// </summary>
    private Renderer _renderer;
    private MaterialPropertyBlock _propBlock;
    /// <summary>
    /// True while a hop is rising. BallSpacing sets it and Update clears it at the peak; while it
    /// is true, landings do not start another hop.
    /// </summary>
    public bool isBounced;


    Rigidbody rb;
    /// <summary>
    /// The stair or colour changer last landed on. Update measures hop heights against its y, and
    /// the second chance uses it after a fall.
    /// </summary>
    public GameObject colReference;
    /// <summary>
    /// The parent of the stair that ended the run by colour mismatch. It is null after a fall, and
    /// the second chance branches on it.
    /// </summary>
    public GameObject colReferenceFail;
    /// <summary>
    /// The z of the last hop step. A value of 0 means no hop yet, so BallSpacing skips its z snap.
    /// </summary>
    float lastZ;
    /// <summary>
    /// Starts at 5 and is raised by SetSpeedByPoint. It multiplies the hop forces and the camera
    /// lerp factor.
    /// </summary>
    float speed;
    float cameraFollowY = 10f;
    public Color ballColor;
    /// <summary>
    /// Points per matching landing: a combo from 1 up to 5.
    /// </summary>
    public int pointValue = 1;

    Camera mainCamera;

    public Vector3 ballFirstPos;
    public Vector3 cameraFirstPos;

    /// <summary>
    /// Set by a Perfect trigger and used up by the next scoring landing.
    /// </summary>
    bool isPerfect;

    /// <summary>
    /// These two flags make each damping step in Update happen once per hop. BallSpacing re-arms
    /// them.
    /// </summary>
    bool threshold1;
    bool threshold2;

    Vector3 colRefPos;
    /// <summary>
    /// A latch so a fall calls FailState only once. Both reset methods clear it.
    /// </summary>
    bool checkFalling;

    private void Awake()
    {
        cameraFirstPos = new Vector3(0, 4, -11.06f);

        // On the first launch the stored 0 becomes 1 and is then saved as 2; each later launch
        // adds 1.
        if (PlayerPrefs.GetInt("Session_Count") == 0)
        {
            PlayerPrefs.SetInt("Session_Count", 1);
        }
        PlayerPrefs.SetInt("Session_Count", PlayerPrefs.GetInt("Session_Count") + 1);

        rb = GetComponent<Rigidbody>();
        // With gravity off, the ball moves only from the GameStart impulse and the hop
        // accelerations.
        rb.useGravity = false;
        SetSpeed(5);

        mainCamera = Camera.main;
        // Needs an object named GameManager in the scene; otherwise GetComponent is called on null
        // and throws.
        gameManScr = GameObject.Find("GameManager").GetComponent<GameManager>();
        _propBlock = new MaterialPropertyBlock();
        _renderer = GetComponent<Renderer>();

        // This must run after gameManScr and _renderer are set, because it reads the colour list
        // and writes the property block.
        SetFirstBallColor();

        LeanTween.alpha(gameObject, 0, 0.01f);
        // The start position serves both the fall check and Level_End_StateForBall.
        ballFirstPos = transform.position;
    }

    private void Update()
    {
        // Hop and fall logic runs only during play, but the camera keeps following at every frame.
        if (gameManScr.gameStarted)
        {

            if (isBounced)
            {
                // With the stair at y 0, passing 1.5 scales velocity by 0.75 and passing 2.3
                // scales it by 0.45. Passing 2.5 ends the rise. The else-if order means each step
                // waits for the one before it.
                if (transform.position.y > colReference.transform.position.y + 1.5f && !threshold1)
                {
                    rb.velocity *= 0.75f;
                    threshold1 = true;
                }
                else if (transform.position.y > colReference.transform.position.y + 2.3f && !threshold2)
                {
                    rb.velocity *= 0.45f;
                    threshold2 = true;
                }
                else if (transform.position.y > colReference.transform.position.y + 2.5f)
                {
                    rb.velocity = Vector3.zero;
                    rb.AddForce(new Vector3(0, -70, 40) * speed, ForceMode.Acceleration);
                    rb.velocity *= 0.35f;
                    // The peak snaps z to lastZ + 0.8, and the next landing snaps it another 0.8.
                    // With lastZ at 4, the peak puts z at 4.8 and the landing puts it at 5.6.
                    transform.position = new Vector3(transform.position.x,
                        transform.position.y,
                        lastZ + .8f);
                    lastZ = transform.position.z;
                    // Clearing this lets the next landing start a new hop.
                    isBounced = false;

                }
            }
            else if (!checkFalling)
            {
                if (transform.position.y < ballFirstPos.y - 3f)
                {
                    // Kinematic freezes the ball while FailState is deferred.
                    rb.isKinematic = true;
                    // A fall has no failing stair for a second chance to bring back.
                    colReferenceFail = null;
                    GameAnalytics.NewDesignEvent(
                                "Game Score(Session " + PlayerPrefs.GetInt("Session_Count").ToString() + "): ",
                                gameManScr.GetPoint());
                    // The ball is moved to where it already is, so the tween only serves to call
                    // FailState and restore physics when its 0.01 s completes.
                    LeanTween.move(gameObject, transform.position, 0.01f).setOnComplete(() =>
                    {
                        gameManScr.FailState();
                        rb.isKinematic = false;
                    });
                    checkFalling = true;
                }
            }
            
        }
        CameraLerping();
    }

    private void OnCollisionEnter(Collision col)
    {
        // Finish is checked first, so the finish object needs no StairScript.
        if (col.gameObject.tag == "Finish")
        {
            rb.velocity = Vector3.zero;
            gameManScr.StartSuccessState();
            gameManScr.script_LevelManager.Fill_Progression();
            LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.05f).setEase(LeanTweenType.easeOutCubic);
        }
        else if(col.gameObject.tag != "ColorChanger" && ballColor != col.gameObject.GetComponent<StairScript>().itsColor)
        {
            // Reached for a hit that is neither Finish nor ColorChanger whose StairScript colour
            // differs from the ball's. Any such collider must carry a StairScript.
            rb.isKinematic = true;
            // The parent is stored so a second chance can restore the whole stair group.
            colReferenceFail = col.transform.parent.gameObject;
            GameAnalytics.NewDesignEvent(
                                "Game Score(Session " + PlayerPrefs.GetInt("Session_Count").ToString() + "): ",
                                gameManScr.GetPoint());
            LeanTween.move(gameObject, transform.position, 0.01f).setOnComplete(() =>
            {
                gameManScr.FailState();
                rb.isKinematic = false;
            });
        }
        else if(col.gameObject.tag == "ColorChanger")
        {
            // Disabling the changer's collider keeps it from firing twice.
            col.gameObject.GetComponent<BoxCollider>().enabled = false;

            // The ball dips 1 unit and rises back, 0.05 s each way. Only then does it take the
            // changer's colour and hop from the changer.
            LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y - 1, transform.position.z), 0.05f).setEase(LeanTweenType.easeOutCubic).setOnComplete(
            () =>
            {               
                LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), 0.05f).setEase(LeanTweenType.easeInCubic).setOnComplete(
            () =>
            {                
                SetBallColor(col.gameObject.GetComponent<StairScript>().itsColor);
                colReference = col.gameObject;
                if (!isBounced)
                {
                    if (gameManScr.gameStarted)
                    {
                        BallSpacing();
                    }
                }
            });
            });
                }
        
        else
        {
            // A kinematic ball is already waiting on a failure, so the landing scores nothing.
            if (!rb.isKinematic)
            {
                // Perfect landings add 1 to pointValue, capped at 5, and any other landing resets
                // it to 1. From 1, three perfect landings give 2, 3 and 4, and the next plain
                // landing gives 1.
                if (isPerfect)
                {
                    // perfectPointColors needs at least two entries: index 0 for a perfect landing
                    // and index 1 otherwise.
                    gameManScr.perfectMaterial.color = gameManScr.perfectPointColors[0];
                    if (pointValue < 5)
                    {
                        pointValue++;
                    }
                    isPerfect = false;
                }
                else
                {
                    gameManScr.perfectMaterial.color = gameManScr.perfectPointColors[1];
                    pointValue = 1;
                }

                SetSpeedByPoint();

                gameManScr.IncreasePoint(pointValue);
                gameManScr.menuManScr.StartPointEffectAnim(pointValue.ToString(), gameObject);

                GameObject all_color_particle = Instantiate(gameManScr.all_color_splash_particle, transform.position, gameManScr.gameObject.transform.rotation);
                all_color_particle.transform.GetChild(0).GetComponent<ParticleColorChange>().SetColor(ballColor);

                gameManScr.script_LevelManager.Fill_Progression();

                colReference = col.gameObject;

                if (!isBounced)
                {
                    if (gameManScr.gameStarted)
                    {
                        BallSpacing();
                    }
                }
                Instantiate(gameManScr.step_light_particle, col.gameObject.transform.parent.position + new Vector3(0, (0.35f), 0), gameManScr.step_light_particle.transform.rotation);
                // Stair3 parents hold three stairs at children 0 to 2, which are all hidden. For
                // other stairs, the hit stair and the parent's second child, if any, are hidden.
                if(col.gameObject.transform.parent.tag == "Stair3")
                {
                    for (int i = 0; i < 3; i++)
                    {
                        col.gameObject.transform.parent.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
                    }
                    if(col.transform.childCount > 0)
                    {
                        col.gameObject.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    }
                }
                else
                {
                    col.gameObject.GetComponent<MeshRenderer>().enabled = false;
                    if (col.transform.parent.childCount > 1)
                    {
                        col.transform.parent.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                    }
                }
            }
        }

        
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Perfect")
        {
            // The pickup is destroyed so it counts once, and it affects only the next scoring
            // landing.
            isPerfect = true;

            Instantiate(gameManScr.rainbow_effect_particle, transform.position, gameManScr.gameObject.transform.rotation);

            Destroy(col.gameObject);
        }
    }

    void BallSpacing()
    {      
        isBounced = true;
        rb.velocity = Vector3.zero;
        rb.useGravity = false;

        // Squashes the ball flat for 0.05 s, then restores a uniform scale of 0.6.
        LeanTween.scale(gameObject, new Vector3(0.9f, 0.4f, 0.8f), 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.05f);
        });

        // At speed 5 the acceleration is (0, 350, 200).
        rb.AddForce(new Vector3(0, 70, 40) * speed, ForceMode.Acceleration); 

        // A lastZ of 0 marks the first hop, which keeps the current z and records it.
        if(lastZ != 0)
        {
            transform.position = new Vector3(transform.position.x,
            transform.position.y,
            lastZ + .8f);
        }

        lastZ = transform.position.z;

        threshold1 = false;
        threshold2 = false;
        
    }

    public void SetSpeed(float value)
    {
        speed = value;
    }

    void CameraLerping()
    {
        // At speed 5 and 60 fps the lerp factor is about 0.083 per frame. The camera's target y is
        // |z + 1.6| × 0.40625 + 5, so ball z 6.4 gives 8.25. Its target z is 8 behind the ball.
        float intp = speed * Time.deltaTime;
        Vector3 position = this.mainCamera.transform.position;
        position.y = Mathf.Lerp(this.mainCamera.transform.position.y, Mathf.Abs(transform.position.z + 1.6f) * 0.40625f + 5, intp);
        position.z = Mathf.Lerp(this.mainCamera.transform.position.z, transform.position.z - 8f, intp);
        mainCamera.transform.position = position;

    }

    public void SetFirstBallColor()
    {
        // The integer Random.Range excludes its max, so any index can be picked; colorList must
        // not be empty.
        int randIndex = Random.Range(0, gameManScr.colorList.Count);
        Color color = gameManScr.colorList[randIndex];
        ballColor = color;
        SetBallColor(color);
    }

    public void SetBallColor(Color color)
    {
        // Reading the block first keeps any other properties already set on it.
        _renderer.GetPropertyBlock(_propBlock);
        _propBlock.SetColor("_Color", color);
        _renderer.SetPropertyBlock(_propBlock);

        ballColor = color;

        // The splash appears only during play, so colours set at start or on reset give no
        // particle.
        if (gameManScr.gameStarted)
        {
            GameObject instVisual = Instantiate(gameManScr.color_splash_particle, transform.position, gameManScr.gameObject.transform.rotation);
            instVisual.transform.GetChild(0).GetComponent<ParticleColorChange>().SetColor(ballColor);
        }
        
    }

    void SetSpeedByPoint()
    {
        // Below 5 speed rises by 0.05 and up to 6.25 by 0.04; from 6.25 it stays. Starting at 5,
        // 32 landings reach about 6.28, and speed then stops rising.
        if(speed < 5)
        {
            SetSpeed(speed + .05f);
        }
        else if(speed >= 5 && speed < 6.25f)
        {
            SetSpeed(speed + .04f);
        }
    }

    public void Level_End_StateForBall()
    {
        // Restores the start state for a new level. lastZ set to 0 makes the next first hop keep
        // its z.
        SetSpeed(5f);
        checkFalling = false;
        isBounced = false;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        colReference = null;
        transform.position = ballFirstPos;
        lastZ = 0f;
    
        // The camera goes 1.5 above its stored start position.
        mainCamera.transform.position = cameraFirstPos + new Vector3(0, 1.5f, 0);

        SetBallColor(gameManScr.stairCreatorScr.currentTrueColor);

    }

    public void SecondChance_Level_End_StateForBall()
    {
        // As a trigger, the ball passes through stairs until GameStartForSecondChance turns
        // collisions back on.
        GetComponent<SphereCollider>().isTrigger = true;
        // Places the ball at x 0 and lastZ, 0.6 above the y of GameManager's ballActivitiesScr
        // object.
        gameObject.transform.localPosition = new Vector3(0f, gameManScr.ballActivitiesScr.gameObject.transform.localPosition.y + .6f, lastZ);
        gameObject.SetActive(true);

        // A fall leaves no failing stair, so the ball starts again from the top of its last hop.
        // After a colour-mismatch hit the failed stairs are shown again in the ball's colour, and
        // their first children are destroyed.
        if (colReferenceFail == null)
        {
            // Reads colReference from the last landing, so this must run before the resets below
            // null it.
            gameObject.transform.localPosition = new Vector3(0f, colReference.transform.position.y + 2.5f, lastZ);
        }
        else if (colReferenceFail.tag == "Stair3")
        {
            for (int i = 0; i < 3; i++)
            {
                colReferenceFail.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = true;
                colReferenceFail.transform.GetChild(i).GetComponent<StairScript>().SetColor(ballColor);
                if(colReferenceFail.transform.GetChild(i).childCount > 0)
                {
                    Destroy(colReferenceFail.transform.GetChild(i).GetChild(0).gameObject);
                }
            }
        }
        else if(colReferenceFail.tag == "Stair1")
        {
            // Stair1 groups hold a single stair at child 0.
            colReferenceFail.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            colReferenceFail.transform.GetChild(0).GetComponent<StairScript>().SetColor(ballColor);
            if (colReferenceFail.transform.GetChild(0).childCount > 0)
            {
                Destroy(colReferenceFail.transform.GetChild(0).GetChild(0).gameObject);
            }
        }

        checkFalling = false;
        isBounced = false;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        colReference = null;
        // Both references are cleared so the next failure records afresh.
        colReferenceFail = null;
    }


}
