using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as example/ does, in a fresh save folder.
/// </summary>
public abstract class Play : IDisposable {
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "quiz-test-" + Guid.NewGuid());

	protected string SaveFile { get { return Path.Combine(folder, "Data", "MELDAVELGamestate.json"); } }

	/// <summary>
	/// Starts at the start scene; files given as name, text are put into the save folder's Data first.
	/// </summary>
	protected void Begin(params string[] files)
	{
		UnityEngine.Application.persistentDataPath = folder;
		Directory.CreateDirectory(Path.Combine(folder, "Data"));
		for (int i = 0; i < files.Length; i += 2) File.WriteAllText(Path.Combine(folder, "Data", files[i] + ".json"), files[i + 1]);
		Program.Start();
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	protected static string Saved(string unlocked, string highscore = "")
	{
		return "{unlocked: [" + unlocked + "], highscore: [" + highscore + "], sound: true, startmenu: true}";
	}

	protected JSONNode SaveState()
	{
		return JSON.Parse(File.ReadAllText(SaveFile));
	}

	protected static string Do(string command)
	{
		return Program.Do(command);
	}

	/// <summary>
	/// What the command prints before the screen, such as an opened address.
	/// </summary>
	protected static string Printed(string command)
	{
		TextWriter screen = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try {
			Program.Do(command);
		} finally {
			Console.SetOut(screen);
		}
		return printed.ToString();
	}

	/// <summary>
	/// The button that holds the right answer to the shown question.
	/// </summary>
	protected static int Right()
	{
		DataController data = Program.questions.dataController;
		return Enumerable.Range(0, data.questionSize).Select(data.GetQuestion).First(q => q.question[0] == Program.questions.QuestionText.text).answerIndex;
	}
}
