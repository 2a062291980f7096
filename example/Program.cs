// The start: loads the game's scene and plays it from the player's input, one command a line on standard
// input, printing what the screen shows after each. When the input ends it plays on until the run ends.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string help = "commands: wait S | left S | right S | up S | click X Y | drag X1 X2 S | press NAME (Shield, AddShield, "
        + "Back, InstallGame, RemoveAd) | pause | resume | install PACKAGE | offline | online | level N | retry";

    public static void Main()
    {
        // Loading also runs one frame, so the level id shown is the one the scene has already
        // taken up.
        Load();
        Show("level " + MainController.instance.myLevel.id);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Only a "#" in the very first column marks a comment. An indented "#" reaches Do and
            // prints the help.
            if (line.Trim().Length > 0 && !line.StartsWith("#"))
            {
                Do(line);
                Show(line.Trim());
            }
        }
        // Plays at most 3000 fixed steps and stops early as soon as the status leaves Playing.
        for (int i = 0; i < 3000 && MainController.instance.status == MainController.Status.Playing; i++)
        {
            Engine.Run(Time.fixedDeltaTime);
        }
        Engine.Run(1);
        // If the status is still Playing here, all 3000 steps ran without the run ending.
        Show(MainController.instance.status == MainController.Status.Playing ? "input ended, the ball never started" : "run ended");
    }

    static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

    /// <summary>Carries out one command of the player's input.</summary>
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait": Engine.Run(Number(words, 1)); break;
            case "left": Hold("Horizontal", -1, Number(words, 1)); break;
            case "right": Hold("Horizontal", 1, Number(words, 1)); break;
            case "up": Hold("Vertical", 1, Number(words, 1)); break;
            // The button is held down for exactly one fixed step.
            case "click":
                Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
                Input.mouseButtons[0] = true;
                Engine.Run(Time.fixedDeltaTime);
                Input.mouseButtons[0] = false;
                break;
            case "drag":
                // Steps is seconds divided by the fixed step, and the loop runs i from 0 to steps
                // inclusive. With steps exactly 10 there are 11 frames and the last one lands on
                // X2; with 10.5 the last frame stops at 10/10.5 of the way.
                float from = Number(words, 1), to = Number(words, 2), steps = Number(words, 3) / Time.fixedDeltaTime;
                Input.mouseButtons[0] = true;
                for (int i = 0; i <= steps; i++)
                {
                    Input.mousePosition = new Vector3(from + (to - from) * i / steps, 600, 0);
                    Engine.Run(Time.fixedDeltaTime);
                }
                Input.mouseButtons[0] = false;
                break;
            case "press":
                // GetMethod finds only public methods, so "press Shield" calls OnClickShield, and
                // any unknown name prints the help.
                var handler = typeof(MainController).GetMethod("OnClick" + words[1]);
                if (handler == null) Console.WriteLine(help); else handler.Invoke(MainController.instance, null);
                break;
            case "pause": Engine.PauseApp(true); break;
            case "resume": Engine.PauseApp(false); break;
            case "install": AndroidJavaObject.installedPackages.Add(words[1]); break;
            case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
            case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
            // N is 1-based and the saved index is 0-based, so "level 3" saves index 2 and then
            // reloads.
            case "level": Utils.SetCurrentLevelIndex((int)Number(words, 1) - 1); Load(); break;
            case "retry": Load(); break;
            default: Console.WriteLine(help); break;
        }
    }

    /// <summary>Loads the scene and runs its first frame, so that every Start has run.</summary>
    static void Load()
    {
        GameScene.Load();
        Engine.Run(Time.fixedDeltaTime);
    }

    static void Hold(string axis, float value, float seconds)
    {
        // Removing the axis afterwards makes GetAxisRaw read 0 again.
        Input.axes[axis] = value;
        Engine.Run(seconds);
        Input.axes.Remove(axis);
    }

    static void Show(string what)
    {
        MainController main = MainController.instance;
        // The ball reads as "gone" when there is no instance or its object is inactive.
        string ball = Ball.instance != null && Ball.instance.gameObject.activeSelf ? Ball.instance.transform.position.ToString() : "gone";
        string screen = main.failScreen.activeSelf ? "fail: " + main.progressText.text + ", diamonds " + main.failDiamondText.text
                + (main.playerPercentText.gameObject.activeSelf ? ", " + main.playerPercentText.text : "")
            : main.completeScreen.activeSelf ? "complete: diamonds " + main.winDiamondText.text
            : main.shopScreen.activeSelf ? "shop" + (main.installGameButton.activeSelf ? " with an install button" : "")
            : "play";
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "== {0:0.00}s {1} | ball {2} | diamonds {3} | shields {4}{5} | screen {6}{7}",
            Time.time, what, ball, main.numDiamond, main.shieldText.text, main.usingShield ? " (shield on)" : "", screen,
            Toast.instance.panel.activeSelf ? " | toast: " + Toast.instance.messageText.text : ""));
    }
}
