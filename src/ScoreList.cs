using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ten best scores of one scenario, best first, kept with PlayerPrefs.
/// </summary>
public class ScoreList
{
    public const int MaxEntries = 10;

    private readonly string key;
    private List<ScoreEntry> entries = new List<ScoreEntry>();

    public ScoreList(ScenarioInfo.ScenarioId scenarioId)
    {
        key = "Scores_" + scenarioId.ToString();
    }

    public ScoreEntry[] GetScoreList()
    {
        return entries.ToArray();
    }

    /// <summary>
    /// Returns the index of this round's entry, or -1 when the score is not among the ten best. A
    /// position of 0 or more is a round already listed: that entry takes the new name and contact
    /// details.
    /// </summary>
    public int AddScore(string name, string email, string phone, string company, float score, int position)
    {
        if (position >= 0 && position < entries.Count)
        {
            ScoreEntry listed = entries[position];
            listed.name = name;
            listed.email = email;
            listed.phone = phone;
            listed.company = company;
            return position;
        }

        int index = entries.FindIndex(entry => score > entry.score);
        if (index < 0)
            index = entries.Count;
        if (index >= MaxEntries)
            return -1;

        entries.Insert(index, new ScoreEntry { name = name, email = email, phone = phone, company = company, score = score });
        if (entries.Count > MaxEntries)
            entries.RemoveAt(MaxEntries);
        return index;
    }

    public void LoadScoreList()
    {
        entries.Clear();
        int count = PlayerPrefs.GetInt(key + "_count", 0);
        for (int i = 0; i < count; i++)
        {
            string prefix = key + "_" + i + "_";
            entries.Add(new ScoreEntry {
                name = PlayerPrefs.GetString(prefix + "name"),
                email = PlayerPrefs.GetString(prefix + "email"),
                phone = PlayerPrefs.GetString(prefix + "phone"),
                company = PlayerPrefs.GetString(prefix + "company"),
                score = PlayerPrefs.GetFloat(prefix + "score")
            });
        }
    }

    public void SaveScoreList()
    {
        PlayerPrefs.SetInt(key + "_count", entries.Count);
        for (int i = 0; i < entries.Count; i++)
        {
            string prefix = key + "_" + i + "_";
            PlayerPrefs.SetString(prefix + "name", entries[i].name);
            PlayerPrefs.SetString(prefix + "email", entries[i].email);
            PlayerPrefs.SetString(prefix + "phone", entries[i].phone);
            PlayerPrefs.SetString(prefix + "company", entries[i].company);
            PlayerPrefs.SetFloat(prefix + "score", entries[i].score);
        }
        PlayerPrefs.Save();
    }
}
