/*
 * Opens the shop web page in the system browser.
 */
using UnityEngine;

public class BuyProduct : MonoBehaviour {

	public void OpenShop()
	{
		Application.OpenURL ("http://www.shop.example/Wimmelbild.html");
	}
}
