namespace SeltaVel.Core.Help;

/// <summary>
/// Sampling loop: a Step size and a While call that yields a counter.
/// </summary>
public interface ISampling
{
	float Step { get; }

	bool While(out int counter);
}
