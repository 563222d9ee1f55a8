using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Implementers return the term used for a named parameter, as the summary shows.
	/// </summary>
	public interface ILocalizationParamsManager
	{
		/// <summary>
		/// This function is called to let the LocalizationManager know what
		/// term to use for parameterName
		/// For example: "App.Player.Name" -> PlayerHero
		/// </summary>
		string GetParameterValue(string Param);
	}
}
