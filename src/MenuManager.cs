/*
 * Keeps at most one tracked menu open at a time: every Show or Hide call closes currentMenu first,
 * then opens or closes the given one and records it. Alongside, isMenuOpen and the camera's
 * isStatic flag mark whether a blocking menu is up, and the quick menu opens without setting
 * either. Toasts and the high score text are drawn on separate panels through their own Animator
 * and Text.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {


    private Menu currentMenu;
    public Menu toastmenu;

    public Menu quickMenu;
    public Menu mainMenu;
    public Menu impressumMenu;
    public Menu helpMenu;
    public Menu gameMenu;
    public Menu highScoreMenu;

    public Text highScoreText;

    public CameraScroll camScroll;

    public bool isMenuOpen;

    public void StartGame(bool showMain)
    {
        if (showMain)
        {
            ShowMenu(mainMenu);
        }
        else
        {
            ShowQuickMenu(quickMenu);
        }
    }

    public void ShowMenu(Menu menu)
    {
        if (currentMenu != null)
            currentMenu.IsOpen = false;


        currentMenu = menu;
        currentMenu.IsOpen = true;
        isMenuOpen = true;
        camScroll.isStatic = true;

    }

    /// <summary>
    /// The passed menu becomes currentMenu even though it ends up closed, so a later
    /// toggleMenu(true) reopens it.
    /// </summary>
    public void HideMenu(Menu menu)
    {
        if (currentMenu != null)
            currentMenu.IsOpen = false;


        currentMenu = menu;
        currentMenu.IsOpen = false;
        isMenuOpen = false;
        camScroll.isStatic = false;
    }

    public void ShowMenu(Menu menu, float wait)
    {
        StartCoroutine (ShowMenuDelayed (menu, wait));
    }


    public IEnumerator ShowMenuDelayed(Menu menu, float wait)
    {
        yield return new WaitForSeconds(wait);
        ShowMenu (menu);
    }

    /// <summary>
    /// Does nothing before any menu has been shown.
    /// </summary>
    public void toggleMenu (bool isShown)
    {
        if (currentMenu != null)
        {
            currentMenu.IsOpen = isShown;
            isMenuOpen = isShown;
            camScroll.isStatic = isShown;
        }
    }


    /// <summary>
    /// Unlike ShowMenu, this leaves isMenuOpen false and the camera free to scroll while this menu
    /// is open.
    /// </summary>
    public void ShowQuickMenu(Menu menu)
    {
        if (currentMenu != null)
            currentMenu.IsOpen = false;


        currentMenu = menu;
        currentMenu.IsOpen = true;
        isMenuOpen = false;
        camScroll.isStatic = false;

        Debug.Log("ShowQuick");
    }

    public void ShowToast(string message)
    {
        ShowToast(message, 2.5f);
    }

    /// <summary>
    /// The text goes to the first Text found under the toast panel, and the coroutine clears
    /// IsShown after timeInSeconds.
    /// </summary>
    public void ShowToast(string message, float timeInSeconds)
    {
        toastmenu.GetComponentInChildren<Text>().text = message;
        toastmenu.GetComponent<Animator>().SetBool("IsShown", true);
        StartCoroutine(HideToast(timeInSeconds));
    }

    IEnumerator HideToast(float wait)
    {
        yield return new WaitForSeconds(wait);
        toastmenu.GetComponent<Animator>().SetBool("IsShown", false);
    }

    public void ShowImpressum()
    {
        ShowMenu(impressumMenu);
    }

    public void ShowHelp()
    {
        ShowMenu(helpMenu);
    }

    public void ShowHighScoreMenu(Dictionary<DateTime, int> highscore, int currentPoints)
    {

        ShowMenu(highScoreMenu);

        string hs = string.Empty;
        // The header with the reached score appears only when currentPoints is above zero.
        if (currentPoints > 0)
        {
            hs = "Erreichte Punktzahl : <b>" + currentPoints.ToString() + "</b>\n\nBisheriger Rekord:\n\n";

        }
        int i = 0;
        // Records are sorted by points, highest first, and the loop stops after one entry, so only
        // the best record is printed, with "Punkt" for exactly 1. Example: currentPoints 10 and
        // records 7 and 3 give the header, then "7 Punkte". An empty dictionary leaves just the
        // header, or empty text.
        var myList = highscore.OrderByDescending(pair => pair.Value);
        foreach (KeyValuePair<DateTime, int> pair in myList)
        {
            if (i > 0)
                break;

            string s = pair.Value + string.Empty;
            if (pair.Value == 1)
            {
                hs += s + " Punkt\n";
            }
            else
            {
                hs += s + " Punkte\n";
            }
            i++;
        }

        highScoreText.text = hs;
    }

    public void ShowGameMenu()
    {
        ShowMenu(gameMenu);

    }

    public void HideGameMenu()
    {
        HideMenu(gameMenu);
    }

    /// <summary>
    /// Fills ten records with random scores from 0 to 9 and shows them with 10 points.
    /// </summary>
    public void TestHighScore()
    {
        Dictionary<DateTime, int> test = new Dictionary<DateTime, int>();
        for (int i = 0; i < 10; i++)
        {
            test.Add(DateTime.Now.AddMilliseconds(i), UnityEngine.Random.Range(0, 10));
        }
        ShowHighScoreMenu(test, 10);
    }

}
