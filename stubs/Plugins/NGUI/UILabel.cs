// Stands in for NGUI's UILabel: text and font settings as plain state; the printed size is counted at half the font size a character.
using System.Linq;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent
	}

	public string text = "";
	public int fontSize = 16;
	public int spacingX;
	public Overflow overflowMethod;

	public Vector2 printedSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			return new Vector2(lines.Max(line => line.Length) * (fontSize / 2f + spacingX), lines.Length * fontSize);
		}
	}
}
