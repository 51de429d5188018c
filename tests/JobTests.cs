/*
 * Plays whole jobs of the game end to end through the Play base class, each test on a newly built
 * scene with cleared preferences and random seed 1. The tests drive the ball with host commands
 * (down, move, up, wait, retry, second-chance) and with Hop, whose aim function (Centre,
 * OnPerfect, Plain, WrongPiece) picks where the ball lands. They then check scene objects, open
 * panels, the text that Run and Screen return and the console lines captured in output, where ad
 * and analytics messages show up. The fixed seed is what makes level-specific numbers such as 41
 * stairs repeatable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scene and commands.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void Start_builds_the_saved_level_and_shows_the_menu()
    {
        // trueColor tracks the colour the ball will have at each stair. It starts as the ball's
        // colour and is replaced at every ColorChanger, whose first piece must bring a different
        // colour.
        Transform stairs = scene.StairCreator.stairsParent;
        Color trueColor = scene.Ball.ballColor;
        int counted = 0;
        for (int i = 0; i < stairs.childCount; i++)
        {
            GameObject stair = stairs.GetChild(i).gameObject;
            Color[] colors = Pieces(stair).Select(p => p.itsColor).ToArray();
            if (stair.tag == "ColorChanger")
            {
                Assert.NotEqual(trueColor, colors[0]);
                trueColor = colors[0];
                continue;
            }
            counted++;
            // Gates skip this check, so among the first two stairs any stair that is not a gate
            // must be a plain Stair1.
            Assert.True(i >= 2 || stair.tag == "Stair1");
            if (stair.tag != "Finish")
            {
                // Each stair before the finish must have exactly one piece of the current colour,
                // so every stair has one right piece to land on.
                Assert.Single(colors, c => c == trueColor);
            }
        }
        // Gates are left out of the count: 40 stairs plus the finish at level 1.
        Assert.Equal(40 + 1, counted);
        Assert.Equal("Finish", stairs.GetChild(stairs.childCount - 1).tag);
        // Adding this wait to Start's 0.02 s gives 0.92 s, when the menu shows level 1 and best 0,
        // read from the cleared preferences. The banner is not logged yet but appears within the
        // next 0.2 s.
        Assert.Contains("LevelInfo \"Level 1\" Best \"best: 0\"", Run("wait 0.9"));
        Assert.DoesNotContain("banner", output.ToString());
        Run("wait 0.2");
        Assert.Contains("Ad: banner shown at the bottom", output.ToString());
    }

    [Fact]
    public void Touching_starts_play_and_a_landing_on_the_ball_colour_scores_and_hops_on()
    {
        // x 540 is the middle of the 1080-pixel-wide screen, so a touch there starts play without
        // steering.
        Run("down 540");
        Assert.True(scene.GameManager.gameStarted);
        Assert.True(Open("GamePoints") && !Open("Menu"));
        GameObject first = scene.NextStair();
        Assert.True(Hop(Centre));
        Assert.Equal(1, Score);
        Assert.Contains("IncreaseText \"+1\"", Screen);
        // Once landed on, the stair's first mesh is no longer drawn.
        Assert.False(first.GetComponentsInChildren<MeshRenderer>()[0].enabled);
        Run("wait 0.3");
        // Progress counts landings over the 41 counted stairs: 1/41 ≈ 0.024, compared to 3
        // decimals.
        Assert.Equal(1f / 41, scene.LevelManager.progression_image.fillAmount, 3);
        // After the landing the ball is pushed up again and is above y 2 within 0.3 s.
        Assert.True(scene.Ball.transform.position.y > 2f);
        Assert.Contains("Points \"1\"", Screen);
    }

    [Fact]
    public void Dragging_moves_the_ball_1_6_times_the_finger_and_is_held_back_past_2_1()
    {
        // 192 pixels are one world unit of the finger.
        Run("down 540");
        // Moves are relative to the finger. Going 540 → 732 → 924 gives 1.6 and then 3.2. At 1116
        // the ball stays at 3.2 instead of 4.8, and going back to 924 returns it to 1.6 rather
        // than 3.2, so the refused step is not remembered.
        Run("move 732");
        Run("wait 0.02");
        Assert.Equal(1.6f, scene.Ball.transform.position.x, 3);
        Run("move 924");
        Run("wait 0.02");
        Assert.Equal(3.2f, scene.Ball.transform.position.x, 3);
        Run("move 1116");
        Run("wait 0.02");
        Assert.Equal(3.2f, scene.Ball.transform.position.x, 3);
        Run("move 924");
        Run("wait 0.02");
        Assert.Equal(1.6f, scene.Ball.transform.position.x, 3);
    }

    [Fact]
    public void Perfect_points_raise_the_combo_to_5_and_a_plain_landing_resets_it()
    {
        string words = "";
        // Each hop lands halfway between the right piece and the perfect point until the combo
        // reaches 5. A landing adds the current pointValue to the score, except on a gate, which
        // adds nothing.
        while (scene.Ball.pointValue < 5)
        {
            int before = Score;
            bool gate = scene.NextStair().tag == "ColorChanger";
            Assert.True(Hop(OnPerfect));
            Assert.Equal(before + (gate ? 0 : scene.Ball.pointValue), Score);
            // The praise words appear on different landings, so the screen text is collected after
            // every hop.
            words += Screen;
        }
        Assert.Contains("\"COOL!\"", words);
        Assert.Contains("\"GOOD!\"", words);
        Assert.Contains("\"GREAT!\"", words);
        Assert.Contains("\"PERFECT!\"", words);
        // Perfect landings carry on until a Stair1 with a perfect point is next, because Plain's
        // offset of 1 unit is sure to miss that point only on a Stair1.
        HopUntil(stair => stair.tag == "Stair1" && stair.GetComponentsInChildren<PerfectScript>().Any(), OnPerfect);
        Assert.Equal(5, scene.Ball.pointValue);
        int score = Score;
        Assert.True(Hop(Plain));
        Assert.Equal(1, scene.Ball.pointValue);
        Assert.Equal(score + 1, Score);
    }

    [Fact]
    public void A_colour_gate_gives_the_ball_its_colour_once_and_the_stairs_after_it_follow()
    {
        // Centre aims at the gate's own piece when the next stair is a ColorChanger.
        HopUntil(stair => stair.tag == "ColorChanger", Centre);
        GameObject gate = scene.NextStair();
        StairScript gatePiece = Pieces(gate)[0];
        Assert.NotEqual(scene.Ball.ballColor, gatePiece.itsColor);
        Assert.True(Hop(Centre));
        Run("wait 0.12");
        Assert.Equal(gatePiece.itsColor, scene.Ball.ballColor);
        // The gate's collider is switched off, so the colour is given only once.
        Assert.False(gatePiece.GetComponent<BoxCollider>().enabled);
        // The first stair after the gate must offer a piece in the ball's new colour.
        HopUntil(stair => stair.tag != "ColorChanger", Centre);
        Run("wait 0.12");
        Assert.Contains(Pieces(scene.NextStair()), p => p.itsColor == scene.Ball.ballColor);
    }

    [Fact]
    public void A_wrong_colour_ends_the_run_with_the_normal_fail_panel_at_a_score_of_3_or_less()
    {
        // With the tests' seed the first Stair3 comes while the score is still 3 or less.
        FailOnWrongColour(0);
        Assert.InRange(Score, 1, 3);
        Assert.True(scene.GameManager.gameFailed);
        Assert.False(scene.Ball.gameObject.activeSelf);
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
        // The percentage is fillAmount × 100, truncated; for example 0.073 shows as "%7
        // Completed".
        Assert.Contains("Completed \"%" + (int)(scene.LevelManager.progression_image.fillAmount * 100) + " Completed\"", Screen);
        Assert.Contains("BestFail \"best: " + Score + "\"", Screen);
        // The session number is 2 here, as written into the analytics line.
        Assert.Contains("Analytics: design event \"Game Score(Session 2): \" " + Score, output.ToString());
    }

    [Fact]
    public void A_watched_rewarded_ad_brings_the_failed_stair_back_and_resumes_with_the_score()
    {
        // With a score of at least 4 the fail offers a second chance instead of the normal panel.
        FailOnWrongColour(4);
        GameObject failed = scene.NextStair();
        int score = Score;
        Assert.True(Open("SecondChance") && !Open("FailNormal"));
        // Pressed at once, the button is refused; after 1 s it is accepted.
        Assert.Contains("not on the screen", Run("second-chance"));
        Run("wait 1");
        Run("second-chance");
        Assert.Contains("Ad: rewarded video shown", output.ToString());
        // The missed stair's pieces all take the ball's colour, so the resumed hop can land on
        // them.
        Assert.All(Pieces(failed), p => Assert.Equal(scene.Ball.ballColor, p.itsColor));
        // The countdown goes 3, 2, 1 over about 1.8 s before play starts again.
        Assert.Contains("ReadyForStart \"3\"", Screen);
        Assert.Contains("ReadyForStart \"2\"", Run("wait 1"));
        Assert.Contains("ReadyForStart \"1\"", Run("wait 0.8"));
        Run("wait 1");
        Assert.True(scene.GameManager.gameStarted);
        Assert.NotEqual(failed, scene.NextStair());
        // The restored stair is landed on and scores the current pointValue.
        Assert.Equal(score + scene.Ball.pointValue, Score);

        // In the next game a fall brings the ball back over the stair it missed.
        Run("down 540");
        Run("move 1540");
        Run("wait 3");
        Run("retry");
        Run("wait 0.2");
        // The predicate needs gameStarted, so at least one hop is played after the retry.
        HopUntil(stair => Score >= 4 && scene.GameManager.gameStarted, Centre);
        GameObject missed = scene.NextStair();
        Run("down 540");
        Run("move 1540");
        Run("wait 3");
        Run("second-chance");
        Run("wait 2.5");
        // After the fall and the second chance, the first hop lands on the stair that was missed
        // and moves past it.
        Assert.True(Hop(Centre));
        Assert.NotEqual(missed, scene.NextStair());
    }

    [Fact]
    public void Retry_rebuilds_the_level_puts_the_ball_and_camera_back_and_shows_a_checked_interstitial()
    {
        FallAtTheStart();
        // The 50-second wait lets the checked interstitial become due at the retry.
        Run("wait 50");
        Run("retry");
        Assert.Equal(scene.Ball.ballFirstPos, scene.Ball.transform.position);
        // The camera returns to its first position raised by 1.5 in y.
        Assert.Equal(scene.Ball.cameraFirstPos + new Vector3(0, 1.5f, 0), Camera.main.transform.position);
        Assert.Contains("Ad: interstitial shown", output.ToString());
        Assert.True(Open("Menu") && !Open("LevelFail"));
        Run("wait 0.2");
        // After 0.2 s the level is rebuilt, ending in a finish, with its first stair in the ball's
        // colour.
        Assert.Equal(scene.Ball.ballColor, Pieces(scene.NextStair())[0].itsColor);
        Assert.Equal("Finish", scene.StairCreator.stairsParent.GetChild(scene.StairCreator.stairsParent.childCount - 1).tag);
        Assert.True(Hop(Centre));
        Assert.Equal(1, Score);
    }

    [Fact]
    public void The_finish_goes_on_to_the_next_level_which_a_restart_keeps()
    {
        // Centre always aims at the right piece, so play stops only at the finish.
        while (Hop(Centre))
        {
        }
        Assert.True(Open("LevelSuccess"));
        Run("wait 1.9");
        Assert.Equal(1f, scene.LevelManager.progression_image.fillAmount);
        Assert.Equal(6, Object.FindObjectsOfType<DestroyTimer>().Count(p => p.gameObject.name == "SuccessBurst"));
        int set = PlayerPrefs.GetInt("current_set");
        Run("wait 3");
        Assert.Contains("Ad: interstitial shown", output.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
        // Reaching the finish moves to level 2 and also changes the saved current_set.
        Assert.NotEqual(set, PlayerPrefs.GetInt("current_set"));
        Assert.Contains(scene.Ball.ballColor, scene.GameManager.colorList);
        Assert.True(Open("Menu"));

        // Start builds a new scene without clearing preferences, so level 2 carries over.
        Start();
        Assert.Contains("LevelInfo \"Level 2\" Best \"best: 0\"", Screen);
    }

    [Fact]
    public void Stairs_behind_the_camera_and_spent_particles_go_the_camera_follows_and_shakes_and_the_menu_animates()
    {
        // The menu is animating: the hand moves, TAP TO PLAY fades below full alpha, and a
        // second-chance panel child is scaled above 1.
        Vector3 hand = scene.MenuManager.playFinger.transform.localPosition;
        Run("wait 0.3");
        Assert.NotEqual(hand, scene.MenuManager.playFinger.transform.localPosition);
        Assert.True(Object.FindObjectsOfType<Text>().Single(t => t.text == "TAP TO PLAY").color.a < 1);
        Assert.True(scene.MenuManager.secondChancePanel.transform.GetChild(1).localScale.x > 1);

        GameObject first = scene.NextStair();
        for (int hops = 0; hops < 12; hops++)
        {
            Assert.True(Hop(Centre));
        }
        // After 12 hops the first stair is no longer child 0, so stairs that were passed have been
        // removed.
        Assert.NotEqual(first, scene.StairCreator.stairsParent.GetChild(0).gameObject);
        // The camera follows between 6.5 and 9.5 units behind the ball in z.
        Assert.InRange(Camera.main.transform.position.z, scene.Ball.transform.position.z - 9.5f, scene.Ball.transform.position.z - 6.5f);

        HopUntil(stair => stair.tag == "Stair3", Centre);
        Assert.False(Hop(WrongPiece));
        Run("wait 0.1");
        Vector3 camera = Camera.main.transform.position;
        // Right after the fail the camera shakes off x 0. By 2.1 s later it is back at x 0 with y
        // and z unchanged.
        Assert.NotEqual(0f, camera.x);
        Run("wait 2.1");
        Assert.Equal(new Vector3(0, camera.y, camera.z), Camera.main.transform.position);
        // By then only objects named Die are left among the timed particles.
        Assert.All(Object.FindObjectsOfType<DestroyTimer>(), particle => Assert.Equal("Die", particle.gameObject.name));
    }
}
