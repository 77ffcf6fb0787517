/*
 * Builds a key string at run time by joining static string fragments in a fixed order. Field order
 * does not matter, only the order of the joins. IABBindFenbeNo passes the GetPublicKey result to
 * the billing library as the Google Play store key.
 */
using UnityEngine;

public class AndroidKey {

	private static string m_key001	= "GOOGLE_PLAY_PUBLIC_KEY_PART1";
	private static string m_keyd04	= "DUMMY_KEY_PART4";
	private static string m_key005	= "GOOGLE_PLAY_PUBLIC_KEY_PART5";
	private static string m_key003	= "GOOGLE_PLAY_PUBLIC_KEY_PART3";
	private static string m_keyd03	= "DUMMY_KEY_PART3";
	private static string m_keyd01	= "DUMMY_KEY_PART1";
	private static string m_key000	= "GOOGLE_PLAY_PUBLIC_KEY_PART0";
	private static string m_key004	= "GOOGLE_PLAY_PUBLIC_KEY_PART4";
	private static string m_key002	= "GOOGLE_PLAY_PUBLIC_KEY_PART2";
	private static string m_key006	= "GOOGLE_PLAY_PUBLIC_KEY_PART6";
	private static string m_keyd02	= "DUMMY_KEY_PART2";

	public static string GetPublicKey(){
		string retkey = m_key000+m_key001+m_key002+m_key003+m_key004+m_key005+m_key006;
		return retkey;
	}

	public static string GetPublicKeyDummy(){
		// The same seven fragments in the same order, with the four d-fragments placed after parts
		// 000 to 003. The result matches GetPublicKey only when every d-fragment is empty.
		string retkey = m_key000+m_keyd01+m_key001+m_keyd02+m_key002+m_keyd03+m_key003+m_keyd04+m_key004+m_key005+m_key006;
		return retkey;
	}
}
