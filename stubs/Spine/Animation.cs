// Stand-in for spine-csharp's Animation: an animation known by its name (there is no timeline data here).
namespace Spine
{
	public class Animation
	{
		readonly string name;

		public Animation(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}
	}
}
