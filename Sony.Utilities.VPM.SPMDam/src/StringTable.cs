/*
 * Looks up localized strings by name from the embedded resource set named by BASE_NAME in the
 * executing assembly. The name lookup is done through one static ResourceManager. Any exception
 * from the lookup is turned into an empty string.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;


namespace Sony.Utilities.VPM.SPMDam
{
	/// <summary>
	/// StringTableクラス
	/// </summary>
	class StringTable
	{
	#region フィールド

		/// <summary>ベースとなるリソース名</summary>
		private const string BASE_NAME = "Sony.Utilities.VPM.SPMDam.StringTable";

		/// <summary>リソースセット</summary>
		static private ResourceManager m_ResourceManager;
	#endregion

	#region コンストラクタ

		/// <summary>
		///StringTableクラスのデフォルトコンストラクタ
		/// </summary>
		public StringTable()
		{
			// The manager is static but is recreated by every constructor call, so each new
			// StringTable replaces the shared instance.
			m_ResourceManager = new ResourceManager(BASE_NAME, Assembly.GetExecutingAssembly());
		}
	#endregion

	#region メソッド
		
		/// <summary>
		/// 指定された文字列IDから文字列を取得する
		/// </summary>
		/// <param name="stringID">文字列ID</param>
		/// <returns>見つかった場合、指定された名前に対応する文字列、見つからない場合、空</returns>
		public string GetString(string stringID)
		{
			string value = string.Empty;
			try
			{
				// ResourceManager.GetString returns null for a name it does not find. Only a
				// thrown exception gives the empty string.
				value = m_ResourceManager.GetString(stringID);
			}
			catch (Exception)
			{
				value = string.Empty;
			}
			return value;
		}
	#endregion
	}
}
