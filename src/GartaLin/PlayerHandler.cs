using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GartaLin
{
	/// <summary>
	/// Sits on GartaLinUtilities.PlayerObj. In Normal mode every item's model is fetched in PostAwake
	/// (app subclass) and kept hidden under the player, keyed by its FrameMarkerID; picking an item
	/// shows its model and makes it the PlayerTransform. The CN controller calls FaceDirection while
	/// the joystick is held; the action buttons set the model's ObjectStatusHandler.Status.
	/// </summary>
	public class PlayerHandler : MonoBehaviour
	{
		#region Variables
		/// <summary>
		/// Yaw of the player object when it is put back to face the camera (observe mode on or off).
		/// </summary>
		public static float LocalEulerYAngles = 180;

		/// <summary>
		/// True once every model has been fetched; the item strip waits for it.
		/// </summary>
		[HideInInspector]
		public bool PostAwakeDone = false;

		protected int requestDownloding = 0;
		protected AssetBundleManager assetBundleManager;
		protected Dictionary<int, GameObject> objDictionary = new Dictionary<int, GameObject>();

		protected Transform _playerTransform;
		protected float movementMagnitude = 0;
		protected float movementSpeed = 1;
		/// <summary>
		/// How fast the model turns toward the joystick direction (share of the angle per second).
		/// </summary>
		protected float rotationSpeed = 10;

		protected CNControl.Controller3DEx controller3DEx;
		protected ObjectStatusHandler objStatusHandler;
		#endregion

		#region Properties
		public float MovementMagnitude
		{
			get { return movementMagnitude; }
		}

		/// <summary>
		/// The model that the joystick and the buttons act on; setting it calls ResetPlayerTransform.
		/// </summary>
		public Transform PlayerTransform
		{
			get { return _playerTransform; }
			set
			{
				_playerTransform = value;
				ResetPlayerTransform(value);
			}
		}
		#endregion

		#region MonoBehaviour
		protected virtual void Awake()
		{
			Debug.LogWarning("GartaLin.PlayerHandler.Awake(), appRunMode:" + GartaLinConfig.appRunMode);

			assetBundleManager = GlobalObjectUtilities.AssetBundleMngr;
			controller3DEx = GartaLinUtilities.PlayerSetupObj.GetComponent<CNControl.Controller3DEx>();

			ToolBoxHandler.OnViewModeChanged += OnViewModeChanged;

			// The AR modes bind the player to a tracked model instead; no model is fetched here.
			if(GartaLinConfig.appRunMode == GartaLinConfig.AppRunMode.Normal)
			{
				ItemGenerator.OnItemSelected += OnItemSelected;
				StartCoroutine("PostAwake");
			}
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
			ToolBoxHandler.OnViewModeChanged -= OnViewModeChanged;
			ItemGenerator.OnItemSelected -= OnItemSelected;
		}
		#endregion

		#region Coroutines
		/// <summary>
		/// Subclasses fetch the models (LoadListener counts requestDownloding down) and set PostAwakeDone.
		/// </summary>
		protected virtual IEnumerator PostAwake()
		{
			PostAwakeDone = true;
			yield return null;
		}

		/// <summary>
		/// Subclasses create the models from Resources instead of bundles.
		/// </summary>
		protected virtual IEnumerator TestLocalModelsPostAwake()
		{
			yield return null;
		}

		/// <summary>
		/// Turns the model toward the direction (world space, y ignored) a share of the angle each
		/// frame. A zero direction (stick released) keeps the current facing.
		/// </summary>
		protected virtual IEnumerator RotateCoroutine(Vector3 direction)
		{
			direction.y = 0;
			if(direction == Vector3.zero)
			{
				yield break;
			}

			Quaternion target = Quaternion.LookRotation(direction);
			while(_playerTransform != null && Quaternion.Angle(_playerTransform.rotation, target) > 1)
			{
				_playerTransform.rotation = Quaternion.Slerp(_playerTransform.rotation, target, Time.deltaTime * rotationSpeed);
				yield return null;
			}
			if(_playerTransform != null)
			{
				_playerTransform.rotation = target;
			}
		}
		#endregion

		#region Functions
		/// <summary>
		/// Listener of one model bundle: the model is created hidden under the player, named after
		/// the asset, and keyed by the FrameMarkerID of that name.
		/// </summary>
		protected virtual void LoadListener(string error, AssetBundle bundle, int listenerId)
		{
			requestDownloding--;

			if(!string.IsNullOrEmpty(error))
			{
				Debug.LogError("GartaLin.PlayerHandler.LoadListener(), error:" + error);
				return;
			}

			GameObject prefab = bundle.mainAsset as GameObject;
			GameObject obj = UIUtilities.UICreation(gameObject, prefab);
			obj.name = prefab.name;
			obj.SetActive(false);
			objDictionary.Add(BaseXmlParser.GetFrameMarkerID(obj.name), obj);
		}

		/// <summary>
		/// A new PlayerTransform: its status handler is the one the joystick and buttons drive.
		/// </summary>
		protected virtual void ResetPlayerTransform(Transform t)
		{
			StopCoroutine("RotateCoroutine");
			movementMagnitude = 0;

			if(t == null)
			{
				objStatusHandler = null;
			}
			else
			{
				objStatusHandler = t.GetComponentInChildren<ObjectStatusHandler>();
			}
		}

		/// <summary>
		/// Called by the CN controller while the joystick is held (and once with magnitude 0 on
		/// release). Subclasses change the status by the magnitude.
		/// </summary>
		public virtual void FaceDirection(Vector3 direction)
		{
			if(_playerTransform != null)
			{
				movementMagnitude = controller3DEx.MovementMagnitude;

				StopCoroutine("RotateCoroutine");
				StartCoroutine("RotateCoroutine", direction);
			}
		}

		/// <summary>
		/// Levels: 0 still, 1 walk, 2 run. Subclasses set the status and the controller's speed.
		/// </summary>
		protected virtual void ChangeObjectStatus(int magnitudeLevel)
		{
			Debug.Log("GartaLin.PlayerHandler.ChangeObjectStatus(), magnitudeLevel:" + magnitudeLevel);
		}

		private void SetStatus(ObjectStatusHandler.ObjectStatus status)
		{
			if(objStatusHandler == null)
			{
				Debug.LogError("GartaLin.PlayerHandler.SetStatus(), no model for:" + status);
				return;
			}
			objStatusHandler.Status = status;
		}
		#endregion

		#region Button handlers
		protected virtual void EatButtonClick()
		{
			SetStatus(ObjectStatusHandler.ObjectStatus.Eat);
		}

		protected virtual void AttackButtonClick()
		{
			SetStatus(ObjectStatusHandler.ObjectStatus.Attack);
		}

		protected virtual void RoarButtonClick()
		{
			SetStatus(ObjectStatusHandler.ObjectStatus.Roar);
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// The picked item's model is shown at the player's origin and becomes the PlayerTransform;
		/// the previous one is hidden.
		/// </summary>
		protected virtual void OnItemSelected(int itemId)
		{
			Debug.LogWarning("GartaLin.PlayerHandler.OnItemSelected(), itemId:" + itemId);

			if(_playerTransform != null)
			{
				_playerTransform.gameObject.SetActive(false);
			}

			GameObject obj;
			if(!objDictionary.TryGetValue(itemId, out obj))
			{
				Debug.LogError("GartaLin.PlayerHandler.OnItemSelected(), no model for itemId:" + itemId);
				PlayerTransform = null;
				return;
			}

			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.SetActive(true);
			PlayerTransform = obj.transform;
		}

		/// <summary>
		/// Entering or leaving observe mode stops the model, idle and facing front.
		/// </summary>
		protected virtual void OnViewModeChanged(bool observe)
		{
			if(_playerTransform == null)
			{
				return;
			}

			_playerTransform.localRotation = Quaternion.identity;
			PlayerTransform = _playerTransform;
			if(objStatusHandler != null)
			{
				objStatusHandler.Status = ObjectStatusHandler.ObjectStatus.Idle;
			}
		}
		#endregion
	}
}
