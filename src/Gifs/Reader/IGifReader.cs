/*
 * Animated image reader: key frames, the image for a given time, a sameness check, and release
 * through FinishedWith.
 */
using System.Collections.Generic;
using SeltaVel.Core.Gifs.Creator;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader;

public interface IGifReader
{
	List<KeyFrame> KeyFrames { get; }

	Texture2D NextImage(float time);

	bool IsTheSame(object comparison);

	void FinishedWith();
}
