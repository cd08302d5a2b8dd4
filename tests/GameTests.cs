/*
 * Plays the game through Program's command loop, as a player typing lines, and checks the printed
 * screen. Play runs a whole session from a freshly loaded Title. Commands continues in whatever
 * scene the session left, and Answer reads GameLoop's private answer so tests can build right,
 * partly right or wholly wrong guesses.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Run registers the scenes and loads Title before the first command, so each call starts a new
    /// game. When the input ends the last scene stays loaded, and Screen prints it again.
    /// </summary>
    static string Play(params string[] commands)
    {
        Program.Run(new StringReader(string.Join("\n", commands)));
        return Program.Screen();
    }

    static string Commands(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
        return Program.Screen();
    }

    /// <summary>
    /// The answer is an ArrayList. Cast throws InvalidCastException if an element is not a Choices.
    /// </summary>
    static GameLoop.Choices[] Answer() =>
        AudioManagerTests.Field<ArrayList>(UnityEngine.Object.FindObjectOfType<GameLoop>(), "answer").Cast<GameLoop.Choices>().ToArray();

    /// <summary>
    /// Turns each choice into its number as a command, so a choice whose value is 3 clicks button
    /// "3", and then adds "send".
    /// </summary>
    static string[] Send(params GameLoop.Choices[] guess) => guess.Select(c => ((int)c).ToString()).Append("send").ToArray();

    [Fact]
    public void StartingMainShowsAnInterestAndPlaysTheMusic()
    {
        StringWriter output = new StringWriter();
        // Captures the console so the "[sound]" line that the AudioSource stub prints can be
        // checked.
        Console.SetOut(output);

        string screen = Play("play");

        Interests.Interest interest = InterestManager.interest;
        // The sprite stub is named after its file without the extension, so the image line shows
        // the last part of ImagePath.
        Assert.Contains("\n" + interest.Bio + "\nimage: " + interest.ImagePath.Split('/').Last() + "\n", screen);
        Assert.Contains("[sound] MUSIC_MAIN_2 ", output.ToString());
    }

    [Fact]
    public void PickingColoursFillsTheInputRowAndTurnsTheirButtonsOff()
    {
        // A second click on 3 changes nothing.
        Assert.Contains("input: Red Yellow\ncolours on: 2 4 5 6 7 8; send off; back on\n", Play("play", "1", "3", "3"));
        // Continues the game that Play left, with 1 and 3 already picked. Adding 4 and 6 makes
        // four picks and turns send on.
        Assert.Contains("input: Red Yellow Green Blue\ncolours on: 2 5 7 8; send on; back on\n", Commands("4", "6"));
    }

    [Fact]
    public void BackRemovesTheLastColourAndTurnsItsButtonOn()
    {
        Assert.Contains("input: Red\ncolours on: 2 3 4 5 6 7 8; send off; back on\n", Play("play", "1", "2", "3", "4", "back", "back", "back"));
        // The second back is a click on a button that is off.
        Assert.Contains("input: \ncolours on: 1 2 3 4 5 6 7 8; send off; back off\n", Commands("back", "back"));
    }

    [Fact]
    public void SendShowsTheGuessThenTheBotsHintsPerfectFirst()
    {
        Play("play");
        GameLoop.Choices[] answer = Answer();
        // Keeps answer[0] in place, swaps answer[1] and answer[2], and adds a colour missing from
        // the answer, which gives one Perfect, two Almost and one No.
        GameLoop.Choices[] guess = { answer[0], answer[2], answer[1], Enum.GetValues<GameLoop.Choices>().First(c => !answer.Contains(c)) };

        string screen = Commands(Send(guess));

        Assert.Contains($"you: {string.Join(" ", guess)}\nbot (", screen);
        Assert.Contains("): Perfect Almost Almost No\ninput: \ncolours on: 1 2 3 4 5 6 7 8; send off; back off\nshowing: \n", screen);
        // Row 0 holds the player's guess and row 1 the bot's reply, whose meter takes the
        // interest's colour.
        Assert.Equal(InterestManager.interest.InterestColor,
            Scenes.chat.contentPanel.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Image>().color);
    }

    [Fact]
    public void SendingTheAnswerShowsTheSuccessDialog()
    {
        Play("play");

        string screen = Commands(Send(Answer()));

        Assert.Contains(": Perfect Perfect Perfect Perfect\n", screen);
        Assert.EndsWith("showing: Success\n", screen);
    }

    [Fact]
    public void TheTenthWrongGuessShowsTheFailDialog()
    {
        Play("play");
        // Except keeps only colours that are absent from the answer, so this guess can never be
        // right.
        string[] wrong = Send(Enum.GetValues<GameLoop.Choices>().Except(Answer()).ToArray());

        // Nine wrong guesses still show no dialog, and the tenth shows Fail.
        for (int turn = 1; turn < 10; turn++) Commands(wrong);
        Assert.EndsWith("showing: \n", Program.Screen());
        Assert.EndsWith("showing: Fail\n", Commands(wrong));
    }

    [Fact]
    public void DataTogglesTheDataPanel()
    {
        Assert.EndsWith("showing: Data\n", Play("play", "data"));
        Assert.EndsWith("showing: \n", Commands("data"));
    }

    [Fact]
    public void TitleThenPlayStartsANewGame()
    {
        Assert.Equal("== Title ==\n", Play("play", "1", "2", "3", "4", "send", "title"));

        string screen = Commands("play");

        Assert.DoesNotContain("you:", screen);
        Assert.Contains("input: \ncolours on: 1 2 3 4 5 6 7 8; send off; back off\n", screen);
    }

    [Fact]
    public void QuitEndsTheLoopAndAnUnknownCommandListsTheScenesCommands()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);

        // In Title "send" is unknown, so Command prints the list of commands instead. Quit then
        // ends the loop, so "play" never runs and the screen stays on Title.
        Assert.Equal("== Title ==\n", Play("send", "quit", "play"));
        Assert.Contains("commands: play quit\n", output.ToString());
    }
}
