/// <summary>
/// Wraps text at spaces into lines shorter than width characters; a longer word stands alone.
/// </summary>
public class LineWrapper_Mock
{
	public string WrapLine(string text, int width, UniLib.FontInfo font)
	{
		var words = text.Split(' ');
		var result = new System.Text.StringBuilder(words[0]);
		int lineLength = words[0].Length;
		for (int i = 1; i < words.Length; i++)
		{
			if (lineLength + 1 + words[i].Length < width)
			{
				result.Append(' ');
				lineLength += 1 + words[i].Length;
			}
			else
			{
				result.Append('\n');
				lineLength = words[i].Length;
			}
			result.Append(words[i]);
		}
		return result.ToString();
	}
}
