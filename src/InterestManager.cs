using UnityEngine;
using UnityEngine.UI;

public class InterestManager : MonoBehaviour
{
    // Static reference to access interest in other classes
    public static Interests.Interest interest;

    // GameObjects references for the image and bio
    public GameObject interestImageComponent;
    public GameObject interestBioComponent;

    private void Start()
    {
        // Get the image and text component to display the generated interest
        Image image = interestImageComponent.GetComponent<Image>();
        Text bio = interestBioComponent.GetComponent<Text>();

        // Generate an interest
        interest = new Interests.InterestFactory().getRandomInterest();
        
        // The path is relative to a Resources folder with no extension. If nothing is found there,
        // the sprite is null.
        image.sprite = Resources.Load<Sprite>(interest.ImagePath);
        bio.text = interest.Bio;
    }
}
