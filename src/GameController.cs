/*
 * Drives a quiz round and the character unlock flow, working between the data, menu, question and
 * audio components. Start loads the saved state and replays the unlock animations. StartGame runs
 * an open-ended quiz scored by correct answers, while StartUnlock asks questions tied to one
 * locked character. OptionSelected is the hub: a right answer may unlock a character or schedule
 * the next question, and a wrong one ends the round through coroutines that wait for animations.
 * Unlocks and highscores go into the shared GameState and are saved to disk.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	private const int QUESTION_MAX_COUNT = 28;
	public DataController dataController;
	public AudioController audioController;
	public GameObject characterContainer;
	public QuestionController questionController;
	public GameObject unlockParticleSystem;
	public MenuManager menuManager;
	public Menu infoMenu;

	private bool isGameRunning;
	private DataController.GameState gameState;

	private int numQuestion;
	private int numCharacterMax;
	private int currentPoints;
	private int currentLevel;
	private int currentQuestionIndex;
	private int currentCharacterId = -1;
	private bool isUnlockModus;

	private ArrayList[] gameQuestions = new ArrayList[4];
	private ArrayList remainingQuestions = new ArrayList();

	public void Start()
	{
		gameState = dataController.loadGameState ();

		// A character's child index under characterContainer equals its id.
		foreach (int characterId in gameState.unlockedCharacter) {
			UnlockCharacterImmediate (characterId);
		}

		numCharacterMax = dataController.GetNumCharacter ();
		menuManager.StartGame (gameState.startMenuShown);	
	}

	private static int CHARACTER_UNLOCK_THRESHOLD = 2;
	private static bool DEBUG_UNLOCK = false;
	private DataController.MELDAVELQuestion currentQuestion;

	public void CharacterSpriteClicked(int characterId, GameObject sprite)
	{
		// An unlocked character opens its info page; a locked one starts an unlock round.
		if(gameState.unlockedCharacter.Contains(characterId))
		{
			menuManager.ShowMenu(infoMenu);
			infoMenu.GetComponent<InfoMenu>().ShowCharacterInfo(dataController.GetCharacterInfo(characterId));
		}else{
			StartUnlock(characterId);
		}
	}

	public void ShowHighScore(){
		menuManager.ShowHighScoreMenu (gameState.highscore, -1);
	}

	public void StartGame()
	{
		questionController.UpdateScore (0);
		isUnlockModus = false;
		currentCharacterId = -1;
		isGameRunning = true;
		if(menuManager.isMenuOpen)
		{
			menuManager.toggleMenu(false);
		}

		ResetGame ();
		// ResetGame zeroes numQuestion, so the first quiz question is numbered 1 here, while an
		// unlock round starts at 0.
		numQuestion++;
		currentQuestion = getNewQuestion();
		menuManager.ShowGameMenu ();
		questionController.ShowQuestion (currentQuestion, numQuestion, gameState.unlockedCharacter.Count, numCharacterMax, isUnlockModus);
	}

	public void StartUnlock(int characterId)
	{
		isUnlockModus = true;
		currentCharacterId = characterId;
		isGameRunning = true;

		if(menuManager.isMenuOpen)
		{
			menuManager.toggleMenu(false);
		}

		ResetGame ();

		currentQuestion = dataController.GetCharacterQuestion(characterId);
		questionController.ClearScoreText();
		menuManager.ShowGameMenu();
		questionController.ShowQuestion (currentQuestion, numQuestion, gameState.unlockedCharacter.Count, numCharacterMax, isUnlockModus);
	}

	DataController.MELDAVELQuestion getQuestion(int index)
	{
		// This is a one-based index into four levels of seven questions each. E.g. index 9 gives
		// level 1, slot 1.
		currentLevel = (index - 1) / 7;
		currentQuestionIndex = (index - 1) % 7;
		return gameQuestions[currentLevel][currentQuestionIndex] as DataController.MELDAVELQuestion;
	}

	public DataController.MELDAVELQuestion getNewQuestion()
	{
		if(isUnlockModus)
		{
			currentQuestion = dataController.GetCharacterQuestion(currentCharacterId);
			return currentQuestion;
		}

		currentQuestion = dataController.GetNewQuestion();
		return currentQuestion;
	}

	public void OptionSelected(bool isRightAnswer, int unlocks, int questionId, int countdown)
	{
		
		if(isRightAnswer)
		{

			audioController.Success();
			// The unlock coroutine shows the next question itself, so only one of the two
			// coroutines is started.
			if(CheckCharacterUnlock(unlocks,questionId))
			{
				Debug.Log("unlocks : " + unlocks + ", qid : " + questionId);
				StartCoroutine(UnlockCharacter(1, unlocks));
			}else{
				StartCoroutine(ShowNextQuestion(true, 1f));
			}

			// Correct answers are counted in unlock mode too, but only the normal quiz shows and
			// records them.
			currentPoints++;

		}else
		{
			audioController.Fail();
			if(isUnlockModus)
			{
				// EndUnlock adds a 1.75 s animation wait before its 2.5 s delay, while EndQuiz
				// waits only the 2.5 s.
				StartCoroutine(EndUnlock(true, 2.5f));
			}else{

				StartCoroutine(EndQuiz(true, 2.5f));
			}

		}

		if(!isUnlockModus)
		{
			Debug.Log("Update Score ");
			questionController.UpdateScore(currentPoints);
		}else{
			questionController.ClearScoreText();
		}


	}

	public IEnumerator UnlockCharacter(float wait, int unlocks)
	{

		// Lets the answer feedback play before the game menu is hidden.
		yield return new WaitForSeconds(1.75f);
		menuManager.HideGameMenu();

		gameState.AddUnlockedCharacter(unlocks);
		dataController.saveGameState(gameState);
		questionController.UpdateCharCount(true, gameState.unlockedCharacter.Count, numCharacterMax);

		Debug.Log("character unlocked : " + unlocks);

		// Uses the character id as the child index, as Start does.
		Transform charactertransform = characterContainer.transform.GetChild(unlocks);
		charactertransform.GetComponent<Animator>().SetBool("IsUnlocked", true);
		ShowUnlockParticle(charactertransform);
		audioController.Unlock();

		menuManager.gameMenu.gameObject.SetActive(true);


		yield return new WaitForSeconds(1.75f);
		menuManager.ShowGameMenu();
		// No extra wait is passed here, because this coroutine has already paused for the
		// animation.
		StartCoroutine(ShowNextQuestion(true, 0));
	}
	
	public void UnlockCharacterImmediate(int unlocks)
	{
		characterContainer.transform.GetChild(unlocks).GetComponent<Animator>().SetBool("IsUnlocked", true);
	}

	private void ShowUnlockParticle(Transform charactertransform)
	{
		GameObject.Instantiate(unlockParticleSystem, charactertransform.position, charactertransform.rotation);
	}

	public IEnumerator ShowNextQuestion(bool waitForAnim, float wait)
	{	
		Debug.Log ("ShowNext");
		if(waitForAnim)
		{
			yield return new WaitForSeconds(1.75f);
		}

		yield return new WaitForSeconds(wait);
		numQuestion++;
		Debug.Log (currentCharacterId);
		// In unlock mode, another question for the same character is drawn; if no character is
		// set, nothing is shown.
		if (isUnlockModus) {

			if(currentCharacterId != -1)
			{
				currentQuestion = dataController.GetCharacterQuestion(currentCharacterId);
				questionController.ShowQuestion(currentQuestion, numQuestion, gameState.unlockedCharacter.Count, numCharacterMax, isUnlockModus);
			}
			
		}
		else {
			
			currentQuestion = getNewQuestion();
			questionController.ShowQuestion (currentQuestion, numQuestion, gameState.unlockedCharacter.Count, numCharacterMax, isUnlockModus);
		}
		
	}

	public IEnumerator EndQuiz(bool waitForAnim, float wait)
	{
		yield return new WaitForSeconds(wait);

		FinishGame ();
	}

	public IEnumerator EndUnlock(bool waitForAnim, float wait)
	{
		if(waitForAnim)
		{
			yield return new WaitForSeconds(1.75f);
		}

		// Closes the menu first; after the delay it marks the round over and opens the quick menu.
		menuManager.toggleMenu (false);

		yield return new WaitForSeconds(wait);

		if(isGameRunning)
		{
			isGameRunning = false;
		}

		menuManager.ShowQuickMenu(menuManager.quickMenu);
	}

	public void FinishGame()
	{
		if(isGameRunning)
		{
			isGameRunning = false;
		}


		if(!isUnlockModus)
		{
			// Each finished quiz is stored under the current time together with its count of
			// correct answers.
			gameState.AddHighscore(DateTime.Now, currentPoints);

			menuManager.ShowHighScoreMenu(gameState.highscore, currentPoints);
		}
		else {
			StartCoroutine(EndUnlock(false, .5f));
		}

		// The state is saved in both modes, after any highscore has been added.
		dataController.saveGameState(gameState);
	}

	public void ResetGame ()
	{
		numQuestion = 0;
		currentPoints = 0;
		currentLevel = 0;
		questionController.ResetJoker ();
	}

	public void NextCharacterInfo(int currentInfoId)
	{
		int index = gameState.unlockedCharacter.IndexOf (currentInfoId);
		// Cycles through the unlocked ids in unlock order. With [3, 0, 5] and current 5, the next
		// one wraps around to 3.
		int next = (int) gameState.unlockedCharacter[(index + 1) % gameState.unlockedCharacter.Count];
		infoMenu.GetComponent<InfoMenu>().ShowCharacterInfo(dataController.GetCharacterInfo(next));
	}

	public void PreviousCharacterInfo(int currentInfoId)
	{
		int index = gameState.unlockedCharacter.IndexOf (currentInfoId);
		// Adding Count keeps the modulo operand non-negative. Current 3 at index 0 gives (3 + 0 -
		// 1) % 3 = 2, which is id 5.
		int previous = (int) gameState.unlockedCharacter[(gameState.unlockedCharacter.Count + index - 1) % gameState.unlockedCharacter.Count];
		infoMenu.GetComponent<InfoMenu>().ShowCharacterInfo(dataController.GetCharacterInfo(previous));
	}

	public bool CheckCharacterUnlock(int characterId, int questionId)
	{
		// Counts the distinct questions answered correctly for each locked character. E.g. with a
		// threshold of 2, q10 returns false, q10 again returns false, and q12 returns true.
		if(!gameState.unlockedCharacter.Contains (characterId))
		{
			if(!gameState.answeredQuestions.ContainsKey(characterId))
			{
				var nQuestions = new List<int>();
				nQuestions.Add (questionId);
				gameState.answeredQuestions.Add(characterId, nQuestions);
				remainingQuestions.Remove (currentQuestion);
				// A first answer can never reach the threshold of two, so this returns the debug
				// flag, which is false.
				return DEBUG_UNLOCK;
			}else{
				if(!gameState.answeredQuestions[characterId].Contains(questionId))
				{
					gameState.answeredQuestions[characterId].Add(questionId);
					remainingQuestions.Remove (currentQuestion);
					if(gameState.answeredQuestions[characterId].Count >= CHARACTER_UNLOCK_THRESHOLD)
					{
						return true;
					}else{
						return false;
					}

				}else{
					return false;
				}
			}
		}else{
			return false;
		}
	}

	public void ResetGameState()
	{
		// Resets the state and saves it at once, so the next load starts from the default JSON.
		gameState.Reset();
		dataController.saveGameState (gameState);
	}
}
