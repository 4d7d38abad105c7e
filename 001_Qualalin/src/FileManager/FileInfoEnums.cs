namespace Qualalin.FileManager
{
	public partial class FileInfo
	{
		public enum Type
		{
			AssetBundle,		//!< アセットバンドル
		}

		public enum Timing
		{
			Main,				//!< 本編
		}
	}
}
