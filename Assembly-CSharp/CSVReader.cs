using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a grid read as [row, column], as wide as its widest line; a quoted field
/// may hold commas and doubled quotes.
/// </summary>
public class CSVReader {

	public string[,] SplitCsvGrid(string csvText){
		List<string[]> lines = new List<string[]>();
		int width = 0;
		foreach(string line in csvText.TrimEnd('\r', '\n').Split('\n')){
			string[] fields = SplitCsvLine(line.TrimEnd('\r'));
			lines.Add(fields);
			if(fields.Length > width){
				width = fields.Length;
			}
		}

		// Missing fields of shorter lines stay empty.
		string[,] grid = new string[lines.Count, width];
		for(int y = 0; y < lines.Count; y++){
			for(int x = 0; x < width; x++){
				grid[y, x] = x < lines[y].Length ? lines[y][x] : string.Empty;
			}
		}
		return grid;
	}

	string[] SplitCsvLine(string line){
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for(int i = 0; i < line.Length; i++){
			char c = line[i];
			if(quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"'){
				field.Append('"');
				i++;
			}
			else if(c == '"'){
				quoted = !quoted;
			}
			else if(c == ',' && !quoted){
				fields.Add(field.ToString());
				field.Length = 0;
			}
			else{
				field.Append(c);
			}
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
