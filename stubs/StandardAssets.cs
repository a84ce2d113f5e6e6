// Stand-in for the project's copy of Unity's Standard Assets cameras: only the static values the level
// screens set. The camera rig that reads them belongs to the engine's assets and is not rebuilt.
namespace UnityStandardAssets.Cameras
{
	public class FreeLookCam
	{
		public static float RotXVal;
		public static float RotYVal;
	}

	public class ProtectCameraFromWallClip
	{
		public static float closestDistance1;
	}
}
