/*
 * Moves the player character along a graph of WayPoint nodes held by GameController, steered by
 * the cross-platform joystick axes. Each frame, Update pushes the Rigidbody2D toward the target
 * node, moveTo. When it arrives, it takes a queued nextPosition, or continues in the current
 * direction if the node has a neighbour that way, or else stops. Trigger contacts pass ghost
 * answers and question markers to GameController. The destroy animation or HaveEventsHappening
 * freezes all of this.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PacmanMove : MonoBehaviour 
{

	#region VARIABLES
	public static PacmanMove instance;

	public int startWayPointIndex;

	public float speed = 0.4f;

	/// <summary>
	/// The numeric values matter: right=1, left=2, up=3 and down=4 are passed as ints to
	/// WayPoint.GetWayPoint, while idle=0 matches no neighbour, so Valid(idle) is false.
	/// </summary>
	public enum Direction 
	{
		idle,
		right,
		left,
		up,
		down
	}
	private Direction direction;

	private bool moving;

	private Transform moveTo;
	private Transform nextPosition;

	private bool haveEventsHappening;

	private bool destroying;

	#endregion

	#region PROPERTIES
	public bool HaveEventsHappening {
		get {
			return haveEventsHappening;
		}
		set {
			haveEventsHappening = value;
		}
	}
	#endregion

	#region UNITY_CALLS
	void Awake()
	{
		nextPosition = moveTo;
	}

	void Start()
	{
		// Sets the first target, which Update needs, so startWayPointIndex must index
		// GameController.instance.wayPoints.
		moveTo = GameController.instance.wayPoints[startWayPointIndex].transform;
	}

	void Update()
	{
		if(destroying || haveEventsHappening)
			return;
		
		// Movimenta
		MoveTouch();

		// Within 5 units the target counts as reached; each frame moves at most speed units, not
		// scaled by frame time.
		if(Vector2.Distance(transform.position, moveTo.position) > 5)
		{
			// Indica que ele está em movimento
			moving = true;

			// Caminha em direção ao ponto X, Y
			Vector2 p = Vector2.MoveTowards(transform.position, 
											moveTo.position, 
											speed);
			
			GetComponent<Rigidbody2D>().MovePosition(p);
		}
		else{
			// Se tem proxima posição, ela será o próximo ponto de destino
			if(nextPosition != null)
			{
				// A queued turn is used once: the node is reached first, then its neighbour
				// becomes the target.
				moveTo = nextPosition;
				nextPosition = null;
			}
			else if(Valid(direction))
			{
				// Se a direção é válida, ele vai naquela direão
				MoveToDirection();
			}
			else{
				// Não está movimentando
				moving = false;
			}
		}

		SetRotation(direction);
	}
	#endregion
	
	#region SET_METHODS
	/*
		Rotaciona o personagem
	*/
	void SetRotation(Direction d)
	{
		Vector3 r = transform.eulerAngles;

		// Idle snaps to zero; other directions ease z toward a fixed angle, covering
		// Time.deltaTime * 7 of the gap per frame, about 0.117 at 60 fps.
		switch (d)
		{
			case Direction.idle:
				transform.rotation = Quaternion.Euler(0, 0, 0);
				break;
			
			case Direction.right:
				transform.rotation = Quaternion.Euler(r.x, 
														r.y, 
														Mathf.LerpAngle(r.z,
																		45,
																		Time.deltaTime * 7));
				break;
			
			case Direction.left:
				transform.rotation = Quaternion.Euler(r.x, 
														r.y, 
														Mathf.LerpAngle(r.z,
																		-135,
																		Time.deltaTime * 7));
				break;
			
			case Direction.up:
				transform.rotation = Quaternion.Euler(r.x, 
														r.y, 
														Mathf.LerpAngle(r.z,
																		135,
																		Time.deltaTime * 7));
				break;

			case Direction.down:
				transform.rotation = Quaternion.Euler(r.x, 
														r.y, 
														Mathf.LerpAngle(r.z,
																		-45,
																		Time.deltaTime * 7));
				break;
		}
	}
	#endregion

	#region MOVEMENTS
	void MoveTouch()
	{
		Vector2 axis = new Vector2(
			CrossPlatformInputManager.GetAxis("Horizontal"),
			CrossPlatformInputManager.GetAxis("Vertical")
		);

		Direction d = Direction.idle;

		// Horizontal is tested first, so an axis of (0.7, 0.9) yields right; within ±0.65 on both
		// axes gives idle.
		if(axis.x > 0.65f)
		{
			d = Direction.right;
		}
		else if (axis.x < -0.65f)
		{
			d = Direction.left;
		}
		else if (axis.y > 0.65f)
		{
			d = Direction.up;
		}
		else if (axis.y < -0.65f)
		{
			d = Direction.down;
		}

		// While moving, a non-idle input may queue a turn at a nearby node; after that, only the
		// exact reverse of the current direction reaches the change below.
		if(moving)
		{
			// Verifica qual Waypoint é consultado 
			// para mudar a direção
			if(d != Direction.idle)
				CheckWayPointIsNear(d);
			
			// Se está andando para cima e o d informando o contrário eu finalizo o metodo
			// ou seja: não realiza a mudança de direção para não ocorrer problemas com rotação.
			if(direction == Direction.up && d != Direction.down)
				return;
			else if(direction == Direction.down && d != Direction.up)
				return;
			else if(direction == Direction.right && d != Direction.left)
				return;
			else if(direction == Direction.left && d != Direction.right)
				return;
		}

		if(Valid(d))
		{
			direction = d;
			MoveToDirection();
		}
	}
	
	/*
		Move o personagem de acordo com a direção setada
	*/
	void MoveToDirection()
	{
		switch (direction)
		{
			case Direction.idle:
				break;
			case Direction.up:
				moveTo = moveTo.GetComponent<WayPoint>().GetWayPoint((int)direction);
				break;
			
			case Direction.left:
				moveTo = moveTo.GetComponent<WayPoint>().GetWayPoint((int)direction);
				break;

			case Direction.right:
				moveTo = moveTo.GetComponent<WayPoint>().GetWayPoint((int)direction);
				break;

			case Direction.down:
				moveTo = moveTo.GetComponent<WayPoint>().GetWayPoint((int)direction);
				break;
		}
	}
	#endregion

	#region REFRESHERS
	/*
		Atualiza o próximo ponto para rotacionar
	*/
	void CheckWayPointIsNear(Direction d)
	{
		// Takes the first node in array order that is within 30 units, has a neighbour in d, and
		// whose neighbour isn't already the target; it becomes moveTo and its neighbour
		// nextPosition.
		for (int i = 0; i < GameController.instance.wayPoints.Length; i++)
		{
			if (Vector2.Distance(transform.position, 
										GameController.instance.wayPoints[i].transform.position) < 30 && 
										GameController.instance.wayPoints[i].GetWayPoint((int)d) != null && 
										GameController.instance.wayPoints[i].GetWayPoint((int)d) != moveTo   )
			{
				moveTo = GameController.instance.wayPoints[i].transform;
				nextPosition = GameController.instance.wayPoints[i].GetWayPoint((int)d);
				direction = d;
				break;
			}
		}
	}
	#endregion

	#region BOOLEANS
	/*
		Verifica se o ponto atual possui waypoint válido
	*/
	bool Valid(Direction d)
	{
		return moveTo.GetComponent<WayPoint>().GetWayPoint((int)d) != null;
	}
	#endregion

	#region  DESTROY

	void DestroyObj()
	{
		Destroy(gameObject);
	}

	public void PlayAnimationDestroy()
	{
		destroying = true;
		GetComponent<Animator>().Play("Destroy");
	}


	#endregion

	#region COLLISIONS
	void OnTriggerEnter2D(Collider2D co)
	{
		if(co.CompareTag("Ghost"))
		{
			GameController.instance.CheckAnswer(
				co.transform.GetChild(0)
					.GetComponent<Text>().text,
				co.gameObject
			);
		}
		else if (co.CompareTag("Inquiry"))
		{
			// Disabling the collider stops this marker from firing again; its object name must
			// parse as an integer question index, or int.Parse throws.
			co.GetComponent<BoxCollider2D>().enabled = false;
			
			GameController.instance.ShowQuestion(
				int.Parse(co.name)
			);
		}
	}
	#endregion
}
