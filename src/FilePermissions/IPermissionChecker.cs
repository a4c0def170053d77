namespace SeltaVel.Core.FilePermissions;

/// <summary>
/// Read and write access flags reported by a permission check.
/// </summary>
public interface IPermissionChecker
{
	bool ReadAccess { get; }

	bool WriteAccess { get; }
}
