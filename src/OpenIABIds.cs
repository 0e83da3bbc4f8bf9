/*
 * Holds eight product id strings, four gift bags and four diamond items, plus a public key string.
 * Each constant name starts with pm_ while its value starts with fr_.
 */
using UnityEngine;

public static class OpenIABIds
{

	public const string pm_giftbag_4 = "fr_giftbag4";
	public const string pm_giftbag_3 = "fr_giftbag_3";
	public const string pm_giftbag_2 = "fr_giftbag_2";
	public const string pm_giftbag_1 = "fr_giftbag_1";
	public const string pm_diamond_item1 = "fr_diamond_item1";
	public const string pm_diamond_item2 = "fr_diamond_item2";
	public const string pm_diamond_item3 = "fr_diamond_item3";
	public const string pm_diamond_item4 = "fr_diamond_item4";

	///
	/// Replace with your Google Play public key.
	///

	public const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
}
