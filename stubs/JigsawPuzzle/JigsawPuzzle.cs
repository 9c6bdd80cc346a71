// Stand-in for the Jigsaw Puzzle Pack: cuts a picture into the pieces of a jigsaw object and checks them into place; the host or a test drops the pieces one by one (PlaceNextPiece) instead of dragging them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A jigsaw of imageTexture cut along jigsawObj: every child of jigsawObj is a base piece, named by
/// its row and column ("11" is row 1, column 1) and set at its place in the whole picture. The
/// puzzle's children hold the pieces: pieceCache the cut ones, piecesContainer the scattered
/// ones, puzzleContainer the placed ones. PiecePlaced is called for each placed piece and
/// PuzzleSolved once all are placed.
/// </summary>
public class JigsawPuzzle : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// The camera that shows the puzzle (a drag would be cast from it).
	/// </summary>
	public Camera cam;
	/// <summary>
	/// The jigsaw object whose children are the base pieces.
	/// </summary>
	public GameObject jigsawObj;
	/// <summary>
	/// The picture of the puzzle.
	/// </summary>
	public Texture imageTexture;
	/// <summary>
	/// The base piece at the top left corner; the placed pieces lie relative to it.
	/// </summary>
	public string topLeftPiece = "11";

	protected Material scatteredPieces;
	protected Material pieceBase;

	protected GameObject linesH;
	protected GameObject linesV;
	protected GameObject sampleImgObj;
	protected GameObject piecesContainer;
	protected GameObject puzzleContainer;
	protected GameObject pieceCache;
	protected GameObject puzzlePlane;

	private List<GameObject> basePieces = new List<GameObject>();
	private List<GameObject> pieces = new List<GameObject>();
	private int moves;
	private float puzzleTime;
	private bool puzzleRunning;
	#endregion Variables

	#region MonoBehaviour
	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Counts the time of the running puzzle.
	/// </summary>
	protected virtual void Update()
	{
		if(puzzleRunning)
		{
			puzzleTime += Time.deltaTime;
		}
	}
	#endregion MonoBehaviour

	#region Set-up
	protected void GetBasePieces()
	{
		basePieces.Clear();
		foreach(Transform child in jigsawObj.transform)
		{
			basePieces.Add(child.gameObject);
		}
	}

	/// <summary>
	/// The base piece of that name, or null.
	/// </summary>
	protected GameObject GetBase(string pieceName)
	{
		return basePieces.Find(p => p.name == pieceName);
	}

	/// <summary>
	/// Shows the grid lines over the puzzle.
	/// </summary>
	protected virtual void SetLines()
	{
		linesH.SetActive(true);
		linesV.SetActive(true);
	}

	/// <summary>
	/// The sample shows the whole picture.
	/// </summary>
	protected void SetSample()
	{
		sampleImgObj.renderer.material.mainTexture = imageTexture;
	}

	/// <summary>
	/// Cuts one piece per base piece into the piece cache, shown or hidden.
	/// </summary>
	protected void SetPieces(bool show)
	{
		foreach(GameObject oldPiece in pieces)
		{
			Destroy(oldPiece);
		}
		pieces.Clear();

		foreach(GameObject basePiece in basePieces)
		{
			GameObject piece = new GameObject(basePiece.name);
			piece.AddComponent<MeshRenderer>();
			piece.transform.parent = pieceCache.transform;
			piece.SetActive(show);
			pieces.Add(piece);
		}
	}

	/// <summary>
	/// The plane under the puzzle shows the picture that the pieces make up.
	/// </summary>
	protected void SetPlane()
	{
		puzzlePlane.renderer.material.mainTexture = imageTexture;
	}
	#endregion Set-up

	#region Play
	/// <summary>
	/// Starts the puzzle anew with the current imageTexture.
	/// </summary>
	public void Restart()
	{
		Debug.Log("JigsawPuzzle.Restart(), imageTexture:" + imageTexture);
		SetSample();
		SetPlane();
		PuzzleStart();
	}

	/// <summary>
	/// Every piece takes the picture and is scattered; moves and time start from zero.
	/// </summary>
	protected virtual void PuzzleStart()
	{
		foreach(GameObject piece in pieces)
		{
			piece.renderer.material.mainTexture = imageTexture;
		}
		ScatterPieces();

		moves = 0;
		puzzleTime = 0f;
		puzzleRunning = true;
	}

	/// <summary>
	/// Shares the pieces out among the piecesContainer's grids (or puts them in piecesContainer
	/// itself when it has none) and scatters each.
	/// </summary>
	protected virtual void ScatterPieces()
	{
		GridContainer[] grids = piecesContainer.GetComponentsInChildren<GridContainer>(true);
		for(int i = 0; i < pieces.Count; ++i)
		{
			GameObject piece = pieces[i];
			piece.transform.parent = (grids.Length > 0) ? grids[i % grids.Length].transform : piecesContainer.transform;
			piece.SetActive(true);
			ScatterPiece(piece);
		}
	}

	/// <summary>
	/// Lays one piece at a random spot of its container and returns it.
	/// </summary>
	protected virtual GameObject ScatterPiece(GameObject piece)
	{
		piece.transform.localPosition = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
		return piece;
	}

	/// <summary>
	/// A piece is picked up.
	/// </summary>
	protected virtual void ActivatePiece(GameObject piece)
	{
	}

	/// <summary>
	/// A picked-up piece is let go away from its place.
	/// </summary>
	protected virtual void DeactivatePiece(GameObject piece)
	{
	}

	/// <summary>
	/// A piece was dropped in its place.
	/// </summary>
	protected virtual void PiecePlaced(GameObject piece)
	{
	}

	/// <summary>
	/// All pieces are in place.
	/// </summary>
	protected virtual void PuzzleSolved(int moves, float time)
	{
		Debug.Log("JigsawPuzzle.PuzzleSolved(), moves:" + moves + ", time:" + time);
	}

	/// <summary>
	/// Picks up the next scattered piece and drops it in its place (one move). The host's
	/// "send .../Puzzle PlaceNextPiece" and the tests stand for the player's drag.
	/// </summary>
	public void PlaceNextPiece()
	{
		GameObject piece = puzzleRunning ? pieces.Find(p => p.transform.parent != puzzleContainer.transform) : null;
		if(piece == null)
		{
			Debug.LogWarning("JigsawPuzzle.PlaceNextPiece(), no scattered piece to place");
			return;
		}

		++moves;
		ActivatePiece(piece);
		piece.transform.parent = puzzleContainer.transform;
		piece.transform.localPosition = GetBase(piece.name).transform.localPosition - GetBase(topLeftPiece).transform.localPosition;
		PiecePlaced(piece);

		if(pieces.TrueForAll(p => p.transform.parent == puzzleContainer.transform))
		{
			puzzleRunning = false;
			PuzzleSolved(moves, puzzleTime);
		}
	}
	#endregion Play
}
