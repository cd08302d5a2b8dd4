/*
 * Declares the chat panel calls that game code sends through Unity's ExecuteEvents, covering guess
 * input, response messages and button enabling.
 */
using UnityEngine.EventSystems;
using System.Collections;

public interface IRenderMessageTarget : IEventSystemHandler
{
    void AddInput(int choice);
    void AddInterestMessage(ArrayList responses, bool gameSuccess, bool gameOver);
    void AddPlayerMessage(ArrayList choices);
    void RemoveLastInput();
    void ClearInput();
    void SetSendButtonState(bool state);
    void SetBackButtonState(bool state);
    void SetResponseButtonState(string id, bool state);
}
