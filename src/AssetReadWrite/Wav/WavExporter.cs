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
			// The header is written as fixed bytes before the samples.
			byte[] chars = {82, 73, 70, 70, 22, 10, 4, 0, 87, 65, 86, 69, 102, 109, 116, 32};
			binaryWriter.Write(chars);
			byte[] data = {16, 0, 0, 0, 1, 0, 1, 0, 68, 172, 0, 0, 136, 88, 1, 0};
			binaryWriter.Write(data);
			byte[] more = {2, 0, 16, 0, 100, 97, 116, 97, 152, 9, 4, 0};
			binaryWriter.Write(more);
			float[] samples = new float[ac.samples];
			ac.GetData(samples, 0);
			int i = 0;
			while (i < ac.samples)
			{
				// Samples are scaled to 16 bits and written low byte first: 0.5 gives 16000,
				// written as 0x80 then 0x3E.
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
