/*
 * Checks the numeric rules under the game's jobs, each on a fresh scene from Play with cleared
 * preferences and seed 1. It covers how the level number shapes the built stairs, how hop speed
 * grows per landing, how the best score and fail panels follow a fall, when a second chance is
 * offered, when the rate dialog appears and how checked interstitials are spaced. Time passes only
 * through wait commands, so the timing checks count seconds exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: stairs by level, speed, the best score, the second chance, the
/// rate dialog and the interstitial timing.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void Higher_levels_build_more_pieces_fewer_plain_stairs_and_more_moving_ones()
    {
        // Each case gives a level, the expected number of non-gate stairs and whether the
        // high-level ratios apply. Start rebuilds the scene using the currentLevel set just
        // before.
        foreach ((int level, int counted, bool high) in new[] { (1, 41, false), (60, 47, true) })
        {
            PlayerPrefs.SetInt("currentLevel", level);
            Start();
            // The stairs are listed before the wait. A stair whose x has left 0 after 0.3 s counts
            // as moving.
            GameObject[] stairs = Enumerable.Range(0, scene.StairCreator.stairsParent.childCount)
                .Select(i => scene.StairCreator.stairsParent.GetChild(i).gameObject).ToArray();
            Run("wait 0.3");
            Assert.Equal(counted, stairs.Count(s => s.tag != "ColorChanger"));
            // The first two stairs are skipped because they are plain at level 1.
            double plain = stairs.Skip(2).Count(s => s.tag == "Stair1") / (double)counted;
            double moving = stairs.Count(s => s.transform.position.x != 0) / (double)stairs.Length;
            Assert.True(high ? plain < 0.2 && moving > 0.6 : plain > 0.3 && moving < 0.1, level + ": " + plain + " plain, " + moving + " moving");
        }
    }

    [Fact]
    public void Each_landing_speeds_the_hops_up_until_a_speed_of_6_25()
    {
        List<float> rises = new List<float>();
        // Records the vertical speed right after each landing on a stair, skipping gates.
        while (rises.Count < 34)
        {
            bool gate = scene.NextStair().tag == "ColorChanger";
            Assert.True(Hop(Centre));
            Run("wait 0.02");
            if (!gate)
            {
                rises.Add(scene.Ball.GetComponent<Rigidbody>().velocity.y);
            }
        }
        for (int landing = 1; landing <= rises.Count; landing++)
        {
            // The hop's push is 70 times the speed for one frame of 0.02 s.
            Assert.Equal(1.4f * Math.Min(5 + 0.04f * landing, 6.28f), rises[landing - 1], 3);
        }
    }

    [Fact]
    public void A_fall_ends_the_run_with_the_normal_panel_at_3_and_the_best_score_only_rises()
    {
        // With the tests' seed plain landings reach a score of exactly 3.
        HopUntil(stair => Score >= 3, Plain);
        Assert.Equal(3, Score);
        Run("down 540");
        Run("move 1540");
        Run("wait 2");
        // After 2 s of steering off the stairs the ball is more than 3 below its start, and with a
        // score of 3 the normal panel opens.
        Assert.True(scene.Ball.transform.position.y < scene.Ball.ballFirstPos.y - 3);
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
        Run("retry");
        Run("wait 0.2");
        FallAtTheStart();
        Assert.True(scene.GameManager.gameFailed);
        // Each failed game logs one design event. The second fall, at 0, leaves the saved best at
        // 3.
        Assert.Equal(2, Regex.Matches(output.ToString(), "design event").Count);
        Assert.Contains("BestFail \"best: 3\"", Screen);
        Assert.Equal(3, PlayerPrefs.GetInt("bestPoint"));
    }

    [Fact]
    public void A_second_chance_needs_a_connection_and_comes_once_a_game()
    {
        // Without a connection even a score of 4 gets only the normal panel.
        Application.internetReachability = NetworkReachability.NotReachable;
        FailOnWrongColour(4);
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Run("retry");
        Run("wait 0.2");
        FailOnWrongColour(4);
        Assert.True(Open("SecondChance"));
        Run("wait 1");
        Run("second-chance");
        Run("wait 2.5");
        Assert.True(Hop(Centre));
        // A second fail in the same game gets the normal panel, even at a score of 4 or more.
        FailOnWrongColour(0);
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
    }

    [Fact]
    public void A_second_chance_offer_ends_after_5_seconds_or_on_no_thanks()
    {
        FailOnWrongColour(4);
        // Counting the 0.3 s wait in FailOnWrongColour, the offer is still open 4.8 s after the
        // miss and closed by 5.1 s.
        Run("wait 4.5");
        Assert.True(Open("SecondChance"));
        Run("wait 0.3");
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
        Run("retry");
        Run("wait 0.2");
        FailOnWrongColour(4);
        // No thanks is refused at once, like the second-chance button, and accepted after 1 s.
        Assert.Contains("not on the screen", Run("no-thanks"));
        Run("wait 1");
        Run("no-thanks");
        Assert.True(Open("FailNormal") && !Open("SecondChance"));
    }

    [Fact]
    public void The_rate_dialog_opens_the_store_at_the_sixth_call_only()
    {
        for (int call = 1; call <= 7; call++)
        {
            // The dialog line is counted after every call: 0 for calls 1 to 5, then 1 from the
            // sixth on, so the seventh call shows nothing new.
            scene.GameManager.RateUs("com.examplestudio.stairball");
            Assert.Equal(call >= 6 ? 1 : 0, Regex.Matches(output.ToString(), "Dialog: Like this game?").Count);
        }
        Assert.Contains("Open URL: market://details?id=com.examplestudio.stairball", output.ToString());
    }

    [Fact]
    public void A_checked_interstitial_waits_50_seconds_after_the_start_and_80_after_the_last()
    {
        // Shown counts every interstitial line logged so far.
        int Shown() => Regex.Matches(output.ToString(), "interstitial shown").Count;
        // With Start's 0.02 s, a check at 49.02 s shows nothing and one at 50.02 s shows.
        Run("wait 49");
        scene.MenuManager.ShowIntersitial();
        Assert.Equal(0, Shown());
        Run("wait 1");
        scene.MenuManager.ShowIntersitial();
        Assert.Equal(1, Shown());
        // The next checked one needs 80 s after the last shown: 79 s is refused and 80 s passes.
        Run("wait 79");
        scene.MenuManager.ShowIntersitial();
        Assert.Equal(1, Shown());
        Run("wait 1");
        scene.MenuManager.ShowIntersitial();
        Assert.Equal(2, Shown());
        // The unchecked call shows right away, regardless of the timing.
        scene.MenuManager.ShowInterstitialWithoutChecking();
        Assert.Equal(3, Shown());
    }
}
