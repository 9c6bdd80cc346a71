// Stand-in for Vuforia (QCAR): the tracker's start-up result codes that it reports to the init-error callbacks.
namespace Vuforia
{
	public static class QCARUnity
	{
		#region Types
		/// <summary>
		/// Zero is success; every other value is a start-up failure.
		/// </summary>
		public enum InitError
		{
			INIT_SUCCESS = 0,
			INIT_ERROR = -1,
			INIT_DEVICE_NOT_SUPPORTED = -2,
			INIT_NO_CAMERA_ACCESS = -3,
			INIT_LICENSE_ERROR = -4
		}
		#endregion Types
	}
}
