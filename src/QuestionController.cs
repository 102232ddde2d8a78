/*
 * Runs one quiz question on four answer buttons (indices 0 to 3) plus three joker buttons (5, 6
 * and 7). ShowQuestion resets the buttons, shuffles and shows the question and starts the
 * countdown. The first OptionSelected stops the timer, locks further input and reports the result
 * to gameController, and on a right answer also to dataController. Every joker is ignored once the
 * lock is set, and ResetJoker re-enables all three joker buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestionController : MonoBehaviour {
	public Text QuestionText;

    public Button[] buttons;
    public Text NumQuestions;
    public Text NumCharacter;
    public Text ScoreText;
    public CountDown countDown;
    private DataController.MELDAVELQuestion currentQuestion;

    bool isUnlockModus;

    public GameController gameController;
    public DataController dataController;

    bool lockOptions = false; //if timeup or right selected, lock further input

    public void ShowQuestion(DataController.MELDAVELQuestion question, int numQuestion, int numCharacter, 
                                                                    int numCharacterMax, 
                                                                    bool isUnlockModus)
	{
        this.isUnlockModus = isUnlockModus;

        this.lockOptions = false;
        for (int i = 0; i < 4; i++)
        {
            buttons[i].GetComponentInChildren<PubJoker>().Reset(0);
            buttons[i].GetComponent<Image>().color = Color.white;
        }

        this.currentQuestion = question;

        // Answer texts are read after Shuffle, so the buttons show the order it leaves.
        question.Shuffle();

        NumQuestions.text = numQuestion + " / 27";
        UpdateCharCount(false,numCharacter, numCharacterMax);

        QuestionText.text = question.question[0];


        for (int i = 0; i < 4; i++)
        {
            buttons[i].interactable = true;
            buttons[i].GetComponentInChildren<Text>().text = question.answers[i];
        }
        countDown.Reset();
        countDown.StartTimer();
    }

    /// <summary>
    /// The "##,#" format turns 0 into an empty string, hence the guard; 12345 becomes "12,345" with
    /// the current culture's group separator, and negative points show as 0.
    /// </summary>
    public void UpdateScore(int currentPoints) {
        string s = "Punkte : 0";
        if (currentPoints > 0)
        {
            s = "Punkte : " + currentPoints.ToString("##,#");
        }
        ScoreText.text = s;
    }

    public void ClearScoreText()
    {
        ScoreText.text = string.Empty;
    }

    public void OptionSelected(int optionId)
	{

        if (lockOptions)
            return;

        int StoppedTime = countDown.StopTimer();

        // Setting the lock here makes any further tap or joker return early until the next
        // ShowQuestion.
        lockOptions = true;
        if (optionId == currentQuestion.answerIndex)
        {
            dataController.QuestionAnswered(currentQuestion);

            buttons[optionId].GetComponent<Animation>().Play("AnswerRight");
            gameController.OptionSelected(true, currentQuestion.unlockIndex, currentQuestion.id, StoppedTime);
            countDown.ShowDiff(true);
        }
		else
		{

            buttons[optionId].GetComponent<Animation>().Play("AnswerWrong");
            buttons[currentQuestion.answerIndex].GetComponent<Animation>().Play("AnswerRight");
            // A wrong answer passes 0 as the unlock index and also plays the right-answer
            // animation on the correct button.
            gameController.OptionSelected(false, 0, currentQuestion.id, StoppedTime);
            countDown.ShowDiff(false);
        }
    }


    public void JokerFiftyFifty()
    {
        if (lockOptions)
            return;

        // Picks random buttons among 0 to 2, since the int Range upper bound is exclusive. It
        // skips the correct answer and the button just disabled, and stops once two are disabled.
        buttons[7].interactable = false;
        int exclude = currentQuestion.answerIndex;
        //index from 0 to 2 to exclude 
        int c = 0;
        while (c < 2)
        {
            int rand = UnityEngine.Random.Range(0, 3);
            if (rand == currentQuestion.answerIndex || exclude == rand)
            {
                continue;
            }
            Debug.Log(rand);
            buttons[rand].interactable = false;
            exclude = rand;
            c += 1;
        }
    }

    public void JokerSwitchQuestion()
    {
        if (lockOptions)
            return;
        buttons[6].interactable = false;
        // Takes a fresh question from gameController and redraws it without restarting the
        // countdown, and all four answers become clickable again.
        currentQuestion = gameController.getNewQuestion();
        currentQuestion.Shuffle();

        cleaerPublicJokerResults();

        QuestionText.text = currentQuestion.question[0];

        for (int i = 0; i < 4; i++)
        {
            buttons[i].interactable = true;
            buttons[i].GetComponentInChildren<Text>().text = currentQuestion.answers[i];
        }
    }

    public void JokerPublic()
    {
        if (lockOptions)
            return;

        buttons[5].interactable = false;
        var results = new int[4];
        int accu = 0;
        int add = 0;
        // With a 70 percent chance, the correct answer's share starts at 40.
        bool helpfull = (UnityEngine.Random.Range(0f, 1f) >= 0.3f);
        if (helpfull)
        {
            Debug.Log("helpful");
            add = 40;
        }
        for (int i = 0; i < results.Length; i++)
        {
            // Each share is drawn below what is left of 100, and the last one absorbs the rest, so
            // the four sum to 100. Example: 70, then 12 below 30, 5 below 18 and 4 below 13, so 3
            // gets 4 + 9 = 13. The correct button receives results[0], and the others get results
            // 1 to 3 in button order.
            results[i] = (int)UnityEngine.Random.Range((0f + add), 100f - accu);
            accu += results[i];
            Debug.Log("random " + i + ": " + results[i] + ", accu " + accu);
            add = 0;
        }
        results[3] += 100 - accu;

        int ctr = 1;
        for (int i = 0; i < results.Length; i++)
        {
            if (i == currentQuestion.answerIndex)
            {
                buttons[i].GetComponentInChildren<PubJoker>().StartAnimation(results[0]);
            }
            else
                buttons[i].GetComponentInChildren<PubJoker>().StartAnimation(results[ctr++]);

        }
    }

    public void cleaerPublicJokerResults()
    {
        for (int i = 0; i < 4; i++)
        {
            buttons[i].GetComponentInChildren<PubJoker>().Reset(0);
            buttons[i].GetComponent<Image>().color = Color.white;
        }
    }

    public void ResetJoker()
	{
        buttons[5].interactable = true;
        buttons[6].interactable = true;
        buttons[7].interactable = true;
    }

    public void UpdateCharCount(bool anim, int numCharacter, int numCharacterMax)
	{
        NumCharacter.text = numCharacter + " / " + numCharacterMax;

        if (anim)
		{
            GameObject s = GameObject.FindGameObjectWithTag("HealthBar");
        }
    }

}
