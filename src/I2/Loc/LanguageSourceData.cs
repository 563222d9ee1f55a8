using System;
using System.Xml.Serialization;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}
	public enum eTermType
	{
		Text=0,		// always keep text as 0, since the enum can contain non-exising indices indicating Text
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Material,
		TextMeshPFont,
		Object
	}

	public enum eTransTag_Plural
	{
		Any,
		Zero,
		One,
		Many
	}
	public enum eTransTag_Input
	{
		Any,
		PC,
		Touch
	}

	public enum eLanguageDataFlags
	{
		DISABLED = 1
	}

	#region TranslationRequest
	public struct TranslationRequest
	{
		public string Term;
		public string Text;
		public string LanguageCode;
		public string[] TargetLanguagesCode;
		public string[] Results;
	}
	public enum TranslationFlag : byte
	{
		AutoTranslated_Normal=1,
		AutoTranslated_Touch=2,
		AutoTranslated_All=255
	}
	#endregion
}
