/*
 * Writes an AudioClip to a file as 16-bit PCM, and writes nothing for a null clip. A fixed-layout
 * header comes first, with its size, channel, rate and block fields computed from the clip. Each
 * float sample is then scaled to a signed 16-bit value and written low byte first.
 */
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Wav
{
	public class WavExporter
	{
		public static void WavToFile(AudioClip ac, string name, string filename)
		{
			if (ac == null)
			{
				return;
			}

			FileStream fileStream = File.Open(filename, FileMode.Create);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			// The header is written before the samples: 16-bit PCM with the clip's channels,
			// frequency and sample count.
			float[] samples = new float[ac.samples * ac.channels];
			byte[] chars = {82, 73, 70, 70};
			binaryWriter.Write(chars);
			// The size fields count 2 bytes per sample, so a one-second 44100 Hz stereo clip has
			// 88200 samples, giving 176400 data bytes.
			binaryWriter.Write(36 + samples.Length * 2);
			byte[] data = {87, 65, 86, 69, 102, 109, 116, 32, 16, 0, 0, 0, 1, 0};
			binaryWriter.Write(data);
			binaryWriter.Write((short)ac.channels);
			binaryWriter.Write(ac.frequency);
			// Bytes per second are frequency × channels × 2; for 44100 Hz stereo that is 176400.
			binaryWriter.Write(ac.frequency * ac.channels * 2);
			binaryWriter.Write((short)(ac.channels * 2));
			byte[] more = {16, 0, 100, 97, 116, 97};
			binaryWriter.Write(more);
			binaryWriter.Write(samples.Length * 2);
			ac.GetData(samples, 0);
			int i = 0;
			while (i < samples.Length)
			{
				// Scaling by 32000 keeps a sample of 1.0 below the 16-bit limit. For example, 0.5
				// becomes 16000, written as 128 then 62. -0.5 becomes -16000, where the arithmetic
				// shift gives high = -63 and low = 128, written as 128 then 193.
				int sample = (int)(32000.0 * samples[i++]);
				int high = sample >> 8;
				int low = sample - high * 256;
				binaryWriter.Write((byte)low);
				binaryWriter.Write((byte)high);
			}

			fileStream.Close();
		}
	}
}
