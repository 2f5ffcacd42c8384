using System;
using System.Text;

/// <summary>
/// A message parsed by GamblingParser: split into lines, each line into channels, each channel into
/// bytes, on the parser's separators.
/// </summary>
public class GamblingMessage {
	public string[][][] lines;

	public GamblingMessage(string input) {
		string[] line = { Encoding.UTF8.GetString(new byte[] {124, 45}) };
		string[] chanel = { Encoding.UTF8.GetString(new byte[] {124, 58}) };
		string[] bytes = { Encoding.UTF8.GetString(new byte[] {124, 95, 39}) };

		string[] l = input.Split(line, StringSplitOptions.None);
		lines = new string[l.Length][][];
		for(int i = 0; i < l.Length; i++) {
			string[] c = l[i].Split(chanel, StringSplitOptions.None);
			lines[i] = new string[c.Length][];
			for(int j = 0; j < c.Length; j++) {
				lines[i][j] = c[j].Split(bytes, StringSplitOptions.None);
			}
		}
	}
}
