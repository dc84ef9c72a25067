// Stand-in for spine-csharp's BoneData: the setup data of a bone, known by its name.
namespace Spine
{
	public class BoneData
	{
		readonly string name;

		public BoneData(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}
}
