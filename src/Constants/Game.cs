using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Core.Constants
{
	/// <summary>
	/// The game is the overall instance that amalgamates multiple worlds, different environments
	/// and has multiple player profiles
	/// </summary>
	public class Game
	{
		public int VersionMajor { get; private set; } = 0;
		public int VersionMinor { get; private set; } = 0;
		public int VersionSubordinate { get; private set; } = 0;

		public int BuildVersion { get; private set; } = 0;

		public string VersionString => string.Format("{0}.{1}.{2}", VersionMajor, VersionMinor, VersionSubordinate);
		public string VersionStringWithBuild => string.Format("{0}.{1}.{2}.{3}", VersionMajor, VersionMinor, VersionSubordinate, BuildVersion);

		public string GameName = "Forgotten Shores";
		
		public int LastCompatibleVersionMajor { get; private set; } = 0;
		public int LastCompatibleVersionMinor { get; private set; } = 0;
		public int LastCompatibleVersionSubordinate { get; private set; } = 0;
        
		/// <summary>
		/// Returns a .net version object for backwards compatibility
		/// </summary>
		/// <returns></returns>
		public System.Version GetAsVersionObject()
		{
			// Includes the build number, so a FeatureRelease lock can be compared down to the
			// build.
			return new System.Version(VersionMajor, VersionMinor, VersionSubordinate, BuildVersion);
		}

		/// <summary>
		/// Returns a V object which can be used to validate a construct for instance, as it includes the build number                              
		/// </summary>
		/// <returns></returns>
		public V GetAsVObject()
		{
			return new V(VersionMajor, VersionMinor, VersionSubordinate, BuildVersion);
		}

		public V GetAsVObjectWithoutBuildNumber()
		{
			return new V(VersionMajor, VersionMinor, VersionSubordinate);
		}

		/// <summary>
		/// Returns a net version object of the last compatible version, suitable for comparison
		/// </summary>
		/// <returns></returns>
		public System.Version GetAsLastCompatibleVersionObject()
		{
			// Built from three parts, so its Build component is -1. Version(1,2,3) therefore
			// compares less than Version(1,2,3,0).
			return new System.Version(LastCompatibleVersionMajor, LastCompatibleVersionMinor, LastCompatibleVersionSubordinate);
		}

		/// <summary>
		/// a, b and c are the current version; d, e and f are the last compatible version.
		/// </summary>
		public void SetVersion(int a, int b, int c, int d, int e, int f)
		{
			VersionMajor = a;
			VersionMinor = b;
			VersionSubordinate = c;
			LastCompatibleVersionMajor = d;
			LastCompatibleVersionMinor = e;
			LastCompatibleVersionSubordinate = f;
		}

		public void SetBuild(int build)
		{
			// A negative build is clamped to 0; for example, -3 becomes 0.
			BuildVersion = System.Math.Max(0, build);
		}
	}
}
