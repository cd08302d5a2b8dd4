/*
 * Builds the chat view for a message game. The player's picks are shown as choice icons, and sent
 * messages go into RHS bubbles. Bot replies appear in LHS bubbles after a random delay, tinted
 * with the current interest colour and holding sorted response icons. Each message plays a sound
 * through AudioManager and scrolls the view to the newest entry. A reply that signals success or
 * game over opens the UIManager modal 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Following this tutorial:
/// https://www.youtube.com/watch?v=fsnLdnY8ogU
/// </summary>
public class ChatManager : MonoBehaviour, IRenderMessageTarget
{
    private ScrollRect scroll;
    private Button backButton;
    private Button sendButton;
    public List<GameObject> choice_icons;
    public List<GameObject> response_icons;
    public GameObject RHS;
    public GameObject LHS;
    public UIManager uiManager;



    public float minWaitTime = 1.0f;
    public float maxWaitTime = 2.0f;

    //======================
    //Panels
    //======================
    public Transform contentPanel;
    public Transform inputPanel;

    void Awake(){
        scroll = GetComponent<ScrollRect>();
    }

    void Start(){
        sendButton = GameObject.FindGameObjectWithTag("sendButton").GetComponent<Button>();
        backButton = GameObject.FindGameObjectWithTag("backButton").GetComponent<Button>();
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
    }

    /// <summary>
    /// Choice numbers start at 1, so choice 1 picks choice_icons[0]; a 0 or a number past the list
    /// count throws.
    /// </summary>
    public void AddInput(int choice) {
        GameObject choice_icon = GetChoiceIcon(choice);

        choice_icon.transform.SetParent(inputPanel, false);
    }

    /// <summary>
    /// Takes off the most recently added icon; an empty panel is left as is.
    /// </summary>
    public void RemoveLastInput(){
        int children = inputPanel.childCount;

        if(children > 0){
            Transform last = inputPanel.GetChild(children - 1);
            Destroy(last.gameObject);
        }
    }

    public void ClearInput() {
        foreach(Transform child in inputPanel)
            Destroy(child.gameObject);
    }

    public void AddInterestMessage(ArrayList responses, bool success, bool gameOver)
    {
        StartCoroutine(renderInterestMessage(responses, success, gameOver));
    }

    public IEnumerator HandleGameOver(){
        yield return new WaitForSeconds(1.5f);
        uiManager.ShowModal(false);
    }

     private IEnumerator HandleGameSuccess(){
        yield return new WaitForSeconds(1.5f);
        uiManager.ShowModal(true);
    }

    /// <summary>
    /// Child 0 of the LHS prefab must carry the Image for the interest meter and child 1 is the
    /// response panel. Sorting then reversing puts the highest response number first, and it
    /// reorders the caller's list in place.
    /// </summary>
    private IEnumerator renderInterestMessage(ArrayList responses, bool success, bool gameOver){
        yield return new WaitForSeconds(GetRandomWaitTime());
        Transform bot = Instantiate(LHS).transform;
        Transform response_panel = bot.GetChild(1);

        Transform interestMeterPanel = bot.GetChild(0);
        var image = interestMeterPanel.GetComponent<Image>();
        image.color = InterestManager.interest.InterestColor;
       
        responses.Sort();
        responses.Reverse();

        foreach(int choice in responses) {
            GameObject response_icon = GetResponseIcon(choice);
            response_icon.transform.SetParent(response_panel, false);
        }
        bot.SetParent(contentPanel, false);

        AudioManager.PlaySFX("MESSAGE_RECEIVE");

        // Success wins over gameOver, since the game-over branch also needs !success.
        if(success) { // move on to next scenario (will result in youve won ui)
            StartCoroutine(HandleGameSuccess());
        }

        if(!success && gameOver){ // backtrack loop
            

            StartCoroutine(HandleGameOver());
        }

        StartCoroutine(ScrollToContentBase());
    }

    public void AddPlayerMessage(ArrayList choices) {
        Transform user = Instantiate(RHS).transform;
        Transform choice_panel = user.GetChild(0); // grab first child for adding choices
        foreach (int choice in choices)
        {
            GameObject choice_icon = GetChoiceIcon(choice);

            choice_icon.transform.SetParent(choice_panel, false);
        }
        user.SetParent(contentPanel, false);

        AudioManager.PlaySFX("MESSAGE_SEND");
        StartCoroutine(ScrollToContentBase());

    }


    /// <summary>
    /// The id is a GameObject name, so a missing object throws on GetComponent.
    /// </summary>
    public void SetResponseButtonState(string id, bool state) {

        Button button = GameObject.Find(id).GetComponent<Button>();
        button.interactable = state;
    }

    public void SetSendButtonState(bool state) {
        sendButton.interactable = state;
    }

    public void SetBackButtonState(bool state) {
        backButton.interactable = state;
    }

    /// <summary>
    /// Rounds the random delay down to a multiple of 0.5 s. Example: 1.7 / 0.5 = 3.4, floored to 3,
    /// times 0.5 gives 1.5.
    /// </summary>
    private float GetRandomWaitTime()
    {
        float bucketSize = .5f;
        float rand = UnityEngine.Random.Range(minWaitTime, maxWaitTime);
        rand = Mathf.Floor(rand/bucketSize);
        rand *= bucketSize;
        return rand;
    }
    
    private GameObject GetChoiceIcon(int index)
    {
        return Instantiate(choice_icons[index - 1]);
    }

    private GameObject GetResponseIcon(int index)
    {
        return Instantiate(response_icons[index - 1]);
    }

    /// <summary>
    /// Waiting for the end of the frame lets the layout take in the new bubble first; a normalized
    /// position of 0 is the bottom.
    /// </summary>
    IEnumerator ScrollToContentBase(){
        yield return new WaitForEndOfFrame();
        scroll.verticalNormalizedPosition = 0f;
    }
}
