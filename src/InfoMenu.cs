/*
 * Fills an info panel from one character record and lets the user step to neighbouring records or
 * open that record's links. ShowCharacterInfo must run before the navigation and link buttons are
 * used, since they read the id and record it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoMenu : MonoBehaviour {
	public Text InfoTitle;
	public Text InfoText;
    public Image InfoImage;

    public int currentInfoId;

    public GameController gameController;
    public Button[] socialButtons;
    public ScrollRect scrollRect;
    DataController.MELDAVELCharacterInfo currentInfo;


    public void ShowCharacterInfo(DataController.MELDAVELCharacterInfo charInfo)
	{
        currentInfoId = charInfo.id;
        currentInfo = charInfo;
		InfoText.text = charInfo.infoText;
        // Scrollbar value 1 is the top end for a default bottom-to-top scrollbar. A textureLink
        // with no matching sprite under Resources leaves the image with a null sprite.
        scrollRect.verticalScrollbar.value = 1;


        Debug.Log("port " + charInfo.textureLink);
        Sprite s = Resources.Load<Sprite>(charInfo.textureLink);
        InfoImage.sprite = s;
		InfoTitle.text = charInfo.infoTitle;

        
        // Slot 0 is the homepage, 1 Facebook and 2 Twitter, and each shows only when its link is
        // non-null.
        socialButtons[0].gameObject.SetActive(charInfo.homepage != null);
        socialButtons[1].gameObject.SetActive(charInfo.facebook != null);
        socialButtons[2].gameObject.SetActive(charInfo.twitter != null);
    }

    // Use this for initialization
    public void Start () {
		
	}
	
    public void NextInfo()
    {
        gameController.NextCharacterInfo(currentInfoId);
    }

    public void PreviousInfo()
    {
        gameController.PreviousCharacterInfo(currentInfoId);
    }

    public void OpenFacebook()
    {
        Application.OpenURL(currentInfo.facebook);
    }
    public void OpenTwitter()
    {
        Application.OpenURL(currentInfo.twitter);
    }
    public void OpenHomepage()
    {
        Application.OpenURL(currentInfo.homepage);
    }

}
