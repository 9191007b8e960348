/*
 * Loads one font from Resources and assigns it to every given Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontSetter : MonoBehaviour {

	public static void setFont(Text[] texts) {
		Font font = Resources.Load("COOPBL",typeof(Font)) as Font;
		foreach (Text t in texts) {
			t.font = font;
		}
	}
}
