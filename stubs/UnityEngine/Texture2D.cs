// Stand-in for the Unity engine's Texture2D: an image of a given size; there is no GPU or decoder here, so image
// bytes given to LoadImage are kept as they are (a PNG's header gives the size) and EncodeToPNG hands them back.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		byte[] imageData = new byte[0];

		public Texture2D() { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
				return false;
			imageData = (byte[])data.Clone();
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = ReadBigEndian(data, 16);
				height = ReadBigEndian(data, 20);
			}
			return true;
		}

		static int ReadBigEndian(byte[] data, int offset)
		{
			return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
		}

		public byte[] EncodeToPNG()
		{
			return (byte[])imageData.Clone();
		}

		public void Apply() { }

		public void ReadPixels(Rect source, int destX, int destY) { }
	}
}
