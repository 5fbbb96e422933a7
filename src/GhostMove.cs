/*
 * Moves a ghost across the waypoint graph relative to the current Pacman. SetGhostConfigs sets its
 * label, intelligence and speed and delays StartMove. Update then steps it toward its target
 * waypoint, and once it is within 3 units SortDir picks the next neighbour without turning back.
 * The ghost carrying the current answer flees, and the others either chase or wander depending on
 * intelligence. All movement pauses while GameController has no current Pacman.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GhostMove : MonoBehaviour {
	public int startWayPointIndex;
	private float intelligence;
	private float speed;

	private Transform moveTo;
	private Transform oldPosition;
	private bool canMove;
	private string answer;

	void Start () {
		moveTo = GameController.instance.wayPoints[startWayPointIndex].transform;
		transform.position = moveTo.position;
	}
	
	
	void Update () {
		if(GameController.instance.CurrentPacMan == null) {
			return;
		}
		if (canMove) {
			if(Vector2.Distance(transform.position, moveTo.position) > 3f) {
				// speed is a distance per frame passed to MoveTowards and is not scaled by
				// deltaTime.
				Vector2 temp = Vector2.MoveTowards(transform.position, moveTo.position, speed);
				GetComponent<Rigidbody2D>().MovePosition(temp);
			}
			else {
				SortDir();
			}
		}
	}

	private void SortDir() {
		if(GameController.instance.CurrentPacMan == null) {
			return;
		}

		int sentido = 0;
		int indexSmall = 0;
		int indexGreat = 0;
		List<int> indexOtherWays = new List<int>();
		float distanceSmall = float.MaxValue;
		float distanceGreat = 0;

		// Neighbour slots 1 to 4 are checked, and the waypoint just left is skipped. Each waypoint
		// needs at least one other neighbour for the choice below to exist.
		for (int i = 1; i <= 4; i++) {
			if (moveTo.GetComponent<WayPoint>().GetWayPoint(i) != null) {
				if(oldPosition == moveTo.GetComponent<WayPoint>().GetWayPoint(i)) {
					continue;
				}
				if(Vector2.Distance(GameController.instance.CurrentPacMan.transform.position, moveTo.GetComponent<WayPoint>().GetWayPoint(i).position) < distanceSmall) {
					distanceSmall = Vector2.Distance(GameController.instance.CurrentPacMan.transform.position, moveTo.GetComponent<WayPoint>().GetWayPoint(i).position);
					indexSmall = i;
				}

				if(Vector2.Distance(GameController.instance.CurrentPacMan.transform.position, moveTo.GetComponent<WayPoint>().GetWayPoint(i).position) > distanceGreat) {
					distanceGreat = Vector2.Distance(GameController.instance.CurrentPacMan.transform.position, moveTo.GetComponent<WayPoint>().GetWayPoint(i).position);
					indexGreat = i;
				}
				indexOtherWays.Add(i);
			}
		}

		if (GameController.instance.TheCorrectGhost(answer)) {
			// The ghost whose label is the current answer heads for the neighbour farthest from
			// Pacman.
			sentido = indexGreat;
		}
		else {
			// The draw is 0 to 10; with intelligence 7, draws 0 to 6 (7 in 11) chase toward the
			// nearest neighbour, and the rest pick any allowed neighbour at random.
			int sortIntelligence = Random.Range(0, 11);
			if(sortIntelligence < intelligence) {
				sentido = indexSmall;
			}
			else {
				sentido = indexOtherWays[Random.Range(0,indexOtherWays.Count)];
			}

		}
		// The waypoint being left is remembered so the next SortDir won't send the ghost straight
		// back.
		oldPosition = moveTo;
		moveTo = moveTo.GetComponent<WayPoint>().GetWayPoint(sentido);
		indexOtherWays.Clear();
	}

	private void StartMove() {
		canMove = true;
	}

	private void ActivePacman() {
		GameController.instance.SetPacman();
		Destroy(gameObject);
	}

	public void PlayEffect(bool isCorrect) {
		if(isCorrect) {
			GetComponent<Animator>().Play("Correct");
		}
		else {
			GetComponent<Animator>().Play("Wrong");
		}
	}

	public void SetGhostConfigs(float timeToStartMove, float intelligence, float speed, string text) {
		// The label text is also the answer that TheCorrectGhost compares.
		answer = text;
		transform.GetChild(0).GetComponent<Text>().text = text;
		this.intelligence = intelligence;
		this.speed = speed;

		Invoke("StartMove", timeToStartMove);
	}
}
