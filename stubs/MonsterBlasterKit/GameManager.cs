// Stand-in for the Monster Blaster kit: GameManager, which runs a level: the bomb in hand, the monsters and good guys, pause and game over.
using System.Collections;
using UnityEngine;

namespace MonsterBlaster
{
	/// <summary>
	/// Awake gathers the level's monsters (tag "monster") and good guys (tag "goodguy"); LateUpdate counts the
	/// ones destroyed, and moves the bomb in hand (sceneBomb while isDraggingBomb or its canBombMove) with the
	/// finger, dragSpeed world units a pixel on the board's x and y. A release after a move puts it down
	/// (finalPlacement) and ends the drag. Pause stops time; keepTimeTrack adds each second played to the saved
	/// total time and clears save meanwhile. createNPC puts one npcObject in the level.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public enum GameState { Play, Paused, Over }

		public GameState gameState = GameState.Play;
		public int bombCount;
		public int bombUseForMedal;
		public float overrideBombPower;
		public float countdownAfterBoom;
		public float dragSpeed = 0.01f;
		public GameObject bombObject;
		public GameObject[] explosionFx = new GameObject[0];
		public GameObject npcObject;
		public bool canCreateNPC;
		public GameObject bombBtnObject;
		public GameObject bombCountTextObject;
		public GameObject checkerBoard;

		protected GameObject hudManager;
		protected WinLevelPlane winLevelPlane;
		protected GameObject sceneBomb;
		protected GameObject[] levelEnemies;
		protected GameObject[] levelGoodGuys;
		protected int destroyedEnemy;
		protected int destroyedGoodguy;
		protected bool levelCleared;
		protected bool isDraggingBomb;
		protected bool isBombRepositioning;
		protected bool save = true;
		bool bombMoved;

		protected virtual void Awake()
		{
			levelEnemies = GameObject.FindGameObjectsWithTag("monster");
			levelGoodGuys = GameObject.FindGameObjectsWithTag("goodguy");
		}

		protected virtual void Start()
		{
			Time.timeScale = 1;
		}

		protected virtual void Update()
		{
			touchManager();
		}

		protected virtual void LateUpdate()
		{
			destroyedEnemy = CountDestroyed(levelEnemies);
			destroyedGoodguy = CountDestroyed(levelGoodGuys);
			BombScript bomb = sceneBomb == null ? null : sceneBomb.GetComponent<BombScript>();
			if (bomb == null || !(isDraggingBomb || bomb.canBombMove) || Input.touchCount == 0) return;
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)
			{
				sceneBomb.transform.position += new Vector3(touch.deltaPosition.x, touch.deltaPosition.y, 0) * dragSpeed;
				bombMoved = true;
			}
			else if (touch.phase == TouchPhase.Ended && bombMoved)
			{
				bombMoved = false;
				bomb.canBombMove = false;
				bomb.finalPlacement = true;
				isDraggingBomb = false;
				isBombRepositioning = false;
			}
		}

		static int CountDestroyed(GameObject[] objects)
		{
			int n = 0;
			foreach (GameObject go in objects)
			{
				if (go == null) n++;
			}
			return n;
		}

		protected virtual void touchManager()
		{
		}

		protected virtual void levelFinishAct()
		{
			winLevelPlane.AnimateWinScreen();
		}

		protected void OverGame()
		{
			gameState = GameState.Over;
			Debug.Log("GameManager: game over");
		}

		protected void createNPC()
		{
			canCreateNPC = false;
			GameObject npc = Instantiate(npcObject) as GameObject;
			npc.name = npcObject.name;
		}

		public void PauseGame()
		{
			gameState = GameState.Paused;
			Time.timeScale = 0;
			Debug.Log("GameManager: paused");
		}

		public void ResumeGame()
		{
			gameState = GameState.Play;
			Time.timeScale = 1;
			Debug.Log("GameManager: resumed");
		}

		IEnumerator keepTimeTrack()
		{
			save = false;
			yield return new WaitForSeconds(1);
			PlayerPrefs.SetFloat(GlobalGameStateManager.Key_TotalGameTimePassed, PlayerPrefs.GetFloat(GlobalGameStateManager.Key_TotalGameTimePassed) + 1);
			save = true;
		}
	}
}
