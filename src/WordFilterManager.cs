/*
 * Loads a chat word list and a nickname word list from two text resources when the singleton is
 * constructed, and normalizes each line into a lowercase entry. Matching is a case-insensitive
 * substring test against those entries. Replace masks each match in chat text with the same number
 * of asterisks.
 */
using System.Collections.Generic;
using UnityEngine;
public class WordFilterManager:SingletonBase<WordFilterManager> {
    List<string> _nickNameRepxs;
    List<string> _chatRepxs;
    public WordFilterManager() {
        LoadWordsRepx();

    }
    public void LoadWordsRepx() {
        TextAsset asset = ResourceManager.Instance.LoadResource(980004, null, false) as TextAsset;
        // A missing or empty resource leaves the previous list in place, or null on first load, in
        // which case the checks report no match.
        if (asset!=null && !string.IsNullOrEmpty(asset.text)) {
            if (_chatRepxs!=null) {
                _chatRepxs.Clear();
            }
            _chatRepxs = CreateList(asset.text);
        }
        TextAsset assetNick = ResourceManager.Instance.LoadResource(980005, null, false) as TextAsset;

        if (assetNick != null && !string.IsNullOrEmpty(assetNick.text))
        {
            if (_nickNameRepxs != null)
            {
                _nickNameRepxs.Clear();
            }
            _nickNameRepxs = CreateList(assetNick.text);
        }
    }

    List<string> CreateList(string str) {
        if (string.IsNullOrEmpty(str)) {
            return null;
        }
        string[] words = str.Split('\n');
        List<string> lWord = new List<string>();
        for (int i = 0; i < words.Length; i++) {
            string pureWord = words[i].Trim();
            // Spaces inside a line are replaced by the character with code 0, not removed, before
            // lowercasing; blank lines and duplicates are skipped.
            pureWord = pureWord.Replace((char)32, (char)0);
            pureWord =pureWord.ToLower();
            if (!string.IsNullOrEmpty(pureWord)&&!lWord.Contains(pureWord)) {
                lWord.Add(pureWord);
            }
        }
        return lWord;
    
    }

    public bool IsNickNameMatch(string str)
    {
        if (_nickNameRepxs!=null) {
            for (int i = 0,count=_nickNameRepxs.Count; i < count; i++) {
                if (str.ToLower().Contains(_nickNameRepxs[i]))
                {
                    // The warning popup appears on the first matching entry, before returning
                    // true.
                    UISystemFadeOutPopUp.Warning(920860103, null);
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsChatWordMatch(string str,int level=1,string channel="world") {
        if (_chatRepxs!=null) {
            for (int i = 0,count=_chatRepxs.Count; i < count; i++) {
                if (str.ToLower().Contains(_chatRepxs[i])) {
                    return true;
                }
            }
        }
        return false;
    }


    public string Replace(string str, int level = 1, string channel = "world") {
        if (_chatRepxs==null) {
            return str;
        }
        int count = _chatRepxs.Count;
        // The lowercase copy is not trimmed, so an index found in pureWord matches the same
        // characters in str.
        string pureWord = str;
        pureWord = pureWord.ToLower();
        if (!string.IsNullOrEmpty(pureWord)) {
            for (int i = 0; i < count; i++) {
                // Masking the same span in the lowercase copy keeps this loop from finding it
                // again. Example: with the entry "bad", "A BAD day" becomes "A *** day".
                while (pureWord.Contains(_chatRepxs[i])) {
                    string strInsert = string.Empty;
                    // Builds one asterisk per character of the entry.
                    for (int s = 0; s < _chatRepxs[i].Length; s++) {
                        strInsert += '*';
                    }
                    int index =pureWord.IndexOf(_chatRepxs[i]);
                    str=str.Remove(index, _chatRepxs[i].Length);
                    str=str.Insert(index,strInsert);
                    pureWord=pureWord.Remove(index, _chatRepxs[i].Length);
                    pureWord=pureWord.Insert(index, strInsert);
                }
            }
            return str;
        }
        return str;
    }
}
