/*
 * Checks names against the banned words in the SensitiveWordData table.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class SensitiveWordData : ICSVData<SensitiveWordData>
{
    public SensitiveWordData() : base()
    {
        InitData("SensitiveWordData");
    }

    /// <summary>
    /// Case-insensitive substring test: any non-empty table word found inside the name makes it
    /// invalid, so "MyBadName" fails against the word "bad".
    /// </summary>
    public bool isVaild( string curName)
    {
        int countRow = GetDataRow();

        for(int i=1;i<= countRow;++i)
        {
            curName = curName.ToLower();

            string word = GetProperty("Name", i).ToLower();

            if (String.IsNullOrEmpty(word))
                continue;

            if( curName.IndexOf(word) >=0)
            {
                return false;
            }
        }

        return true;
    }

    public void Check()
    {
        int countRow = GetDataRow();
        for (int i = 0; i <= countRow; ++i)
        {
            string word = GetProperty("Name", i);

            // Logs the index and word of each row whose Name is a single letter or digit; isVaild
            // rejects any name containing such a character.
            if(word.Length <=1 &&  Regex.Match(word, "[0-9A-Za-z]").Success)
            {
                 
                Debug.Log( i + " " + word);
            }
        }
    }

}
