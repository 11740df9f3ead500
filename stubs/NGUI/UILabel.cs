// Stands in for NGUI's UILabel: holds its text; its size is measured in characters and lines.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";

	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int width = 0;
			foreach (string line in lines)
			{
				width = Mathf.Max(width, line.Length);
			}
			return new Vector2(width, lines.Length);
		}
	}
}
