/*
 * Gnuplot arrow head variants: nohead, head, backhead, heads.
 */
namespace SeltaVel.Core.Gnuplot;

public enum ArrowHeadVariant
{
	nohead,
	head,
	backhead,
	heads
}
