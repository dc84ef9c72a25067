// Stand-in for the Unity engine's Random: Range over ints (max exclusive) and floats (max inclusive).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random source = new System.Random();

		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)(source.Next(0, 1 << 24) / (double)((1 << 24) - 1));
		}
	}
}
