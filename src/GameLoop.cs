using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/* GameLoop 
 * This class manages the current turn of the game and checks if the player
 * has won or if the game is over
 * */
public class GameLoop : MonoBehaviour
{
    // Options to make the game easier or harder
    public int numTurns = 10;
    /// <summary>
    /// The answer draws this many distinct colours from the eight Choices, so it must stay at most
    /// 8 or GenerateAnswer never ends.
    /// </summary>
    private const int guessSize = 4;

    // All of the possible choices the player has to choose from
    public enum Choices
    {
        /// <summary>
        /// Values start at 1. Button values and the "Icon" ids use these numbers, so Green is
        /// "Icon4".
        /// </summary>
        Red = 1,
        Orange,
        Yellow,
        Green,
        LightBlue,
        Blue,
        Violet,
        Pink,
    }

    // All of the possible responses about the player's guess
    public enum Responses
    {
        /// <summary>
        /// Sorting hints orders them by these values: No, then Almost, then Perfect.
        /// </summary>
        No = 1,
        Almost,
        Perfect
    }

    // Current turn, gameSuccess, and answer for the game
    private int currentTurn = 0;
    private bool gameSuccess = false;
    ArrayList answer;
    ArrayList currentGuess;

    // Events to call the chat panel to render messages
    private GameObject chatPanel = null;
    private EventSystem eventSystem = null;

    private void Start()
    {
        // Initialize an event system to use to call message rendering
        eventSystem = GameObject.FindObjectOfType<EventSystem>();
        // The chat panel must carry the "chatPanel" tag, or none of the message events reach it.
        chatPanel = GameObject.FindGameObjectWithTag("chatPanel");

        // Generate the random answer and list of the current guess
        answer = GenerateAnswer();
        currentGuess = new ArrayList();

        AudioManager.PlayBGM("MUSIC_MAIN_2", false, 2);
    }

    // Generates a response to the current guess
    ArrayList GenerateResponse()
    {
        // This gives one hint per guessed colour. Answer and guess both hold distinct colours, so
        // a colour matches at most one answer slot and the inner loop stops at that match.
        int correct = 0;
        ArrayList response = new ArrayList();
        for (int i = 0; i < guessSize; i++)
        {
            if (!answer.Contains(currentGuess[i]))
            {
                response.Add(Responses.No);
                continue;
            }

            for (int j = 0; j < guessSize; j++)
            {
                if (currentGuess[i].Equals(answer[j]) && i == j)
                {
                    correct++;
                    response.Add(Responses.Perfect);
                    break;
                }
                else if (currentGuess[i].Equals(answer[j]))
                {
                    response.Add(Responses.Almost);
                    break;
                }
            }
        }

        // gameSuccess is only ever set here and is never reset within the scene.
        if (correct == guessSize)
            gameSuccess = true;
        // Sorting hides which position each hint is for, so [Perfect, No, Almost, No] becomes [No,
        // No, Almost, Perfect].
        response.Sort();

        return response;
    }

    // Generates the answer by adding (GuessSize) amount of unique random elements
    // from the enum choices into an ArrayList
    ArrayList GenerateAnswer()
    {
        ArrayList answer = new ArrayList();
        Array values = Enum.GetValues(typeof(Choices));
        // Repeats are drawn again until four distinct colours are held. The integer Range excludes
        // its max, so the index runs 0 to 7.
        while (answer.Count < guessSize)
        {
            Choices random = (Choices)values.GetValue(UnityEngine.Random.Range(0, values.Length));
            if (!answer.Contains(random))
            {
                answer.Add(random);
            }
        }

        return answer;
    }

    // Event thrown when send button is pressed, handles when current guess is
    // greater or smaller than the GuessSize, and renders the appropriate chat messages
    public void SendButtonPressed()
    {
        // Send does nothing until all four colours are picked.
        if (currentGuess.Count < guessSize)
            return;

        // The turn is counted before the hint, so with numTurns 10 the tenth send already reports
        // game over.
        ++currentTurn;
        ArrayList response = GenerateResponse();

        // Render the chat messages in order
        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.AddPlayerMessage(currentGuess));

        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.ClearInput());

        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.AddInterestMessage(response, gameSuccess, currentTurn >= numTurns));

        // This frees every colour used in this guess so the next guess can pick them again.
        foreach (var x in currentGuess)
        {
            string id = "Icon" + (int)x;
            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.SetResponseButtonState(id, true));
        }

        // Disable certain options being able to be pressed after guessing once
        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.SetBackButtonState(false));

        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
        functor: (target, eventData) => target.SetSendButtonState(false));

        // The guess is cleared last because the messages and loop above read it.
        currentGuess.Clear();
    }

    // Event event when back button is pressed to remove the last input from the current guess
    public void BackButtonPressed()
    {
        // This expects at least one picked colour, because the back button is switched off
        // whenever the guess is empty.
        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.RemoveLastInput());

        // The last colour is read before it is removed, so its button can be re-enabled.
        int x = (int)currentGuess[currentGuess.Count - 1];
        string id = "Icon" + x;

        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.SetResponseButtonState(id, true));

        AudioManager.PlaySFX("MESSAGE_TYPING");
        currentGuess.RemoveAt(currentGuess.Count - 1);

        // Removing a pick leaves fewer than four colours, so send can't be allowed.
        ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
            functor: (target, eventData) => target.SetSendButtonState(false));

        // Disable rendering back button if currentGuess has no inputs
        if (currentGuess.Count == 0)
        {
            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.SetBackButtonState(false));
        }
    }

    // Event event when response buttons are pressed which simply renders the response buttons
    // with the option selected to the chat panel
    public void ResponseButtonPressed(int value)
    {
        // value is expected to be 1 to 8, matching Choices. A repeat or a fifth pick is ignored,
        // but the button states below are still refreshed.
        Choices choice = (Choices)value;
        if (currentGuess.Count < guessSize && !currentGuess.Contains(choice))
        {
            // The integer Range excludes its max, so this gives 1 to 11. Values under 10 are
            // zero-padded: "BEEP_PLAYER_03" but "BEEP_PLAYER_11".
            int randomNum = UnityEngine.Random.Range(1, 1 + 11);
            string soundName = "BEEP_PLAYER_";
            if (randomNum < 10) soundName += "0";
            AudioManager.PlaySFX(soundName + randomNum);

            currentGuess.Add(choice);

            string id = "Icon" + value;
            // This disables the chosen colour so one guess can't hold it twice.
            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.SetResponseButtonState(id, false));

            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.AddInput(value));
        }

        // Render send button if currentGuess is at Max
        if (currentGuess.Count == guessSize)
        {
            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.SetSendButtonState(true));
        }

        // Add back button if currentGuess has inputs
        if (currentGuess.Count > 0)
        {
            ExecuteEvents.Execute<IRenderMessageTarget>(target: chatPanel, eventData: null,
                functor: (target, eventData) => target.SetBackButtonState(true));
        }
    }
}
