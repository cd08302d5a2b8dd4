// Does the engine's part: loads the first scene, turns each typed command into the click of a
// button, runs frames until no coroutine waits, and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    // Frames of 0.1 s run after a command: at most a minute, so a wrong state can't hang the loop.
    const int MaxFrames = 600;

    public static void Main() => Run(Console.In);

    /// <summary>
    /// Plays one command a line until the input ends or the game quits.
    /// </summary>
    public static void Run(TextReader input)
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Title");
        Engine.RunFrames(MaxFrames);
        Console.Write(Screen());
        for (string line; !quit && (line = input.ReadLine()) != null;)
        {
            Command(line.Trim());
            if (!quit) Console.Write(Screen());
        }
    }

    public static void Command(string command)
    {
        if (!Scenes.commands.TryGetValue(command, out var found))
            Console.WriteLine("commands: " + string.Join(" ", Scenes.commands.Keys));
        else if (found.button == null || found.button.interactable)
            found.click();
        Engine.RunFrames(MaxFrames);
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + Scenes.current + " ==\n");
        if (Scenes.current != "Main") return screen.ToString();

        screen.AppendLine(Scenes.interestBio.text);
        screen.AppendLine("image: " + Scenes.interestImage.sprite?.name);
        foreach (Transform message in Scenes.chat.contentPanel)
        {
            if (message.childCount == 1)
            {
                screen.AppendLine("you: " + Icons(message.GetChild(0)));
                continue;
            }
            Color meter = message.GetChild(0).GetComponent<UnityEngine.UI.Image>().color;
            screen.AppendLine($"bot ({meter.r:0.###} {meter.g:0.###} {meter.b:0.###} {meter.a:0.###}): {Icons(message.GetChild(1))}");
        }
        screen.AppendLine("input: " + Icons(Scenes.chat.inputPanel));
        screen.AppendLine("colours on: " + string.Join(" ", Enumerable.Range(1, 8).Where(i => Scenes.commands[i.ToString()].button.interactable))
            + "; send " + OnOff("send") + "; back " + OnOff("back"));
        screen.AppendLine("showing: " + string.Join(" ", new[] { Scenes.ui.successPanel, Scenes.ui.failPanel, Scenes.ui.dataPanel }
            .Where(panel => panel.activeInHierarchy).Select(panel => panel.name)));
        return screen.ToString();
    }

    static string Icons(Transform row) =>
        string.Join(" ", row.Cast<Transform>().Select(icon => icon.gameObject.name.Replace("(Clone)", "")));

    static string OnOff(string command) => Scenes.commands[command].button.interactable ? "on" : "off";
}
