/*
 * Registers sound clips cut from one audio resource by an Audacity label track. Each label's name,
 * prefixed with HashName, keys a SoundResources that plays only that label's start-to-stop span of
 * the shared clip.
 */
using System.Collections.Generic;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public abstract class CharacterClipsAudacityResources : CharacterClips
	{
		public abstract string LabelTrack { get; }

		public abstract string ClipTrack { get; }

		protected CharacterClipsAudacityResources()
		{
			_clip = new AudioClipLoader(ClipTrack);
			_labels = new AudacityLabelsFile(Resources.Load<TextAsset>(LabelTrack).text);
		}

		public override void Add(SourceCommon<ISound> dictionary)
		{
			string name;
			// Label indices are read in order from zero, and the method returns at the first index
			// with no name, so at most 100 labels are added.
			for (int i = 0; i < 100; i++)
			{
				if (_labels.GetLabelName(i, out name))
				{
					ILabel label;
					// A name whose label lookup fails is skipped without ending the loop.
					if (_labels.GetLabel(name, out label))
					{
						string tag = HashName + "_" + name;
						SoundResources soundResources = new SoundResources(_clip);
						soundResources.StartTime = label.StartTime;
						soundResources.EndTime = label.StopTime;
						dictionary.AddItem(tag, soundResources);
					}
				}
				else
				{
					return;
				}
			}
		}

		public override IEnumerable<string> EnumerateClipnames()
		{
			for (int i = 0; _labels.GetLabelName(i, out var name); i++)
			{
				yield return name;
			}
		}

		private readonly AudioClipLoader _clip;

		private readonly AudacityLabelsFile _labels;
	}
}
