using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Base of the CSV tables in Resources/Data. The first line names the columns, the first column is
/// the row id, and each later line is one row. A cell holding a comma, a quote or a line break is
/// written in double quotes, with "" for a quote inside it.
/// </summary>
public abstract class ICSVData<T> : SingletonBase<T> where T : new()
{
    /// <summary>
    /// Row ids in file order.
    /// </summary>
    protected List<string> idList = new List<string>();

    private Dictionary<string, Dictionary<string, string>> dataDict = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Loads (or reloads) the table from Resources/Data/fileName.
    /// </summary>
    public void InitData(string fileName)
    {
        idList.Clear();
        dataDict.Clear();

        TextAsset textAsset = Resources.Load<TextAsset>("Data/" + fileName);
        List<List<string>> lines = ParseCSV(textAsset.text);
        if (lines.Count < 1)
        {
            return;
        }

        List<string> header = lines[0];
        for (int i = 1; i < lines.Count; i++)
        {
            List<string> cells = lines[i];
            // Blank lines and rows without an id are skipped.
            if (cells.Count < 1 || string.IsNullOrEmpty(cells[0]))
            {
                continue;
            }

            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < header.Count && j < cells.Count; j++)
            {
                row[header[j]] = cells[j];
            }
            idList.Add(cells[0]);
            dataDict[cells[0]] = row;
        }
    }

    public List<string> GetIDList()
    {
        return idList;
    }

    /// <summary>
    /// Number of data rows, the header not counted.
    /// </summary>
    public int GetDataRow()
    {
        return idList.Count;
    }

    /// <summary>
    /// The cell text, or "" when the row, the column or the cell is empty.
    /// </summary>
    public string GetProperty(string column, string id)
    {
        Dictionary<string, string> row;
        string value;
        if (id != null && dataDict.TryGetValue(id, out row) && row.TryGetValue(column, out value))
        {
            return value;
        }
        return "";
    }

    public string GetProperty(string column, int id)
    {
        return GetProperty(column, id.ToString());
    }

    /// <summary>
    /// A blank cell reads as 0.
    /// </summary>
    public int GetPropertyToInt(string column, int id)
    {
        string value = GetProperty(column, id);
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public float GetPropertyToFloat(string column, int id)
    {
        string value = GetProperty(column, id);
        return string.IsNullOrEmpty(value) ? 0 : float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "1" or "true" (any case) is true; anything else, blank included, is false.
    /// </summary>
    public bool GetPropertyToBool(string column, int id)
    {
        string value = GetProperty(column, id);
        return value == "1" || value.ToLower() == "true";
    }

    /// <summary>
    /// Splits CSV text into lines of cells.
    /// </summary>
    private static List<List<string>> ParseCSV(string text)
    {
        List<List<string>> lines = new List<List<string>>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = false;
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
                lines.Add(cells);
                cells = new List<string>();
            }
            else if (c != '\r' && c != '\uFEFF')
            {
                cell.Append(c);
            }
        }

        if (cell.Length > 0 || cells.Count > 0)
        {
            cells.Add(cell.ToString());
            lines.Add(cells);
        }
        return lines;
    }
}
