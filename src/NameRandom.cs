using System.Collections.Generic;
using UnityEngine;

public class NameRandom : MonoBehaviour
{
	public static NameRandom Instance;
	public TextAsset TextFile;
	private string[] stringLines;
	private List<int> indexs = new List<int>();
	private bool needRest = true;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void Reset()
	{
		needRest = true;
	}

	/// <summary>
	/// Draws names from the text file without repetition until every line has been used or Reset is
	/// called; returns an empty string with no file.
	/// </summary>
	public string GetAName()
	{
		if (stringLines == null && TextFile)
		{
			// Removing carriage returns lets files with either line ending split into the same
			// names; empty lines, such as after the last line break, are no names.
			string temp = TextFile.text.Replace("\r", "");
			stringLines = temp.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		}

		if (stringLines != null)
		{
			if (needRest || indexs.Count == 0)
			{
				indexs.Clear();
				for (int i = 0; i < stringLines.Length; ++i)
				{
					indexs.Add(i);
				}
				needRest = false;
			}


			int randomIndex = UnityEngine.Random.Range(0, indexs.Count);

			string name = stringLines[indexs[randomIndex]];

			indexs.RemoveAt(randomIndex);
			return name;
		}
		else
		{
			return "";
		}
	}
}
