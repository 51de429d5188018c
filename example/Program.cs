/*
 * Builds the scene once and runs one opening frame step so that a first screen is printed. It then
 * treats each non-blank line of standard input as a command until input ends. Run turns a command
 * into touch input, frame steps or a button handler and returns the text that Screen composes.
 * Press refuses a button that is not shown. A failing command prints its exception message and the
 * loop carries on, so a script keeps playing after a bad line.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: reads commands (typed, or piped from a file), delivers touches and button
/// presses as Unity's event system would, runs frames of 0.02 s, and prints the screen as text after
/// each command. The ads, analytics and dialog stand-ins print their own lines as they happen.
/// </summary>
public static class Program
{
    public const float FrameStep = 0.02f;

    public static void Main()
    {
        Scene scene = Scene.Build();
        Console.WriteLine(Run(scene, "wait 0.02"));
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            // Blank lines are skipped, which also keeps words[0] in Run from failing on an empty
            // split.
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Console.WriteLine(Run(scene, line));
            }
            catch (Exception e)
            {
                // Unity logs a script's exception and plays on.
                Console.WriteLine("Exception: " + e.Message);
            }
        }
    }

    /// <summary>
    /// down X, move X, up, wait S, second-chance, no-thanks, retry. Returns the screen.
    /// </summary>
    public static string Run(Scene scene, string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A command with no second word gets 0, so a bare wait runs no frames and a bare down
        // touches at x 0; a second word that is not a number makes float.Parse throw, and Main
        // reports it.
        float value = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0;
        MenuManager menu = scene.MenuManager;
        // This is read before the command acts. The offer counts as open only while its panel is
        // active and also catches touches, so a panel that is shown with raycastTarget off blocks
        // both offer buttons.
        bool offerOpen = menu.secondChancePanel.activeInHierarchy && menu.secondChancePanel.GetComponent<Image>().raycastTarget;
        switch (words[0])
        {
            case "down":
                // Touches always land at height 960, so only x carries the steer.
                Input.mousePosition = new Vector3(value, 960, 0);
                // A touch reaches the controller only when the touch area would catch it, as a
                // raycast would, but up is always delivered.
                if (menu.touchArea.gameObject.activeInHierarchy && menu.touchArea.raycastTarget)
                {
                    scene.Control.TouchDown();
                }
                break;
            case "move":
                Input.mousePosition = new Vector3(value, 960, 0);
                break;
            case "up":
                scene.Control.TouchUp();
                break;
            case "wait":
                // Seconds become whole frames by rounding: wait 0.5 runs 25 frames, and 0.009
                // gives 0.45, which rounds to 0 and runs none.
                for (int frames = (int)Math.Round(value / FrameStep); frames > 0; frames--)
                {
                    Engine.RunFrame(FrameStep);
                }
                break;
            case "second-chance":
                return Press(scene, offerOpen && menu.secondChanceButton.gameObject.activeInHierarchy, menu.SecondChance);
            case "no-thanks":
                return Press(scene, offerOpen && menu.noThanksText.gameObject.activeInHierarchy, menu.NoThanks);
            case "retry":
                return Press(scene, scene.LevelManager.LevelFail_Normal_panel.activeInHierarchy, scene.GameManager.Level_Retry);
            default:
                return "unknown command: " + words[0];
        }
        return Screen(scene);
    }

    static string Press(Scene scene, bool onScreen, Action button)
    {
        if (!onScreen)
        {
            // A refused press still returns the screen after the notice.
            return "that button is not on the screen\n" + Screen(scene);
        }
        button();
        return Screen(scene);
    }

    /// <summary>
    /// The active texts, the open panels, the ball, and the pieces of the next stair with its perfect point.
    /// </summary>
    public static string Screen(Scene scene)
    {
        StringBuilder screen = new StringBuilder("texts:");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            screen.Append(" " + text.gameObject.name + " \"" + text.text + "\"");
        }
        screen.Append("\npanels:");
        foreach (GameObject panel in scene.Panels)
        {
            if (panel.activeInHierarchy)
            {
                screen.Append(" " + panel.name);
            }
        }
        Vector3 ball = scene.Ball.transform.position;
        // The ball keeps its place on the line even when it is inactive; the hidden mark follows
        // it.
        screen.Append("\nball: " + Number(ball.x) + " " + Number(ball.y) + " " + Number(ball.z) + " " + Hex(scene.Ball.ballColor));
        screen.Append(scene.Ball.gameObject.activeInHierarchy ? "" : " (hidden)");
        GameObject next = scene.NextStair();
        // With no next stair the stair line is left out.
        if (next != null)
        {
            screen.Append("\nnext stair: " + next.tag + " at z " + Number(next.transform.position.z) + ":");
            foreach (StairScript piece in next.GetComponentsInChildren<StairScript>())
            {
                screen.Append(" " + Number(piece.transform.position.x) + " " + Hex(piece.itsColor));
            }
            foreach (PerfectScript perfect in next.GetComponentsInChildren<PerfectScript>())
            {
                screen.Append(", perfect point at " + Number(perfect.transform.position.x));
            }
        }
        return screen.ToString();
    }

    static string Number(float value)
    {
        // The format always uses two decimals and a point, whatever the machine's culture.
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string Hex(Color color)
    {
        // Each channel from 0 to 1 is scaled to 255 and rounded to even, and alpha is dropped: r
        // 1, g 0.5, b 0 gives 255, 127.5 rounded to 128, and 0, so #FF8000.
        return "#" + ((int)Math.Round(color.r * 255)).ToString("X2") + ((int)Math.Round(color.g * 255)).ToString("X2") + ((int)Math.Round(color.b * 255)).ToString("X2");
    }
}
