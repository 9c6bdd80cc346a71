/*
 * Extends a base jigsaw puzzle component so that its setup waits for a downloaded asset bundle,
 * and it adds its own piece highlighting and sound. Awake loads two materials from Resources,
 * picks a camera and adds an AudioSource. PostAwake waits for the bundle XML to be parsed,
 * downloads the "Jigsaw" bundle into jigsawObj through LoadListener, and then calls Prepare.
 * Prepare finds the child objects and builds the lines, sample, pieces and plane. Update does
 * nothing until Prepare sets isReady. ActivatePiece and DeactivatePiece share two fields that save
 * a piece's shader values, and placing a piece or solving the puzzle plays a clip through the
 * added AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GartaLin
{
	public class JigsawPuzzleEx : JigsawPuzzle 
	{
		/// <summary>
		/// Shader values that ActivatePiece saves and DeactivatePiece writes back. Only one piece's
		/// values are held, so activating a second piece before deactivating the first overwrites
		/// them.
		/// </summary>
		private float _LightUp;
		private float _Color;
		
		/// <summary>
		/// Gates Update. It is false from Awake until Prepare has found every child and built the
		/// puzzle.
		/// </summary>
		private bool isReady;
		
		public AudioClip applaudClip;
		public AudioClip correctClip;
		private AudioSource audioSource;
		
		protected override void Awake () 
		{
			string materialPath = "Assets/GartaLin/Products/Jigsaw Puzzle Pack 1.8/Jigsaw/Materials/lines-horizontal.mat";
			materialPath = "Jigsaw/Materials/scatteredPieces";
			// Resources.Load takes a path relative to a Resources folder, with no file extension.
			scatteredPieces = (Material)Resources.Load ( materialPath, typeof(Material) );
			
			materialPath = "Jigsaw/Materials/pieceBase";
			pieceBase = (Material)Resources.Load ( materialPath, typeof(Material) );
			
			if(cam == null)
			{
				Debug.LogWarning("GartaLin.JigsawPuzzleEx.Awake(), cam is null, So use Camera.main");
				cam = Camera.main;
			}
			// Every clip played by PiecePlaced and PostPuzzleSolved goes through this one source,
			// so a new clip replaces whatever was playing.
			audioSource = gameObject.AddComponent<AudioSource>();
			isReady = false;
		}
		
		private IEnumerator PostAwake () 
		{
			Debug.LogWarning("++++++++++++++++++++++++++++++JigsawPuzzleEx.PostAwake()+++++++++++++++++++++++++++++");
			// Polls once per frame until the parser reports completion, because the URL and
			// version lookups below read the parsed data.
			while (AssetBundleXmlParser.ParsingDone == false)
			{
				yield return null;
			}

			string url = 	AssetBundleXmlParser.GetUrl( "Jigsaw" );
			int version = 	AssetBundleXmlParser.GetVersion( "Jigsaw" );
			// Yielding on the nested coroutine makes Prepare wait until the download has finished.
			// LoadListener receives the result, with 0 passed as the listener id.
			yield return StartCoroutine( AssetBundleHandler.DownloadAssetBundle( url, version, 
			                                         new AssetBundleHandler.LoadListener( LoadListener ), 0 ) );

			Debug.LogWarning("===============================JigsawPuzzleEx.PostAwake-Done============================");
			Prepare();
		}

		public void Prepare()
		{
			GetBasePieces();
			
			// Falls back to the piece named "11" when the configured top-left name has no base
			// piece.
			if( GetBase(topLeftPiece) == null)
			{
				topLeftPiece = "11";
			}
			
			// Each named child must exist under this transform; if FindChild returns null, the
			// .gameObject access throws.
			linesH 				= transform.FindChild("lines-horizontal")	.gameObject;
			linesV 				= transform.FindChild("lines-vertical")		.gameObject;
			sampleImgObj 		= transform.FindChild("sampleImage")		.gameObject;
			piecesContainer 	= transform.FindChild("piecesContainer")	.gameObject;
			puzzleContainer 	= transform.FindChild("puzzleContainer")	.gameObject;
			pieceCache 			= transform.FindChild("pieceCache")			.gameObject;
			puzzlePlane 		= transform.FindChild("puzzlePlane")		.gameObject;

			SetLines();
			SetSample();
			SetPieces(false);
			SetPlane();
			
			// Set last so that base.Update runs only after all of the references above are
			// assigned.
			isReady = true;
		}

		
		private void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			Debug.LogWarning("**************************Jigsaw Obj Downloaded**************************");
			
			if(!string.IsNullOrEmpty(error)){
				Debug.LogError("error:" + error);
				return;
			}
			
			// The "as" cast leaves jigsawObj null when the bundle's main asset is not a
			// GameObject.
			jigsawObj = bundle.mainAsset as GameObject;
			Debug.Log("bundle:" + bundle.mainAsset.name);
		}
		
		protected override void Start () 
		{			
		
		}
		
		protected override void Update () 
		{
			if(!isReady) return;

			base.Update();
		}
		
		protected override void SetLines () 
		{
			base.SetLines();
		}
		
		protected override void PuzzleStart () 
		{
			base.PuzzleStart();
		}

		protected override void ActivatePiece (GameObject piece){
			// Saves the current values before writing the highlight values (0.01 and 1), so that
			// DeactivatePiece can restore them.
			_LightUp = piece.renderer.material.GetFloat("_LightUp");
			_Color = piece.renderer.material.GetFloat("_Color");
			piece.renderer.material.SetFloat("_LightUp", 0.01f);
			piece.renderer.material.SetFloat("_Color", 1f);
		}
		protected override void DeactivatePiece (GameObject piece){

			piece.renderer.material.SetFloat("_LightUp", _LightUp);
			piece.renderer.material.SetFloat("_Color", _Color);
		}
		protected override void PiecePlaced (GameObject piece){
			
			// A placed piece keeps the highlight values. Stopping before Play restarts the correct
			// clip even if it is already playing.
			piece.renderer.material.SetFloat("_LightUp", 0.01f);
			piece.renderer.material.SetFloat("_Color", 1f);

			if(audioSource.isPlaying)
				audioSource.Stop();
			audioSource.clip = correctClip;
			audioSource.Play();
		}
		
		protected override void PuzzleSolved (int moves, float time){
			base.PuzzleSolved(moves, time);

			if(audioSource.isPlaying)
				audioSource.Stop();

			// Started by its string name, which also lets StopCoroutine("PostPuzzleSolved") stop
			// it.
			StartCoroutine("PostPuzzleSolved");
		}
		private IEnumerator PostPuzzleSolved(){
			audioSource.clip = applaudClip;
			audioSource.Play();
			// Waits for the applause to finish before sending the message to ancestors.
			// DontRequireReceiver avoids an error when no ancestor handles it.
			while (audioSource.isPlaying) {
				yield return null;
			}
			gameObject.SendMessageUpwards("GoToObservationForSolved", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		protected override GameObject ScatterPiece (GameObject piece) 
		{
			return null;
		}
		
		protected override void ScatterPieces () 
		{
			base.ScatterPieces();
			// After the base scatter, each of the four grid containers under piecesContainer lays
			// out its children again.
			piecesContainer.transform.FindChild("top")		.GetComponent<GridContainer>().Reposition();
			piecesContainer.transform.FindChild("bottom")	.GetComponent<GridContainer>().Reposition();
			piecesContainer.transform.FindChild("left")		.GetComponent<GridContainer>().Reposition();
			piecesContainer.transform.FindChild("right")	.GetComponent<GridContainer>().Reposition();
		}
	}
}
