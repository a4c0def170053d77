using System;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class Conversions
  {
    /// <summary>
    /// Uses only the first four of the sixteen bytes, so distinct GUIDs can give the same int.
    /// </summary>
    public static int ConvertGuidToInt(Guid guidToConvert)
    {
      return BitConverter.ToInt32(guidToConvert.ToByteArray(), 0);
    }

    /// <summary>
    /// Converts bytes to floats
    /// </summary>
    /// <param name="byteArray"></param>
    /// <returns></returns>
    public static float[] ConvertByteArrayToFloats(byte[] byteArray)
    {
      // Trailing bytes that do not fill a whole float are dropped from the result, and BlockCopy
      // is given only the bytes of whole floats.
      float[] answer = new float[byteArray.Length / sizeof(float)];
      // Byte order is that of the machine.
      Buffer.BlockCopy(byteArray, 0, answer, 0, answer.Length * sizeof(float));
      return answer;
    }

    /// <summary>
    /// Converts doubles to byte[] for binary writing.
    /// </summary>
    /// <param name="floats"></param>
    /// <returns></returns>
    public static byte[] ConvertDoubleToByteArray(double[] floats)
    {
      byte[] answer = new byte[floats.Length * sizeof(double)];
      Buffer.BlockCopy(floats, 0, answer, 0, answer.Length);
      return answer;
    }

    /// <summary>
    /// Converts bytes to doubles
    /// </summary>
    /// <param name="byteArray"></param>
    /// <returns></returns>
    public static double[] ConvertByteArrayToDouble(byte[] byteArray)
    {
      // Sizes the result by whole doubles only; the copy length covers whole doubles only.
      double[] answer = new double[byteArray.Length / sizeof(double)];
      Buffer.BlockCopy(byteArray, 0, answer, 0, answer.Length * sizeof(double));
      return answer;
    }

    /// <summary>
    /// Packs each four bytes big-end first. Example: bytes 01 02 03 04 become 0x01020304.
    /// </summary>
    public static int[] GuidToInts(this Guid guid)
    {
      byte[] b = guid.ToByteArray();
      int[] i = new int[b.Length / 4];
      for (int j = 0; j < b.Length; j++)
        i[j / 4] |= b[j] << 8 * (3 - j % 4);
      return i;
    }

    public static Guid IntsToGuid(int i1, int i2, int i3, int i4)
    {
      return IntsToGuid(new int[] { i1, i2, i3, i4 });
    }

    public static Guid IntsToGuid(this int[] ints)
    {
      byte[] b = new byte[ints.Length * 4];
      for (int j = 0; j < b.Length; j++)
        b[j] = (byte)((ints[j / 4] & 0xFF << 8 * (3 - j % 4)) >> 8 * (3 - j % 4));
      return new Guid(b);
    }

    /// <summary>
    /// Converts a float to a string in the form of a time
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public static string FloatToTimeString(float n)
    {
      // Zero, negative and NaN all give "0s".
      if (n > 0f)
      {
        float hours = 0f;
        float minutes = 0f;
        float seconds = 0f;

        // Example: 3725 seconds gives 1h 2m 5s.
        hours = Mathf.Floor(n / 3600f);
        minutes = Mathf.Floor((n % 3600f) / 60f);
        seconds = Mathf.Floor(n % 60f);

        return hours.ToString() + "h " + minutes.ToString() + "m " + seconds.ToString() + "s";
      }
      return "0s";
    }

    /// <summary>
    /// Converts a float to a string in the form of a time
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public static string FloatToTimeStringMinimal(float n)
    {
      if (n > 0f)
      {
        float hours = 0f;
        float minutes = 0f;
        float seconds = 0f;

        hours = Mathf.Floor(n / 3600f);
        minutes = Mathf.Floor((n % 3600f) / 60f);
        seconds = Mathf.Floor(n % 60f);

        // Leading zero units are left out. Example: 65 gives "1m 5s".
        if (hours > 0f)
        {
          return hours.ToString() + "h " + minutes.ToString() + "m " + seconds.ToString() + "s";
        }
        else if (minutes > 0f)
        {
          return minutes.ToString() + "m " + seconds.ToString() + "s";
        }
        else
        {
          return seconds.ToString() + "s";
        }
      }
      return "0s";
    }

    /// <summary>
    /// Takes a Vector3 and puts all it's values into a float array.
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static float[] Vector3ToFloats(Vector3[] v)
    {
      int lengthOfArray = v.Length;
      float[] floatArray = new float[lengthOfArray * 3];
      for (int i = 0; i < lengthOfArray; i++)
      {
        int vi = i * 3;
        floatArray[vi] = v[i].x;
        floatArray[vi + 1] = v[i].y;
        floatArray[vi + 2] = v[i].z;
      }
      return floatArray;
    }

    /// <summary>
    /// Takes a float and puts all it's values into a array of Vector3's. Useful for converting mappings for using with infrastructure only accepting floats.
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    public static Vector3[] FloatsToVector3(float[] f)
    {
      int lengthOfArray = f.Length;
      // A trailing remainder of one or two floats is ignored.
      int v3Len = lengthOfArray / 3;
      Vector3[] v3Array = new Vector3[v3Len];
      for (int i = 0; i < v3Len; i++)
      {
        int vi = i * 3;
        v3Array[i].x = f[vi];
        v3Array[i].y = f[vi + 1];
        v3Array[i].z = f[vi + 2];
      }
      return v3Array;
    }

    /// <summary>
    /// Takes a Vector4 and puts all it's values into a float array.
    /// </summary>
    /// <param name="v4"></param>
    /// <returns></returns>
    public static float[] Vector4ToFloats(Vector4[] v4)
    {
      int lengthOfArray = v4.Length;
      float[] floatArray = new float[lengthOfArray * 4];
      for (int i = 0; i < lengthOfArray; i++)
      {
        int vi = i * 4;
        floatArray[vi] = v4[i].x;
        floatArray[vi + 1] = v4[i].y;
        floatArray[vi + 2] = v4[i].z;
        floatArray[vi + 3] = v4[i].w;
      }
      return floatArray;
    }

    /// <summary>
    /// Takes a float and puts all it's values into a array of Vector4's. Useful for converting mappings for using with infrastructure only accepting floats.
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    public static Vector4[] FloatsToVector4(float[] f)
    {
      int lengthOfArray = f.Length;
      // A remainder of up to three floats is ignored.
      int v4Len = lengthOfArray / 4;
      Vector4[] v4Array = new Vector4[v4Len];
      for (int i = 0; i < v4Len; i++)
      {
        int vi = i * 4;
        v4Array[i].x = f[vi];
        v4Array[i].y = f[vi + 1];
        v4Array[i].z = f[vi + 2];
        v4Array[i].w = f[vi + 3];
      }
      return v4Array;
    }


    /// <summary>
    /// Takes a Vector3i and puts all it's values into an int array.
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static int[] Vector3iToInts(params Vector3i[] v)
    {
      int lengthOfArray = v.Length;
      int[] intArray = new int[lengthOfArray * 3];
      for (int i = 0; i < lengthOfArray; i++)
      {
        int vi = i * 3;
        intArray[vi] = v[i].x;
        intArray[vi + 1] = v[i].y;
        intArray[vi + 2] = v[i].z;
      }
      return intArray;
    }

    /// <summary>
    /// Takes a int and puts all it's values into a array of Vector3i's. Useful for converting mappings for using with infrastructure only accepting ints.
    /// </summary>
    /// <param name="f"></param>
    /// <returns></returns>
    public static Vector3i[] IntsToVector3i(int[] f)
    {
      int lengthOfArray = f.Length;
      // A remainder of one or two ints is ignored.
      int v3Len = lengthOfArray / 3;
      Vector3i[] v3Array = new Vector3i[v3Len];
      for (int i = 0; i < v3Len; i++)
      {
        int vi = i * 3;
        v3Array[i].x = f[vi];
        v3Array[i].y = f[vi + 1];
        v3Array[i].z = f[vi + 2];
      }
      return v3Array;
    }

    /// <summary>
    /// Takes a 2D float array and puts all it's values into a 2D double array.
    /// </summary>
    /// <param name="floatArray"></param>
    /// <returns></returns>
    public static double[,] FloatArrayToDoubleArray(float[,] floatArray)
    {
      int x = floatArray.GetLength(0);
      int y = floatArray.GetLength(1);
      double[,] doubleArray = new double[x, y];

      for (int i = 0; i < x; i++)
      {
        for (int j = 0; j < y; j++)
          doubleArray[i, j] = floatArray[i, j];
      }
      return doubleArray;
    }

    /// <summary>
    /// Takes a 2D object array and converts all it's values into a 2D double array.
    /// </summary>
    /// <param name="objectArray"></param>
    /// <param name="fn"></param>
    /// <returns></returns>
    public static double[,] ObjectArrayToDoubleArray<T>(T[,] objectArray, Func<T, double> fn)
    {
      int x = objectArray.GetLength(0);
      int y = objectArray.GetLength(1);
      double[,] doubleArray = new double[x, y];

      for (int i = 0; i < x; i++)
      {
        for (int j = 0; j < y; j++)
          doubleArray[i, j] = fn(objectArray[i, j]);
      }
      return doubleArray;
    }
  }
}
