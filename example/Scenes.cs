// The game's two scenes, built in code where the engine would load them from scene files, with
// the buttons that each scene's commands click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builders for the two scenes. SceneManager.LoadScene first destroys every root object and then
/// calls the builder registered under the scene's name. Each builder refills the static fields
/// below, which Program reads to print the screen and to run commands.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Name of the scene built last. Program.Screen prints only the header when this is anything
    /// other than "Main".
    /// </summary>
    public static string current;
    /// <summary>
    /// The current scene's commands: the button clicked, or null for one that is always on.
    /// </summary>
    public static Dictionary<string, (Button button, Action click)> commands;
    /// <summary>
    /// Only Main sets chat, interestImage and interestBio. After Title loads they still refer to
    /// Main's destroyed objects, which Screen never reads there because it returns after the
    /// header.
    /// </summary>
    public static UIManager ui;
    public static ChatManager chat;
    public static Image interestImage;
    public static Text interestBio;

    /// <summary>
    /// Must run before any LoadScene call, because LoadScene reads the builder with the dictionary
    /// indexer, which throws KeyNotFoundException for a name that was never registered.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["Title"] = TitleScene;
        SceneManager.scenes["Main"] = MainScene;
    }

    static void TitleScene()
    {
        current = "Title";
        ui = new GameObject("UIManager").AddComponent<UIManager>();
        // Both buttons are null, so Program.Command runs these actions on every call.
        commands = new Dictionary<string, (Button, Action)> { ["play"] = (null, ui.LoadMainGame), ["quit"] = (null, ui.Quit) };
    }

    static void MainScene()
    {
        current = "Main";
        ui = new GameObject("UIManager").AddComponent<UIManager>();
        // Every panel starts inactive. Success and Fail are children of Modal, so Screen's
        // activeInHierarchy test lists them only while both they and Modal are active.
        ui.modalPanel = Hidden(new GameObject("Modal"));
        ui.successPanel = Hidden(Child(ui.modalPanel, "Success"));
        ui.failPanel = Hidden(Child(ui.modalPanel, "Fail"));
        ui.dataPanel = Hidden(new GameObject("Data"));

        // FindGameObjectWithTag("chatPanel") finds this object only while it is active.
        GameObject chatPanel = new GameObject("ChatPanel") { tag = "chatPanel" };
        // AddComponent runs Awake at once, so the ScrollRect is already on the object when
        // ChatManager's Awake runs.
        chatPanel.AddComponent<ScrollRect>();
        chat = chatPanel.AddComponent<ChatManager>();
        chat.contentPanel = Child(chatPanel, "Content").transform;
        chat.inputPanel = Child(chatPanel, "Input").transform;
        chat.LHS = new GameObject("LHS");
        // LHS has an Image child first and Hints second. For rows with more than one child, Screen
        // reads the first child's Image colour and the second child's icons.
        Child(chat.LHS, "InterestMeter").AddComponent<Image>();
        Child(chat.LHS, "Hints");
        chat.RHS = new GameObject("RHS");
        Child(chat.RHS, "Colours");
        // Gives one object per enum name, in enum order. Screen prints icons by object name
        // without "(Clone)", so an Instantiate copy of "Red", named "Red(Clone)", prints as "Red".
        chat.choice_icons = Enum.GetNames(typeof(GameLoop.Choices)).Select(n => new GameObject(n)).ToList();
        chat.response_icons = Enum.GetNames(typeof(GameLoop.Responses)).Select(n => new GameObject(n)).ToList();

        GameLoop game = new GameObject("GameLoop").AddComponent<GameLoop>();
        commands = new Dictionary<string, (Button, Action)>();
        for (int i = 1; i <= 8; i++)
        {
            // This copy is required. A lambda that captured i itself would share the single loop
            // variable and see 9 on every click once the loop ends.
            int value = i;
            commands[i.ToString()] = (Button("Icon" + i, null, true), () => game.ResponseButtonPressed(value));
        }
        // Back and send start off, and Command ignores a button that is not interactable until the
        // game turns it on.
        commands["back"] = (Button("Back", "backButton", false), game.BackButtonPressed);
        commands["send"] = (Button("Send", "sendButton", false), game.SendButtonPressed);
        // These four have no button, so Command runs them in any state.
        commands["data"] = (null, ui.ToggleDataPanel);
        commands["title"] = (null, ui.TitleScreen);
        commands["play"] = (null, ui.LoadMainGame);
        commands["quit"] = (null, ui.Quit);

        // The InterestManager fields hold bare GameObjects. The Image and Text put on them are
        // also kept here for Screen.
        InterestManager interests = new GameObject("InterestManager").AddComponent<InterestManager>();
        interests.interestImageComponent = new GameObject("InterestImage");
        interestImage = interests.interestImageComponent.AddComponent<Image>();
        interests.interestBioComponent = new GameObject("InterestBio");
        interestBio = interests.interestBioComponent.AddComponent<Text>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// worldPositionStays is false here. A child counts as active in the hierarchy only while its
    /// parent is active.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Returns the same object so that creating and hiding fit in one assignment.
    /// </summary>
    static GameObject Hidden(GameObject panel)
    {
        panel.SetActive(false);
        return panel;
    }

    static Button Button(string name, string tag, bool interactable)
    {
        // The colour icons get a null tag. interactable is set after AddComponent, whose Button
        // starts interactable.
        Button button = new GameObject(name) { tag = tag }.AddComponent<Button>();
        button.interactable = interactable;
        return button;
    }
}
