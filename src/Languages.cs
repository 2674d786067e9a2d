/*
 * Enumerates the nine languages as named constants.
 */
using UnityEngine;
public enum Languages{
	/// <summary>
	/// Values are implicit by position, from Spanish as 0 to Japan as 8.
	/// </summary>
	Spanish, English, French, Chinese, Portuguese, German, Italian, Russo, Japan	
}
