namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Data file known by a full path and a Filename.
/// </summary>
public interface IDataOnDisk
{
	string FullPath { get; }

	string Filename { get; }
}
