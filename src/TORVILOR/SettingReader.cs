using UnityEngine;

namespace TORVILOR
{
	// Reads a settings asset that ships with the game (Resources/<asset class name>), loaded once.
	public class IScriptableObjectReader<TReader, TAsset> where TAsset : UnityEngine.ScriptableObject
	{
		private static TAsset s_asset;

		public static TAsset ScriptableObject
		{
			get
			{
				if (s_asset == null)
				{
					s_asset = Resources.Load<TAsset>(typeof(TAsset).Name);
				}
				return s_asset;
			}
		}
	}

	public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
	{
	}

	public class SettingAsset : UnityEngine.ScriptableObject
	{
		public Language Language = Language.English;
	}

	public enum Language
	{
		English,
		Chinese,
	}
}
