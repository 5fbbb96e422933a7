/*
 * Runs one stage of an arithmetic chase. CloseInstructions schedules StartGame, which copies
 * Config's settings, starts the score at 200 per question, generates unique questions, and spawns
 * Pacman, one ghost per answer plus one decoy, and one inquiry pickup per question. ShowQuestion
 * makes a pickup's question current. CheckAnswer then judges the ghost passed to it: a right
 * answer adds 100 and parks Pacman in tPac until SetPacman, and a wrong one removes 250 and either
 * respawns Pacman or ends the game. The stage is won after questionsPerStage correct answers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
	public static GameController instance;
	public GameObject pacmanPrefab;
	public GameObject ghostPrefab;
	public GameObject inquiryPrefab;
	public Transform slotPacman;
	public Transform slotsGhosts;
	public Text textQuestion;
	public Score score;
	public Popup popup;
	public WayPoint[] wayPoints;
	public AudioClip clipWrong;
	public AudioClip clipCorrect;
	public AudioClip clipInquiry;
	public AudioClip clipPopupWin;
	public AudioClip clipPopupLost;

	private GameObject currentPacMan;
	private List<GhostMove> currentGhosts = new List<GhostMove>();
	/// <summary>
	/// Indexed by question number, so the pickup at index i belongs to questions[i].
	/// </summary>
	private List<GameObject> currentInquiry = new List<GameObject>();
	private List<Question> questions = new List<Question>();

	/// <summary>
	/// -1 means no question is active; TheCorrectGhost then matches nothing.
	/// </summary>
	private int currentQuestion = -1;
	private int amountCorrect = 0;
	private int questionsPerStage = 3;
	private int difficulty = 1;
	private string currentOperation = string.Empty;
	private int startScore = 0;
	private int stageAmount = 0;
	/// <summary>
	/// Holds Pacman between a correct answer and SetPacman, while currentPacMan is null.
	/// </summary>
	GameObject tPac;

	[System.Serializable]
	public class Question {
		public string query;
		public string answer;	
	}

	public GameObject CurrentPacMan {
        get { return currentPacMan; }
        set { currentPacMan = value; }
    }

	private void Awake () {
		instance = this;	
	}

	void Start () {
		Config.instance.EnableOrDisableBtns();
	}

	private void StartGame() {
		questionsPerStage = Config.instance.QuestionsPerStage;
		difficulty = Config.instance.Difficulty;
		currentOperation = Config.instance.CurrentOperation;
		// Example: 3 questions start the score at 600.
		startScore = questionsPerStage * 200;

		CreateQuestions();
	}

	private void CreateQuestions() {
		
		score.SetScore(startScore);

		GenerateQuestion();
		SpawnPacman();
		SpawnGhost();
		SpawnInquiry();

		
	}

	private void SpawnGhost() {
		currentGhosts.Clear();

		List<string> ghostText = new List<string>();
		// Ghost labels start with every real answer, in question order.
		for(int i = 0; i < questions.Count; i++) {
			ghostText.Add(questions[i].answer);
		}

		// The smallest and largest real answers bound the decoy range; division answers are parsed
		// as floats and all others as ints.
		int max = int.MinValue, min = int.MaxValue;
		float maxf = float.MinValue, minf = float.MaxValue;

		if(currentOperation == "÷") {
			for(int i = 0; i < ghostText.Count; i++) {
				if(maxf < float.Parse(ghostText[i])) {
					maxf = float.Parse(ghostText[i]);
				}
				if(minf > float.Parse(ghostText[i])) {
					minf = float.Parse(ghostText[i]);
				}
			}
		}
		else {
			for(int i = 0; i < ghostText.Count; i++) {
				if(max < int.Parse(ghostText[i])) {
					max = int.Parse(ghostText[i]);
				}
				if(min > int.Parse(ghostText[i])) {
					min = int.Parse(ghostText[i]);
				}
			}
		}

		// Adds random values that are not already present until there is one more label than there
		// are questions, which gives exactly one decoy. Example: answers 12, 15 and 20 draw ints
		// from 12 to 21, because the int max is exclusive, until a fourth distinct value appears.
		while (ghostText.Count < questionsPerStage+1) {
			string ghostTxt = string.Empty;

			if(currentOperation == "÷") {
				ghostTxt = Random.Range(minf,maxf + 0.3f).ToString();
			}
			else {
				ghostTxt = Random.Range(min, max+2).ToString();
			}

			if(!ghostText.Contains(ghostTxt)) {
				ghostText.Add(ghostTxt);
			}
		}

		for(int i = 0; i < (questionsPerStage + 1); i++) {
			GhostMove ghost = Instantiate(ghostPrefab, slotsGhosts, false).GetComponent<GhostMove>();
			// Ghost i starts moving 0.5*i seconds later, with an intelligence from 2 to 10 and a
			// speed from 1.2 to 1.8.
			ghost.SetGhostConfigs(0.5f * i, Random.Range(2, 11), Random.Range(1.2f, 1.8f), ghostText[i]);
			currentGhosts.Add(ghost);
		}
	}

	private void SpawnInquiry() {
		currentInquiry.Clear();
		int indexInquiry = -1;
		for (int i = 0; i < questionsPerStage; i++) {

			// Indices 0 to 63 are drawn until one lands on a waypoint with no children. A placed
			// pickup becomes a child of its waypoint, so no two pickups share one. The loop needs
			// at least 64 waypoints and enough empty ones among them to finish.
			do {
				indexInquiry = Random.Range(0, 64);
				if(wayPoints[indexInquiry].transform.childCount != 0) {
					indexInquiry = -1;
				}
			} while (indexInquiry == -1);
			GameObject temp = Instantiate(inquiryPrefab, wayPoints[indexInquiry].transform, false);
			// The name is the question index, which matches the pickup's position in
			// currentInquiry.
			temp.name = i.ToString();
			currentInquiry.Add(temp);
		}
	}

	private void SpawnPacman() {
		currentPacMan = Instantiate(pacmanPrefab, slotPacman, false);
		// The prefab's own startWayPointIndex chooses the spawn waypoint.
		currentPacMan.transform.position = wayPoints[currentPacMan.GetComponent<PacmanMove>().startWayPointIndex].transform.position;
	}

	private void GenerateQuestion () {
		
		// Candidates whose answer repeats an existing one are discarded, so every answer, and
		// therefore every ghost label, is unique.
		while (questions.Count < questionsPerStage) {
			Question question = new Question();
			int x, y;
			// Int Range excludes its max: difficulty 1 gives 1–9, 2 gives 10–99, and anything else
			// gives 100–999.
			if(difficulty == 1) {
				x = Random.Range(1,10);
				y = Random.Range(1,10);
			}
			else if(difficulty == 2) {
				x = Random.Range(10,100);
				y = Random.Range(10,100);
			}
			else {
				x = Random.Range(100,1000);
				y = Random.Range(100,1000);
			}

			float result = 0;
			if(currentOperation == "x") {
				result = (x * y);
			}
			else if(currentOperation == "÷") {
				// Putting the larger operand first keeps the result at 1 or more; for example, 3
				// and 7 become 7 ÷ 3.
				if(x < y) {
					int temp = x;
					x = y;
					y = temp;
				}
				result = (float)x / y;
			}
			else if(currentOperation == "+"){
				result = (x + y);
			}
			else {
				if(x < y) {
					int temp = x;
					x = y;
					y = temp;
				}
				result = (x - y);
			}
			// Example: 8, "+" and 5 give the query "8+5 = ?" with the answer "13".
			question.query = x.ToString() + currentOperation + y.ToString() + " = ?";
			question.answer = result.ToString();

			if(questions.Count > 0) {
				bool questionRepeated = false;
				for(int i = 0; i < questions.Count; i++) {
					if(questions[i].answer == question.answer) {
						questionRepeated = true;
					}
				}

				if(!questionRepeated) {
					questions.Add(question);
				}
			}
			else {
				questions.Add(question);
			}
		}
	}

	private void FinishStage() {
		ControllerSounds.instance.PlayClip(ControllerSounds.Type.effects, clipPopupWin);
		popup.Open(Popup.PopupType.NextStage, score.GetScoreAmount());
	}

	private void GameOver() {
		ControllerSounds.instance.PlayClip(ControllerSounds.Type.effects, clipPopupLost);
		popup.Open(Popup.PopupType.LostStage, score.GetScoreAmount());
	}

	public bool TheCorrectGhost(string ans) {
		if(currentQuestion == -1) return false;

		return questions[currentQuestion].answer == ans;
	}

	public void CloseInstructions() {
		Invoke("StartGame", 0.3f);
	}

	public void ShowQuestion(int index) {
		// Switching questions re-enables the previous pickup and its collider so it can be taken
		// again; with no question active, the question panel plays Show instead.
		if (currentQuestion != -1) {
			currentInquiry[currentQuestion].SetActive(true);
			currentInquiry[currentQuestion].GetComponent<BoxCollider2D>().enabled = true;
		}
		else {
			textQuestion.transform.parent.GetComponent<Animator>().Play("Show");
		}

		currentQuestion = index;
		textQuestion.text = questions[currentQuestion].query;
		// The chosen pickup is hidden while its question is current.
		currentInquiry[currentQuestion].SetActive(false);
		ControllerSounds.instance.PlayClip(ControllerSounds.Type.effects, clipInquiry);
	}

	public void CheckAnswer(string ans, GameObject ghost) {
		// Answers are ignored while no Pacman is active, that is, during a respawn or after a
		// correct answer.
		if(currentPacMan == null) {
			return;
		}

		if (TheCorrectGhost(ans)) {
			ControllerSounds.instance.PlayClip(ControllerSounds.Type.effects, clipCorrect);
			// Pacman is flagged busy and moved into tPac. With currentPacMan null, ghosts stop
			// moving and further answers are ignored until SetPacman.
			currentPacMan.GetComponent<PacmanMove>().HaveEventsHappening = true;
			amountCorrect++;
			score.AddScore(100);
			textQuestion.transform.parent.GetComponent<Animator>().Play("Hide");
			ghost.GetComponent<GhostMove>().PlayEffect(true);
			currentQuestion = -1;

			tPac = currentPacMan;
			currentPacMan = null;

			// On the last correct answer tPac is cleared, so SetPacman does not bring Pacman back,
			// and the win popup opens 1.5 s later.
			if (amountCorrect == questionsPerStage) {
				tPac = null;
				Invoke("FinishStage", 1.5f);
			}

		}
		else {
			ControllerSounds.instance.PlayClip(ControllerSounds.Type.effects, clipWrong);
			ghost.GetComponent<GhostMove>().PlayEffect(false);
			currentPacMan.GetComponent<PacmanMove>().PlayAnimationDestroy();
			currentPacMan = null;
			score.RemoveScore(250);

			// Example: from 600, three wrong answers give 350, then 100, then -150, so the third
			// schedules GameOver, provided RemoveScore subtracts.
			if (score.GetScoreAmount() <= 0) {
				Invoke("GameOver", 1.5f);
			}
			else {
				Invoke("SpawnPacman", 1.5f);
			}
		}
	}

	/// <summary>
	/// GhostMove.ActivePacman calls this before destroying the ghost; it restores Pacman from tPac
	/// and clears its busy flag.
	/// </summary>
	public void SetPacman() {
		if(tPac != null) {
			currentPacMan = tPac;
			currentPacMan.GetComponent<PacmanMove>().HaveEventsHappening = false;
		}
	}
}
